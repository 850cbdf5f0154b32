/*
 * Runs the bench calibration screen: the operator picks a check mode, edits the span
 * concentrations and confirms a calibration, and each action is written as a command string to one
 * enum tag while a second enum tag reports the resulting state. OnInitialize localizes text and
 * resolves every tag by name, so OnGotFocus and OnLostFocus rely on it having run first.
 * OnGotFocus seeds setpoints, subscribes to tag changes and resets the display. OnLostFocus
 * unsubscribes and sends CANCEL. Each state change passes through UpdateBenchCalStatus, which
 * enables buttons for that state and, after a result, re-sends the check mode that was active when
 * Calibrate was confirmed.
 */
using System;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens {

    public partial class BenchCalScreen : HmiScreen
    {
        /// <summary>
        /// Command tag that the buttons write to; it stays null until OnInitialize resolves it.
        /// </summary>
        TagEnum calCmd = null;
        /// <summary>
        /// State tag whose ValueStr selects the button layout in UpdateBenchCalStatus.
        /// </summary>
        TagEnum calState = null;
        /// <summary>
        /// Read-only measurement shown in lbMeasO3Conc; it also seeds the two setpoints below when
        /// they are not valid.
        /// </summary>
        TagDouble measuredConc = null;
        /// <summary>
        /// Setpoints edited through btActualConc and btGenTargetConc; their buttons show the value
        /// only while enabled.
        /// </summary>
        TagDouble actualConc = null;
        TagDouble genTargetConc = null;
        /// <summary>
        /// Availability flag resolved in InitCheckAllowed700, not in OnInitialize.
        /// </summary>
        TagBool optPhoto;

        /// <summary>
        /// State string captured when Calibrate is confirmed, so ResendCheckMode can restore that
        /// check mode afterwards; OnGotFocus resets it to "NONE".
        /// </summary>
        string checkState;
        /// <summary>
        /// Set only by a confirmed Calibrate; while true, a FAILED state raises one message box. It
        /// is cleared on focus and by the NONE, SUCCESS, NEVER_RUN and FAILED branches.
        /// </summary>
        bool notifyResult;

        #region Constructor

        public BenchCalScreen(string title) : base(title)
		{
            // Controls must exist before applySkin styles them.
            InitializeComponent();
			applySkin();

			this.HelpTitle = Localizer.GetRequiredString("BenchCalHelpTitle");
			this.HelpText = Localizer.GetRequiredString("BenchCalHelp");
        }

        #endregion

        #region Override

        /// <summary>
        /// Marshals to the GUI thread, localizes the labels and resolves the tags. Any exception is
        /// logged, and base.OnInitialize still runs because it sits in finally.
        /// </summary>
        public override void OnInitialize()
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI-thread run completes; the return keeps the body from
                // running a second time on the calling thread.
                this.Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                lbType.Text = Localizer.GetRequiredString("CalibrationType");
                btZero.Text = Localizer.GetRequiredString("Zero");
                btSpan.Text = Localizer.GetRequiredString("Span");
                btXZero.Text = Localizer.GetRequiredString("XZero");
                btXSpan.Text = Localizer.GetRequiredString("XSpan");
                // Built from separate localized pieces, e.g. "O3" + " " + Conc + " " + PPB.
                lbO3Conc.Text = "O3 " + Localizer.GetRequiredString("Conc") + " " + Localizer.GetRequiredString("PPB");
                lbMeasuredConc.Text = Localizer.GetRequiredString("Measured") + ":";
                lbGenTarget.Text = Localizer.GetRequiredString("GenTarget") + ":";
                lbActualConc.Text = Localizer.GetRequiredString("Actual") + ":";
                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                boxInfo.Text = Localizer.GetRequiredString("BenchCalInfo");
                btCalibrate.Text = Localizer.GetRequiredString("Calibrate");

                // Tag fields are assigned only here, so every later use depends on this lookup
                // having succeeded.
                calCmd = Shell.TagsManager.FindByName<TagEnum>("BENCH_CAL_CONTROL");
                calState = Shell.TagsManager.FindByName<TagEnum>("BENCH_CAL_STATE");
                measuredConc = Shell.TagsManager.FindByName<TagDouble>("CAL_GAS_O3_ACTUAL");
                actualConc = Shell.TagsManager.FindByName<TagDouble>("O3_SPAN_CAL_CONC");
                genTargetConc = Shell.TagsManager.FindByName<TagDouble>("SV_O3_TARGET_SPAN_CONC");

                InitCheckAllowed();
                Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                //execute the base class method
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Prepares the screen each time it becomes active: it seeds invalid setpoints, hooks the
        /// tag events and redraws everything from current tag values.
        /// </summary>
        public override void OnGotFocus()
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // An invalid setpoint takes the current measurement, e.g. measured 412.5 with an
                // invalid actual tag gives actual 412.5, marked valid, so the editor opens on a
                // meaningful number.
                if (!actualConc.IsValueValid)
                {
                    actualConc.Value = measuredConc.Value;
                    actualConc.IsValueValid = true;
                }

                if (!genTargetConc.IsValueValid)
                {
                    genTargetConc.Value = measuredConc.Value;
                    genTargetConc.IsValueValid = true;
                }

                //hook to the tag value change for updates
                calState.OnTagValueChange += OnBenchCalStateChange;
                // Each subscription here is matched by a removal in OnLostFocus; the pairing keeps
                // a single handler per tag across focus changes.
                measuredConc.OnTagValueChange += OnMeasuredConcChange;
                actualConc.OnTagValueChange += OnSetptChange;
                genTargetConc.OnTagValueChange += OnGenSetptChange;

                // Clearing these keeps a result left over from before this focus from raising a
                // message box or re-sending an old mode.
                checkState = "NONE";
                notifyResult = false;

                // Reset UI
                this.UpdateBenchCalStatus();
                // UpdateBenchCalStatus runs first because the two setpoint updates below read the
                // Enabled flags it sets.
                this.UpdateMeasConc();
                this.UpdateActualConc();
                this.UpdateGenTargetConc();
                this.UpdateResult(string.Empty);
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                //execute the base class method
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // Handlers are removed before CANCEL is written, so the state change that follows
                // does not update this screen.
                calState.OnTagValueChange -= OnBenchCalStateChange;
                measuredConc.OnTagValueChange -= OnMeasuredConcChange;
                actualConc.OnTagValueChange -= OnSetptChange;
                genTargetConc.OnTagValueChange -= OnGenSetptChange;

                // stop the cal mode if necessary
                this.SetCmdWithChange("CANCEL");
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                //execute the base class method
                base.OnLostFocus();
            }
        }

        #endregion

        #region Update Display Functions

        private void applySkin()
        {
            if (Shell == null)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(applySkin));
                return;
            }

            // The whole screen gets the default skin first; individual controls then override it,
            // and the two setpoint buttons get the Editable style.
            HmiSkinner.Apply(this);

            HmiSkinner.Apply(boxInfo, SkinType.Regular);

            HmiSkinner.Apply(pnlType, SkinType.Light);
            HmiSkinner.Apply(lbType, SkinType.Light);
            HmiSkinner.Apply(btZero, SkinType.Light);
            HmiSkinner.Apply(btSpan, SkinType.Light);
            HmiSkinner.Apply(btXZero, SkinType.Light);
            HmiSkinner.Apply(btXSpan, SkinType.Light);

            HmiSkinner.Apply(pnlConc, SkinType.Light);
            HmiSkinner.Apply(lbO3Conc, SkinType.Light);
            HmiSkinner.Apply(lbMeasuredConc, SkinType.Light);
            HmiSkinner.Apply(lbMeasO3Conc, SkinType.Light);
            HmiSkinner.Apply(lbGenTarget, SkinType.Light);
            HmiSkinner.Apply(btGenTargetConc, SkinType.Editable);
            HmiSkinner.Apply(lbActualConc, SkinType.Light);
            HmiSkinner.Apply(btActualConc, SkinType.Editable);

            HmiSkinner.Apply(pnlCalibrate, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(lbResult, SkinType.Light);
            HmiSkinner.Apply(btCalibrate, SkinType.Light);
        }

        /// <summary>
        /// Null guard covers a call made before OnInitialize has resolved the tag.
        /// </summary>
        private void UpdateMeasConc()
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateMeasConc));
                return;
            }

            if (measuredConc == null)
            {
                return;
            }

            lbMeasO3Conc.Text = measuredConc.HmiValueStr;
        }

        /// <summary>
        /// Shows the tag value only while the button is enabled; otherwise it shows "0.0". Call it
        /// after the Enabled flags have been set.
        /// </summary>
        private void UpdateActualConc()
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateActualConc));
                return;
            }

            if (btActualConc.Enabled)
            {
                btActualConc.Text = actualConc.HmiValueStr;
            }
            else
            {
                btActualConc.Text = "0.0";
            }
        }

        /// <summary>
        /// Same pattern as UpdateActualConc, but a disabled button shows the localized "Off".
        /// </summary>
        private void UpdateGenTargetConc()
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateGenTargetConc));
                return;
            }

            if (btGenTargetConc.Enabled)
            {
                btGenTargetConc.Text = genTargetConc.HmiValueStr;
            }
            else
            {
                btGenTargetConc.Text = Localizer.GetRequiredString("Off");
            }
        }

        /// <summary>
        /// Maps the state string to button availability. Each CHECKING state disables its own mode
        /// button and enables Calibrate. CHECKING_SPAN enables both setpoint buttons, and
        /// CHECKING_XSPAN enables only Actual. CALIBRATING disables everything. FAILED and SUCCESS
        /// leave Enabled untouched, show the result and restore the earlier mode. An unlisted
        /// string only refreshes the setpoint buttons.
        /// </summary>
        private void UpdateBenchCalStatus()
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateBenchCalStatus));
                return;
            }

            switch (calState.ValueStr)
            {
                case "NONE":
                    btGenTargetConc.Enabled = false;
                    btActualConc.Enabled = false;
                    btCalibrate.Enabled = false;
                    btZero.Enabled = true;
                    btSpan.Enabled = true;
                    btXZero.Enabled = true;
                    btXSpan.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Idle");
                    notifyResult = false;
                    break;
                case "CHECKING_ZERO":
                    btGenTargetConc.Enabled = false;
                    btActualConc.Enabled = false;
                    btCalibrate.Enabled = true;
                    btZero.Enabled = false;
                    btSpan.Enabled = true;
                    btXZero.Enabled = true;
                    btXSpan.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("CheckingZero");
                    break;
                case "CHECKING_SPAN":
                    btGenTargetConc.Enabled = true;
                    btActualConc.Enabled = true;
                    btCalibrate.Enabled = true;
                    btZero.Enabled = true;
                    btSpan.Enabled = false;
                    btXZero.Enabled = true;
                    btXSpan.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("CheckingSpan");
                    break;
                case "CHECKING_XZERO":
                    btGenTargetConc.Enabled = false;
                    btActualConc.Enabled = false;
                    btCalibrate.Enabled = true;
                    btZero.Enabled = true;
                    btSpan.Enabled = true;
                    btXZero.Enabled = false;
                    btXSpan.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("CheckingXZero");
                    break;
                case "CHECKING_XSPAN":
                    btGenTargetConc.Enabled = false;
                    btActualConc.Enabled = true;
                    btCalibrate.Enabled = true;
                    btZero.Enabled = true;
                    btSpan.Enabled = true;
                    btXZero.Enabled = true;
                    btXSpan.Enabled = false;
                    lbStatusVal.Text = Localizer.GetRequiredString("CheckingXSpan");
                    break;
                case "CALIBRATING":
                    btGenTargetConc.Enabled = false;
                    btActualConc.Enabled = false;
                    btCalibrate.Enabled = false;
                    btZero.Enabled = false;
                    btSpan.Enabled = false;
                    btXZero.Enabled = false;
                    btXSpan.Enabled = false;
                    lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                    break;
                case "FAILED":
                    // Trace: Calibrate is confirmed during CHECKING_SPAN, so checkState is
                    // "CHECKING_SPAN" and notifyResult is true. After CAL the state becomes
                    // CALIBRATING, then FAILED: the label shows Failed, CHECK_SPAN is written, and
                    // one message box appears before notifyResult clears.
                    this.UpdateResult(Localizer.GetRequiredString("Failed"));

                    this.ResendCheckMode();

                    if (notifyResult)
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("BenchCalResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                        notifyResult = false;
                    }
                    break;
                case "SUCCESS":
                    this.UpdateResult(Localizer.GetRequiredString("Success"));

                    this.ResendCheckMode();

                    // A success gives no message box; only the label reports it.
                    notifyResult = false;
                    break;
                case "NEVER_RUN":
                    btGenTargetConc.Enabled = false;
                    btActualConc.Enabled = false;
                    btCalibrate.Enabled = false;
                    btZero.Enabled = true;
                    btSpan.Enabled = true;
                    btXZero.Enabled = true;
                    btXSpan.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                    notifyResult = false;
                    break;
            }

            // Setpoint buttons are refreshed after every state, so their text follows the Enabled
            // flags just set.
            UpdateGenTargetConc();
            UpdateActualConc();
        }

        /// <summary>
        /// Writes calCmd directly, not through SetCmdWithChange. A null or unlisted checkState,
        /// such as CALIBRATING, writes nothing, and "NONE" maps to CANCEL.
        /// </summary>
        private void ResendCheckMode()
        {
            // if it was in check mode before calibrating, re-send the check cmd
            switch (checkState) {
                case(null):
                    break;
                case("NONE"):
                    calCmd.ValueStr = "CANCEL";
                    break;
                case("CHECKING_ZERO"):
                    calCmd.ValueStr = "CHECK_ZERO";
                    break;
                case("CHECKING_SPAN"):
                    calCmd.ValueStr = "CHECK_SPAN";
                    break;                
                case("CHECKING_XZERO"):
                    calCmd.ValueStr = "CHECK_XZERO";
                    break;                
                case("CHECKING_XSPAN"):
                    calCmd.ValueStr = "CHECK_XSPAN";
                    break;                
            }
        }

        private void UpdateResult(string result)
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                // The string argument is passed through Invoke so the UI-thread call gets the same
                // text.
                this.Invoke(new MethodInvoker<string>(UpdateResult), result);
                return;
            }
            
            lbResult.Text = result;
        }

        #endregion

        #region Button Click Functions

        /// <summary>
        /// When the tag already holds cmd, NONE is written first so the value passes through a
        /// different value, e.g. "CAL" then "CAL" gives NONE, then CAL.
        /// </summary>
        private void SetCmdWithChange(string cmd)
        {
            if (calCmd.ValueStr == cmd)
            {
                calCmd.ValueStr = "NONE";
            }
            calCmd.ValueStr = cmd;
        }

        private void btCalibrate_Click(object sender, EventArgs e)
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btCalibrate_Click), sender, e);
                return;
            }

            // Nothing happens unless the operator confirms with Yes.
            if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"), Localizer.GetRequiredString("PerformBenchCal"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.UpdateResult(string.Empty);
                notifyResult = true;
                // The current state is captured before CAL is sent, because the state moves to
                // CALIBRATING once the command is acted on.
                checkState = calState.ValueStr;
                this.SetCmdWithChange("CAL");
            }
        }

        /// <summary>
        /// The mode buttons write their command directly and clear any previous result text.
        /// </summary>
        private void btZero_Click(object sender, EventArgs e)
        {
            this.UpdateResult(string.Empty);
            calCmd.ValueStr = "CHECK_ZERO";
        }

        private void btSpan_Click(object sender, EventArgs e)
        {
            this.UpdateResult(string.Empty);
            calCmd.ValueStr = "CHECK_SPAN";
        }

        private void btXZero_Click(object sender, EventArgs e)
        {
            this.UpdateResult(string.Empty);
            calCmd.ValueStr = "CHECK_XZERO";
        }

        private void btXSpan_Click(object sender, EventArgs e)
        {
            this.UpdateResult(string.Empty);
            calCmd.ValueStr = "CHECK_XSPAN";
        }

        #endregion Button Click

        #region OnValueChange Functions

        /// <summary>
        /// Tag events may arrive off the GUI thread; each Update method marshals itself.
        /// </summary>
        private void OnBenchCalStateChange(object sender, TagEventArgs e)
        {
            UpdateBenchCalStatus();
        }

        private void OnMeasuredConcChange(object sender, TagEventArgs e)
        {
            UpdateMeasConc();
        }

        private void btActualConc_Click(object sender, EventArgs e)
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btActualConc_Click), sender, e);
                return;
            }

            try
            {
                if (actualConc != null)
                {
                    // The editor's returned string is assigned through HmiValueStr. If the editor
                    // throws, the assignment is skipped and the exception is discarded, leaving
                    // the tag as it was.
                    actualConc.HmiValueStr = Shell.ShowEditor(actualConc);
                }
            }
            catch
            {
            }
        }

        private void btGenTargetConc_Click(object sender, EventArgs e)
        {
            //always invoke on the gui thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btGenTargetConc_Click), sender, e);
                return;
            }

            try
            {
                if (genTargetConc != null)
                {
                    genTargetConc.HmiValueStr = Shell.ShowEditor(genTargetConc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raised by the actual setpoint tag; the button text changes only while it is enabled.
        /// </summary>
        private void OnSetptChange(object sender, TagEventArgs e)
        {
            this.UpdateActualConc();
        }

        private void OnGenSetptChange(object sender, TagEventArgs e)
        {
            this.UpdateGenTargetConc();
        }

        #endregion OnValueChange

        #region Availability Functions

        /// <summary>
        /// Resolves the option tag and hooks the inherited availability handler so changes to the
        /// flag reach it.
        /// </summary>
        protected override void InitCheckAllowed700()
        {
            optPhoto = Shell.TagsManager.FindByName<TagBool>("FO_PHOTO");
            optPhoto.OnTagValueChange += DisplayAllow_TagValueChange;
        }

        /// <summary>
        /// Depends on InitCheckAllowed700 having assigned optPhoto; the screen's availability is
        /// the flag's current value.
        /// </summary>
        protected override bool CheckAllowed700()
        {
            return optPhoto.Value;
        }

        #endregion  // Availability
    }
}
