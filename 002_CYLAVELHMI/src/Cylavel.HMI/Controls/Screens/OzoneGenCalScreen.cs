/*
 * Shows the state of an ozone generator calibration and lets the operator start or cancel it by
 * writing command strings to tags. OnInitialize looks up the command, state and cancel tags.
 * Change handlers are attached only between OnGotFocus and OnLostFocus. Each state change runs
 * updateCalStatus, which updates the label and button, answers a WAIT_VALUE request and writes
 * NONE back to the command tag. Option tags looked up by the InitCheckAllowed400 and
 * InitCheckAllowed700 overrides feed CheckAllowed400 and CheckAllowed700. Each UI entry point
 * re-invokes itself on the control's thread before touching controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BeeMobile.TransparentControls;

using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public class OzoneGenCalScreen : HmiScreen
    {
        /// <summary>
        /// Command tag, written with string values such as CALIBRATE, CONTINUE, CANCEL and NONE;
        /// calState is only read.
        /// </summary>
        private TagEnum calCmd;
        private TagEnum calState;
        /// <summary>
        /// Assigned only in InitCheckAllowed700; while it is null, WAIT_VALUE sends CONTINUE
        /// without asking for a value.
        /// </summary>
        private TagDouble manualO3Conc;
        /// <summary>
        /// Set by a confirmed Calibrate click. It is cleared on focus, after a cancel, or once a
        /// result message has been shown, so only runs started from this screen produce a message
        /// box.
        /// </summary>
        private bool notifyResult;
        /// <summary>
        /// Set true elsewhere to ask for a cancel; this screen resets it to false on focus and
        /// after handling it.
        /// </summary>
        private TagBool progCancel;

        private TagBool optO3Gen;
        private TagBool optO3Ref;
        private TagBool optPhoto;

        /// <summary>
        /// Set only after the command, state and cancel tags were looked up without an exception;
        /// OnLostFocus unsubscribes only when it is true.
        /// </summary>
        private bool calOk;

        private IContainer components;
        private HmiRoundPanel panelCalibrate;
        private HmiButton btCalibrate;
        private HmiLabel boxInfo;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatus;

        private string reqdOptions = "";

        #region Constructor / Destructor

        public OzoneGenCalScreen(string title)
            : base(title)
        {
            InitializeComponent();

            this.applySkin();

            this.HelpTitle = Localizer.GetRequiredString("OzoneGenCalHelpTitle");
            this.HelpText = Localizer.GetRequiredString("OzoneGenCalHelp");
        }

        /// <summary>
        /// Disposes the component container only on explicit disposal, then lets the base class
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region HmiScreen Virtual Overrides

        /// <summary>
        /// Must run before OnGotFocus, which uses the tags found here; a failure is logged, and
        /// base.OnInitialize still runs through finally.
        /// </summary>
        public override void OnInitialize()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                this.lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                this.boxInfo.Text = Localizer.GetRequiredString("OzoneGenCalInfo");

                this.btCalibrate.Text = Localizer.GetRequiredString("Calibrate");

                this.calCmd = Shell.TagsManager.FindByName<TagEnum>("O3_GEN_CAL_CONTROL");
                this.calState = Shell.TagsManager.FindByName<TagEnum>("O3_GEN_CAL_STATE");

                this.progCancel = Shell.TagsManager.FindByName<TagBool>("ACTION_PROGRESS_CANCEL");
                this.calOk = true;

                this.InitCheckAllowed();

                this.Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Failed to initialize " + 
                    "O3 Generator Calibration screen [{0}]: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnCloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(OnCloseScreen));
                return;
            }

            base.OnCloseScreen();
        }

        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(OnGotFocus));

                return;
            }

            try
            {
                // Clears any leftover cancel request so the handler subscribed next does not act
                // on it.
                this.progCancel.Value = false;

                this.calState.OnTagValueChange += this.onCalStateChange;
                this.progCancel.OnTagValueChange += this.OnProgCancelChanged;

                // Entering the screen drops any pending result notification; only a new Calibrate
                // click re-arms it.
                this.notifyResult = false;

                // Brings the label and button in line with the current state without waiting for
                // the next change event.
                this.updateCalStatus();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(OnLostFocus));

                return;
            }

            try
            {
                // Skipped when initialization failed, since the subscriptions made in OnGotFocus
                // use the same tags.
                if (this.calOk)
                {
                    this.calState.OnTagValueChange -= this.onCalStateChange;
                    this.progCancel.OnTagValueChange -= this.OnProgCancelChanged;
                }
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }

            finally
            {
                base.OnLostFocus();
            }
        }

        #endregion
 
        #region GUI Control

        private void applySkin()
        {
            // If we error out before the whole system has been initialized, 
            // no skin will be applied and the HmiSkinner will not work.
            // This mainly seems to be a problem sometimes during development,
            // but we'll insert a guard check anyway.
            if (Shell == null)
            {
                return;
            }

            // If we are on a different thread than the message pump,
            // invoke on the right thread. 
            // We want this to be a synchronous operation, so 
            // beginInvoke is not used.
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(this.applySkin));
                return;
            }

            HmiSkinner.Apply(this);

            // Info Panel
            HmiSkinner.Apply(this.boxInfo, SkinType.Regular);
            
            // Calibrate Panel
            HmiSkinner.Apply(this.panelCalibrate, SkinType.Light);
            HmiSkinner.Apply(this.lbStatus, SkinType.Light);
            HmiSkinner.Apply(this.lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(this.btCalibrate, SkinType.Light);
        }

        /// <summary>
        /// Sets up the controls and their layout; the placeholder texts set here are replaced with
        /// localized strings in OnInitialize and updateCalStatus.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCalibrate = new HmiRoundPanel();
            this.lbStatusVal = new HmiLabel();
            this.lbStatus = new HmiLabel();
            this.btCalibrate = new HmiButton();
            this.boxInfo = new HmiLabel();
            this.panelCalibrate.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCalibrate
            // 
            this.panelCalibrate.Controls.Add(this.lbStatusVal);
            this.panelCalibrate.Controls.Add(this.lbStatus);
            this.panelCalibrate.Controls.Add(this.btCalibrate);
            this.panelCalibrate.GradientBackground.Color1 = Color.LightGray;
            this.panelCalibrate.GradientBackground.Color4 = Color.DarkGray;
            this.panelCalibrate.Location = new Point(82, 236);
            this.panelCalibrate.Name = "panelCalibrate";
            this.panelCalibrate.Radius = 24;
            this.panelCalibrate.Size = new Size(430, 132);
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = Color.Transparent;
            this.lbStatusVal.BackColorOpacity = ((byte)(200));
            this.lbStatusVal.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbStatusVal.Location = new Point(138, 13);
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new Size(289, 44);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = StringAlignment.Center;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = Color.Transparent;
            this.lbStatus.BackColorOpacity = ((byte)(200));
            this.lbStatus.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbStatus.Location = new Point(3, 13);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new Size(135, 44);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = StringAlignment.Far;
            this.lbStatus.TextAlignVertical = StringAlignment.Center;
            // 
            // btCalibrate
            // 
            this.btCalibrate.DialogResult = DialogResult.None;
            this.btCalibrate.DisabledBackColor = Color.Empty;
            this.btCalibrate.DisabledColor = Color.Empty;
            this.btCalibrate.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btCalibrate.Location = new Point(135, 70);
            this.btCalibrate.Name = "btCalibrate";
            this.btCalibrate.Size = new Size(160, 50);
            this.btCalibrate.TabIndex = 0;
            this.btCalibrate.Text = "Calibrate";
            this.btCalibrate.Click += new EventHandler(this.btCalibrate_Click);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new Font("Tahoma", 14F, FontStyle.Italic);
            this.boxInfo.Location = new Point(63, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new Size(470, 85);
            this.boxInfo.Text = "Press the Calibrate button to proceed.";
            this.boxInfo.WrapperMode = WrapperMode.WordWrap;
            // 
            // OzoneGenCalScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelCalibrate);
            this.Name = "OzoneGenCalScreen";
            this.Size = new Size(597, 393);
            this.panelCalibrate.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region OzoneGenCal logics

        /// <summary>
        /// Returns false when the state string is null, and true only for CALIBRATING.
        /// </summary>
        private bool isActive()
        {
            string state = calState.ValueStr;
            return (state != null) && (state.Equals("CALIBRATING"));
        }

        private void updateCalStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(this.updateCalStatus));

                return;
            }

            // Any state string not listed here leaves the controls unchanged.
            switch (this.calState.ValueStr)
            {
                case "NEVER_RUN":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                    break;
                case "CALIBRATING":
                    btCalibrate.Enabled = false;
                    lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                    // Once the device reports it is calibrating, a CALIBRATE or CONTINUE command
                    // is set back to NONE so the same command can later be sent again as a fresh
                    // change.
                    if (calCmd.ValueStr.Equals("CALIBRATE") || calCmd.ValueStr.Equals("CONTINUE"))
                        calCmd.ValueStr = "NONE";
                    break;
                case "WAIT_VALUE":
                    try
                    {
                        // Writes the editor's result into the tag's EU.HmiValueStr before sending
                        // CONTINUE. Any exception in this block is swallowed, so if the editor
                        // call throws, CONTINUE is not written.
                        if (this.manualO3Conc != null)
                            this.manualO3Conc.EU.HmiValueStr = Shell.ShowEditor(this.manualO3Conc);
                        calCmd.ValueStr = "CONTINUE";
                    }
                    catch { }
                    break;
                case "CANCELED":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Canceled");
                    // A CANCEL still on the command tag marks a cancel sent from this screen, so
                    // the pending result message is dropped and the command reset.
                    if (calCmd.ValueStr.Equals("CANCEL"))
                    {
                        notifyResult = false;
                        calCmd.ValueStr = "NONE";
                    }
                    break;
                case "SUCCESS":
                    lbStatusVal.Text = Localizer.GetRequiredString("Success");
                    calCmd.ValueStr = "NONE";
                    // The message box appears only for a run this screen started; the button is
                    // re-enabled only after that step.
                    if (notifyResult)
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("O3GenCalResult"), Localizer.GetRequiredString("Success"), MessageBoxButtons.OK);
                        notifyResult = false;
                    }
                    btCalibrate.Enabled = true;
                    break;
                case "FAILED":
                    lbStatusVal.Text = Localizer.GetRequiredString("Failed");
                    calCmd.ValueStr = "NONE";
                    if (notifyResult)
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("O3GenCalResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                        notifyResult = false;
                    }
                    btCalibrate.Enabled = true;
                    break;
            }
        }

        // The command is to be set with a change of value.
        // Therefore, we reset it the value as "NONE" first.
        private void SetCmdWithChange(string cmd)
        {
            // Example: with the tag already holding CANCEL, a second cancel writes NONE and then
            // CANCEL, giving two changes instead of none.
            if (calCmd.ValueStr == cmd)
                calCmd.ValueStr = "NONE";
            
            calCmd.ValueStr = cmd;
        }

        #endregion

        #region Event Handler

        private void btCalibrate_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, TagEventArgs>(this.btCalibrate_Click), sender, e);
                return;
            }
            // Only a Yes answer arms the result message and sends the command; No leaves the tags
            // untouched.
            if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"),
                    Localizer.GetRequiredString("PerformO3GenCal"),
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.notifyResult = true;
                SetCmdWithChange("CALIBRATE");
            }
        }

        /// <summary>
        /// Subscribed in OnGotFocus; thread marshaling happens inside updateCalStatus.
        /// </summary>
        void onCalStateChange(object sender, TagEventArgs e)
        {
            updateCalStatus();
        }

        private void OnProgCancelChanged(object sender, TagEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, TagEventArgs>(this.OnProgCancelChanged), sender, e);
                return;
            }
            // Resetting progCancel to false below raises this handler again, and that second call
            // does nothing because the value is then false.
            if (this.progCancel.Value)
            {
                try
                {
                    // A cancel request is forwarded only while calibrating; in other states it is
                    // just cleared. Exceptions here are swallowed, so a failed write leaves
                    // progCancel set.
                    if (this.calState.ValueStr == "CALIBRATING")
                        SetCmdWithChange("CANCEL");
                    this.progCancel.Value = false;
                }
                catch { }
            }
        }
        #endregion

        #region Decides whether to display Ozone Gen Cal button

        /// <summary>
        /// Looks up this variant's option tags and re-runs the display check when either of them
        /// changes.
        /// </summary>
        protected override void InitCheckAllowed400()
        {
            this.optO3Gen = Shell.TagsManager.FindByName<TagBool>("FO_IZS");
            this.optO3Ref = Shell.TagsManager.FindByName<TagBool>("FO_O3_REF_DETECTOR");

            this.optO3Gen.OnTagValueChange += DisplayAllow_TagValueChange;
            this.optO3Ref.OnTagValueChange += DisplayAllow_TagValueChange;
        }

        /// <summary>
        /// Same set-up for the other variant, which also looks up manualO3Conc and watches optO3Gen
        /// and optPhoto for changes.
        /// </summary>
        protected override void InitCheckAllowed700()
        {
            this.optO3Gen = Shell.TagsManager.FindByName<TagBool>("FO_O3_GEN");
            this.optO3Ref = Shell.TagsManager.FindByName<TagBool>("FO_O3_GEN_REF");
            this.optPhoto = Shell.TagsManager.FindByName<TagBool>("FO_PHOTO");

            this.manualO3Conc = Shell.TagsManager.FindByName<TagDouble>("O3_GEN_CAL_ACTUAL_VALUE");

            this.optO3Gen.OnTagValueChange += DisplayAllow_TagValueChange;
            this.optPhoto.OnTagValueChange += DisplayAllow_TagValueChange;
        }

        /// <summary>
        /// Allowed when either option flag is set; CheckAllowed700 applies the same test to the
        /// tags it looked up.
        /// </summary>
        protected override bool CheckAllowed400()
        {
            return (optO3Gen.Value || optO3Ref.Value);
        }

        protected override bool CheckAllowed700()
        {
            return (optO3Gen.Value || optO3Ref.Value);
        }

        #endregion
    }
}
