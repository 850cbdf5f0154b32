/*
 * Runs a PMT calibration from the HMI by reading and writing tags. OnInitialize looks up the tags
 * and must run before OnGotFocus, which subscribes to their change events and refreshes every
 * control; OnLostFocus removes the same handlers. The user starts a run by writing CALIBRATE to
 * the control tag. The screen then follows the state tag and sets the command back to NONE as each
 * state arrives. Every method that touches controls first re-invokes itself on the UI thread. The
 * shared notifyResult flag makes a failure message box appear only for a run confirmed while the
 * screen had focus.
 */
using System;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
	public partial class PMTCalScreen : HmiScreen
	{
		/// <summary>
		/// Chains to the two-argument constructor with an empty id.
		/// </summary>
		public PMTCalScreen(String title)
			: this(title, string.Empty)
		{
		}

		public PMTCalScreen(String title, String id, String digOutBaseName)
			:this(title, id)
		{

		}

		/// <summary>
		/// InitializeComponent must run first, because applySkin styles the control fields it
		/// creates.
		/// </summary>
		public PMTCalScreen(String title, String id)
            : base(title)
		{
            InitializeComponent();

            applySkin();

			HelpTitle = Localizer.GetRequiredString("PMTCalHelpTitle");
			HelpText = Localizer.GetRequiredString("PMTCalHelp");
		}

        public override void OnInitialize()
        {
            // Calls from other threads are marshalled to the control's thread, and the original
            // call returns so the body runs only once.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                // Localized titles replace the designer's placeholder text, and a colon is
                // appended to each field title.
                lbMeasuredValueTitle.Text = Localizer.GetRequiredString("MeasuredPMT") + ":";
                lbTargetValueTitle.Text = Localizer.GetRequiredString("TargetPMT") + ":";
                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                boxInfo.Text = Localizer.GetRequiredString("PMTCalInfo");
                btCalibrate.Text = Localizer.GetRequiredString("Calibrate");

                // The six tags used by the calibration handlers come from Shell.TagsManager, while
                // the two range tags below come from Shell.Service.Tags. All later handlers
                // dereference these fields directly; btTargetValue_Click alone checks one for
                // null.
                calCmd = Shell.TagsManager.FindByName<TagEnum>("PMT_CAL_CONTROL");
                calState = Shell.TagsManager.FindByName<TagEnum>("PMT_CAL_STATE");
                progCancel = Shell.TagsManager.FindByName<TagBool>("ACTION_PROGRESS_CANCEL");
                measuredPMT1 = Shell.TagsManager.FindByName<TagDouble>("SO2_CONC");
                measuredPMT2 = Shell.TagsManager.FindByName<TagDouble>("SO2_CONC_2");
                targetPMT = Shell.TagsManager.FindByName<TagDouble>("SV_PMT_TARGET_CONC");

                rangeModeTag = Shell.Service.Tags.FindByName<TagEnum>("SV_RANGE_MODE");
                calRangeTag = Shell.Service.Tags.FindByName<TagEnum>("CAL_RANGE");

                Invalidate();
            }
            catch (Exception ex)
            {
                // A failed lookup is logged with the screen title, and the finally block still
                // runs base.OnInitialize.
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Has no screen-specific cleanup; it only moves to the UI thread and defers to the base
        /// class.
        /// </summary>
        public override void OnCloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnCloseScreen));
                return;
            }

            base.OnCloseScreen();
        }

        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // An invalid target is seeded from the range-1 measured value, whatever range is
                // selected. This happens before OnSetPointChange is attached, and
                // updateScreenItems shows the seeded value instead.
                if (!targetPMT.IsValueValid)
                {
                    targetPMT.Value = measuredPMT1.Value;
                    targetPMT.IsValueValid = true;
                }

                // Each focus gain adds one handler per tag. The matching removals in OnLostFocus
                // keep the handlers from stacking and firing more than once per change.
                calState.OnTagValueChange += new EventHandler<TagEventArgs>(OnCalStateChange);
                targetPMT.OnTagValueChange += new EventHandler<TagEventArgs>(OnSetPointChange);
                measuredPMT1.OnTagValueChange += new EventHandler<TagEventArgs>(OnRange1MeasuredValueChanged);
                measuredPMT2.OnTagValueChange += new EventHandler<TagEventArgs>(OnRange2MeasuredValueChanged);
                progCancel.OnTagValueChange += new EventHandler<TagEventArgs>(OnProgCancelChanged);
                calRangeTag.OnTagValueChange += new EventHandler<TagEventArgs>(OnCalRangeTagValueChanged);
                rangeModeTag.OnTagValueChange += new EventHandler<TagEventArgs>(OnRangeModeTagValueChanged);

                // Clearing the flag stops a FAILED state that already exists when focus arrives
                // from opening a message box.
                notifyResult = false;

                // Tag changes that happened while the screen lacked focus were not seen, so every
                // control is rebuilt from the current tag values.
                updateScreenItems();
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
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // A new delegate instance removes the earlier one, because delegate equality
                // compares the target object and the method.
                calState.OnTagValueChange -= new EventHandler<TagEventArgs>(OnCalStateChange);
                targetPMT.OnTagValueChange -= new EventHandler<TagEventArgs>(OnSetPointChange);
				measuredPMT1.OnTagValueChange -= new EventHandler<TagEventArgs>(OnRange1MeasuredValueChanged);
                measuredPMT2.OnTagValueChange -= new EventHandler<TagEventArgs>(OnRange2MeasuredValueChanged);
                progCancel.OnTagValueChange -= new EventHandler<TagEventArgs>(OnProgCancelChanged);
                calRangeTag.OnTagValueChange -= new EventHandler<TagEventArgs>(OnCalRangeTagValueChanged);
                rangeModeTag.OnTagValueChange -= new EventHandler<TagEventArgs>(OnRangeModeTagValueChanged);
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

		#region Skinning

		private void applySkin()
		{
			// Without a Shell there is nothing to skin against, so the controls keep their
			// designer appearance.
			if (Shell == null) return;

			if (InvokeRequired)
			{
                Invoke(new MethodInvoker(applySkin));
				return;
			}
            
            // Screen
            HmiSkinner.Apply(this);

            // Info box
            HmiSkinner.Apply(boxInfo, SkinType.Regular);

            // PMT Panel
            HmiSkinner.Apply(panelPMT, SkinType.Light);
            // Labels inside the PMT panel take the Light skin to match their panel.
            HmiSkinner.Apply(lbMeasuredValueTitle, SkinType.Light);
            HmiSkinner.Apply(lbMeasuredValueVal, SkinType.Light);
            HmiSkinner.Apply(lbRangeTitle, SkinType.Light);
            // The range slider and the target button are the user-editable controls here, so they
            // get the Editable skin.
            HmiSkinner.Apply(checkRangeSelection, SkinType.Editable);
            HmiSkinner.Apply(lbTargetValueTitle, SkinType.Light);
            HmiSkinner.Apply(btTargetValue, SkinType.Editable);

            // Calibrate Panel
            HmiSkinner.Apply(panelCalibrate, SkinType.Light);
            // The status labels and the Calibrate button share the calibrate panel's Light skin.
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(btCalibrate, SkinType.Light);
		}

		#endregion

		#region UI Update Routines
		/// <summary>
		/// Update the screen items to initial state
		/// To be called in OnGotFocus or OnInitialize
		/// </summary>
		private void updateScreenItems()
		{
			// Each update reads the tags directly, so together these calls bring the whole screen
			// up to date.
			updateCalStatus();
			updateRange();
			updateMeasuredValue();
			updateTargetValue();
		}

		/// <summary>
		/// Update the calibration status indicator
		/// </summary>
		private void updateCalStatus()
		{
			// A state value matching none of the cases below leaves the button and the status text
			// as they were.
			if (InvokeRequired)
			{
                Invoke(new MethodInvoker(updateCalStatus));
                return;
			} 
			
			// Update status indicator
            switch (calState.ValueStr)
            {
                case "NEVER_RUN":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                    break;
                // Seeing CALIBRATING acknowledges the command, so a pending CALIBRATE goes back to
                // NONE. The button stays disabled until the run ends.
                case "CALIBRATING":
                    btCalibrate.Enabled = false;
                    lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                    // Reset calibration command to NONE
                    if (calCmd.ValueStr.Equals("CALIBRATE")) calCmd.ValueStr = "NONE";
                    break;
                // The command is reset only if it is CANCEL. The flag is cleared so that a later
                // FAILED for this run raises no message box.
                case "CANCELED":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Canceled");
                    // Reset calibration command to NONE
                    if (calCmd.ValueStr.Equals("CANCEL"))
                    {
                        notifyResult = false;
                        calCmd.ValueStr = "NONE";
                    }
                    break;                   
                // FAILED resets the command whatever its value. The message box shows once,
                // because the flag is cleared right after it.
                case "FAILED":
                    // Reset calibration command to NONE
                    calCmd.ValueStr = "NONE";
                    lbStatusVal.Text = Localizer.GetRequiredString("Failed");

                    if (notifyResult)
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("PMTCalResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                        notifyResult = false;
                    }
                    btCalibrate.Enabled = true;
                    break;
                // Success shows no message box. It clears the flag and the command so the next run
                // starts from NONE.
                case "SUCCESS":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Success");
                    notifyResult = false;
                    // Reset calibration command to NONE
                    calCmd.ValueStr = "NONE";
                    break;
            }
		}
        
		/// <summary>
		/// Update the range selector
		/// </summary>
		private void updateRange()
		{
			if (InvokeRequired)
			{
                Invoke(new MethodInvoker(updateRange));
				return;
			} 

            // The slider is enabled on every refresh. A range other than RANGE1 or RANGE2, which
            // can happen in DUAL mode with an unexpected CAL_RANGE value, leaves Checked
            // unchanged.
            checkRangeSelection.Enabled = true;

            switch (GetCurrentRange())
            {
                case "RANGE1":
                    checkRangeSelection.Checked = false;
                    break;
                case "RANGE2":
                    checkRangeSelection.Checked = true;
                    break;
            }         
		}

		/// <summary>
		/// Update the measured value
		/// </summary>
		private void updateMeasuredValue()
		{
			if (InvokeRequired)
			{
                Invoke(new MethodInvoker(updateMeasuredValue));
				return;
			} 

            // The tag stays null for an unrecognized range, and then the label keeps its previous
            // text.
            TagDouble tag = null;

            switch (GetCurrentRange())
            {
                case "RANGE1":
                    tag = measuredPMT1;
                    break;
                case "RANGE2":
                    tag = measuredPMT2;
                    break;
            }

            // Update measured PMT value
            if(tag != null)
                lbMeasuredValueVal.Text = string.Format("{0} {1}", tag.EU.HmiValueStr, tag.EU.HmiUnitsStr);
		}

		/// <summary>
		/// Update the target value
		/// </summary>
		private void updateTargetValue()
		{
			// Reads the tag's engineering-unit strings. For example, value string "5.0" and units
			// string "U" produce "5.0 U" on the button.
			if (InvokeRequired)
			{
                Invoke(new MethodInvoker(updateTargetValue));
				return;
			} 
			
			// Update target PMT value
            btTargetValue.Text = string.Format("{0} {1}", targetPMT.EU.HmiValueStr, targetPMT.EU.HmiUnitsStr);
		}
        
		/// <summary>
		/// Check if calibration is active
		/// </summary>
		/// <returns>bool</returns>
        private bool isActive()
        {
            // The null check comes first so Equals is never called on a null string.
            return (calState.ValueStr != null &&
                    calState.ValueStr.Equals("CALIBRATING"));
        } 
		#endregion

		#region Button Event Handlers
		/// <summary>
		/// Calibrate button click event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btCalibrate_Click(object sender, EventArgs e)
		{
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btCalibrate_Click), sender, e);
                return;
            }

            // Nothing is written unless the user answers Yes. The flag is set before the command
            // so any state change that follows sees notifyResult as true.
            if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"), Localizer.GetRequiredString("PerformPMTCal"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                notifyResult = true;
                // Start calibration
                calCmd.ValueStr = "CALIBRATE";
            }
		}

		/// <summary>
		/// Target Value button tap (user sets the target gas concentration)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btTargetValue_Click(object sender, EventArgs e)
		{
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btTargetValue_Click), sender, e);
                return;
            }

            try
            {
                if (targetPMT != null)
                {
                    // The editor's returned string goes through the tag's EU conversion, and any
                    // exception is swallowed. The button text is refreshed by OnSetPointChange,
                    // not here.
                    targetPMT.EU.HmiValueStr = Shell.ShowEditor(targetPMT);
                }
            }
            catch { }
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// CalStateValueChanged event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void OnCalStateChange(object sender, TagEventArgs e)
        {
            updateCalStatus();
        }
        
		/// <summary>
		/// Range 1 MeasuredValueChanged event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void OnRange1MeasuredValueChanged(object sender, TagEventArgs e)
        {
            // Both measured tags stay subscribed, but only the one for the displayed range updates
            // the label.
            if (GetCurrentRange().Equals("RANGE1"))
                updateMeasuredValue();
        }

        /// <summary>
        /// Range 2 MeasuredValueChanged event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRange2MeasuredValueChanged(object sender, TagEventArgs e)
        {
            if (GetCurrentRange().Equals("RANGE2"))
                updateMeasuredValue();
        }

		/// <summary>
		/// SetPoint ValueChange event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void OnSetPointChange(object sender, TagEventArgs e)
        {
            updateTargetValue();
        }
        
		/// <summary>
		/// Notification from action monitor that the screen should stop
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnProgCancelChanged(object sender, TagEventArgs e)
        {
			if (InvokeRequired)
			{
                Invoke(new Cylavel.Common.MethodInvoker<object, TagEventArgs>(OnProgCancelChanged), sender, e);
				return;
			}
			
			// Only a true cancel flag acts. The CANCEL command is sent only during CALIBRATING,
			// and the flag is then written back to false; a false value does nothing in this
			// handler.
			if (progCancel.Value)
			{
				try
				{
					if (calState.ValueStr == "CALIBRATING") 	
					{
                        // CANCEL may already be in the tag from an earlier cancel, so it is sent
                        // through SetCmdWithChange to force a real value change.
                        SetCmdWithChange("CANCEL");
					}

					progCancel.Value = false; 
				} 
				catch {}
			}	
		}

        /// <summary>
		/// Range selection ValueChange event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void OnCalRangeTagValueChanged(object sender, TagEventArgs e)
        {
            // GetCurrentRange depends on both range tags, so a change in either one refreshes the
            // slider and the measured value.
            updateRange();
            updateMeasuredValue();
        }

        /// <summary>
		/// Range selection ValueChange event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void OnRangeModeTagValueChanged(object sender, TagEventArgs e)
        {
            // Same refresh as for CAL_RANGE, because a mode switch can change which range applies.
            updateRange();
            updateMeasuredValue();
        }
        #endregion

        #region Helpers
        private void SetCmdWithChange(String cmd)
        {
            // first, sent a different value to the target value.  this is to make sure the
            // PMT service will respond to the new value
            if (calCmd.ValueStr == cmd)
            {
                calCmd.ValueStr = "NONE";
            }
            calCmd.ValueStr = cmd;
        }

        private String GetCurrentRange()
        {
            String range = "Undefined";

            // SNGL maps to RANGE1, and DUAL passes the CAL_RANGE string through unchanged. Any
            // other mode, including a null string, falls to default and yields RANGE1.
            switch (rangeModeTag.ValueStr)
            {
                case "SNGL":
                    range = "RANGE1";
                    break;
                case "DUAL":
                    range = calRangeTag.ValueStr;
                    break;
                default:
                    range = "RANGE1";
                    break;
            }
            return range;
        }
        #endregion

        #region Member Variables

        /// <summary>
        /// All tag fields are null until OnInitialize resolves them by name.
        /// </summary>
        private TagEnum calCmd;
        private TagEnum calState;
        private TagDouble measuredPMT1;
        private TagDouble measuredPMT2;
        private TagDouble targetPMT;
        private TagEnum rangeModeTag;
        private TagEnum calRangeTag;
        /// <summary>
        /// This flag is true only between a confirmed Calibrate press and the next CANCELED, FAILED
        /// or SUCCESS, or a focus gain.
        /// </summary>
        private Boolean notifyResult = false;
        private TagBool progCancel;
        
        #endregion

        private void checkRangeSelection_CheckStateChanged(object sender, EventArgs e)
        {
            // In SNGL mode a user check is undone and the range is forced to RANGE1; if undoing it
            // raises this handler again, the unchecked pass writes nothing. In DUAL mode the
            // slider position sets CAL_RANGE. Any other mode writes nothing.
            switch (rangeModeTag.ValueStr)
            {
                case "SNGL":
                    if (checkRangeSelection.Checked)
                    {
                        checkRangeSelection.Checked = false;
                        calRangeTag.ValueStr = "RANGE1";
                    }
                    break;
                case "DUAL":
                    calRangeTag.ValueStr = checkRangeSelection.Checked ? "RANGE2" : "RANGE1";
                    break;
            }
        }
	}
}
