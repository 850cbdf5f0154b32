/*
 * Runs a dark calibration through four tags found by name: a command tag the screen writes, a
 * state tag it follows, a measured-offset tag it displays and a shared progress-cancel flag.
 * OnInitialize localizes the labels and resolves the tags. OnGotFocus subscribes to tag changes
 * and refreshes the display, and OnLostFocus unsubscribes, so tag events reach the screen only
 * while it has focus. The Calibrate button writes CALIBRATE after the user confirms, and state
 * changes then reset the command to NONE and set the button and status text. Most methods that
 * touch controls re-invoke themselves on the UI thread first.
 */
using System;
using System.Windows.Forms;
using Cylavel.Tags;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class DarkCalibrationScreen : HmiScreen
    {       
        /// <summary>
        /// Command tag written by this screen; the values it writes are CALIBRATE, CANCEL and NONE.
        /// </summary>
        private TagEnum calCmd;
        /// <summary>
        /// State tag; UpdateDarkCalStatus handles NEVER_RUN, CALIBRATING, CANCELED, FAILED and
        /// SUCCESS and leaves the display unchanged for any other value.
        /// </summary>
        private TagEnum calState;
        private TagDouble measuredOffset;
        /// <summary>
        /// Armed when the user confirms a calibration so that a FAILED state shows one message box;
        /// cleared on focus, on a cancel from this screen, on success and after the message is
        /// shown.
        /// </summary>
        private Boolean notifyResult;
        /// <summary>
        /// Shared flag set elsewhere; while it is true and calibration is running, the screen turns
        /// it into a CANCEL command, then resets it to false.
        /// </summary>
        TagBool progCancel; 

        public DarkCalibrationScreen(String title)
            : base(title)
        {
            InitializeComponent();
            // applySkin returns without doing anything if Shell is not yet available at this
            // point.
            applySkin();
            
            HelpTitle = Localizer.GetRequiredString("DarkCalibrationHelpTitle");
            HelpText = Localizer.GetRequiredString("DarkCalibrationHelp");
        }
        
        /// <summary>
        /// base.OnInitialize sits in finally so it runs even if localization or a tag lookup
        /// throws; the error is only logged, and fields after the failing step keep their previous
        /// values.
        /// </summary>
        public override void OnInitialize()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)OnInitialize);
                return;
            }
            try
            {
                lbMeasuredOffset.Text = Localizer.GetRequiredString("MeasuredOffset") + ":";
                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                boxInfo.Text = Localizer.GetRequiredString("DarkCalInfo");
                btCalibrate.Text = Localizer.GetRequiredString("Calibrate");

                // Every handler except UpdateMeasuredOffset reads these fields without a null
                // check, so they rely on these lookups having succeeded.
                calCmd = Shell.TagsManager.FindByName<TagEnum>("DARK_CAL_CONTROL");
                calState = Shell.TagsManager.FindByName<TagEnum>("DARK_CAL_STATE");
                measuredOffset = Shell.TagsManager.FindByName<TagDouble>("DARK_CAL_OFFSET_MEASURED");
                progCancel = Shell.TagsManager.FindByName<TagBool>("ACTION_PROGRESS_CANCEL");
                Invalidate();

               
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }
         
        /// <summary>
        /// Does nothing beyond moving to the UI thread and deferring to the base class.
        /// </summary>
        public override void OnCloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)OnCloseScreen);
                return;
            }
                     

            base.OnCloseScreen();
        }
         
        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)OnGotFocus);
                return;
            }
            // CylavelTED-2001: Clear progress button press
            progCancel.Value = false;

            try
            {
                 // Handlers are attached on each focus and removed in OnLostFocus, so repeated
                 // focus changes do not stack subscriptions.
                 calState.OnTagValueChange += new EventHandler<Cylavel.Common.TagEventArgs>(OnDarkCalStateChange);
                 measuredOffset.OnTagValueChange += new EventHandler<Cylavel.Common.TagEventArgs>(OnMeasuredOffsetChange);
                 progCancel.OnTagValueChange += new EventHandler<Cylavel.Common.TagEventArgs>(OnProgCancelChange);
                    
                    // Reset so that a FAILED state already present when the screen gains focus
                    // does not pop up a message; only a new confirmed calibration arms it.
                    notifyResult = false;

                    // Refresh right away, because changes made while the screen was unfocused
                    // raised no events here.
                    UpdateDarkCalStatus();
                    UpdateMeasuredOffset();

            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, e.Message));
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
                Invoke((MethodInvoker)OnLostFocus);
                return;
            }
            try
            {
                 // Removing a newly built delegate works because delegates with the same target
                 // and method compare equal.
                 calState.OnTagValueChange -= new EventHandler<Cylavel.Common.TagEventArgs>(OnDarkCalStateChange);
                 measuredOffset.OnTagValueChange -= new EventHandler<Cylavel.Common.TagEventArgs>(OnMeasuredOffsetChange);
                 progCancel.OnTagValueChange -= new EventHandler<Cylavel.Common.TagEventArgs>(OnProgCancelChange);
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        void applySkin()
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

            // The screen is skinned first, then each control: Regular for the info box and Light
            // for the panels and their contents.
            HmiSkinner.Apply((HmiScreen)this);

            HmiSkinner.Apply(boxInfo, SkinType.Regular);
            HmiSkinner.Apply(panelOffset, SkinType.Light);
            HmiSkinner.Apply(lbMeasuredOffset, SkinType.Light);
            HmiSkinner.Apply(lbMeasDarkVal, SkinType.Light);
            HmiSkinner.Apply(panelCalibrate, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(btCalibrate, SkinType.Light);
        }
        
        #region Updates
        void UpdateMeasuredOffset()
        {
            if (this.InvokeRequired)
            {
                    this.Invoke(new MethodInvoker(UpdateMeasuredOffset));
                    return;
            }

            if (measuredOffset == null)
            {
                return;
            }
            
            // For example, an HmiValueStr of "0.12" with Units "mV" shows "0.12 mV".
            lbMeasDarkVal.Text = string.Format("{0} {1}", measuredOffset.HmiValueStr, measuredOffset.Units);          
        }
        #endregion

        bool IsActive()
        {
            // Also checks for null, so a state tag with no string value counts as not calibrating.
            return (calState.ValueStr != null && calState.ValueStr.Equals("CALIBRATING"));
        }

        void UpdateDarkCalStatus()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)UpdateDarkCalStatus);
                return;
            }

            switch (calState.ValueStr)
            {
                case "NEVER_RUN":
                    this.btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                    break;
                case "CALIBRATING":
                    this.btCalibrate.Enabled = false;
                    lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                    // A CALIBRATING state shows the CALIBRATE command was taken up, so the command
                    // is returned to NONE, ready for the next write.
                    if (this.calCmd.ValueStr.Equals("CALIBRATE"))
                    {
                        this.calCmd.ValueStr = "NONE";
                    }
                    break;
                case "CANCELED":
                    this.btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Canceled");
                    // CylavelTED-307: Don't notify cancel
                    if (this.calCmd.ValueStr.Equals("CANCEL"))
                    {
                        // A cancel sent from this screen disarms the result message and clears the
                        // command.
                        notifyResult = false;
                        this.calCmd.ValueStr = "NONE";
                    }
                    break;
                case "FAILED":
                    // FAILED clears the command whatever it held and shows the message box only if
                    // the button armed notifyResult.
                    this.calCmd.ValueStr = "NONE";
                    lbStatusVal.Text = Localizer.GetRequiredString("Failed");
                    if (notifyResult)
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("DarkCalResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                        notifyResult = false;
                    }
                    this.btCalibrate.Enabled = true;
                    break;
                case "SUCCESS":
                    this.btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Success");
                    // CylavelTED-307: Don't notify on success
                    notifyResult = false;
                    this.calCmd.ValueStr = "NONE";
                    break;
            }
        }


        #region CMD
        /// <summary>
        /// If the tag already holds cmd, NONE is written first, so a repeated command such as
        /// CALIBRATE after CALIBRATE still changes the tag's value instead of rewriting the same
        /// value.
        /// </summary>
        void SetCmdWithChange(String cmd)
        {
            if (this.calCmd.ValueStr == cmd)
            {
                this.calCmd.ValueStr = "NONE";
            }

            this.calCmd.ValueStr = cmd;
        }
        #endregion

        #region Control callbacks
        private void btDarkCalibrate_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke((Cylavel.Common.MethodInvoker<object, EventArgs>)btDarkCalibrate_Click, sender, e);
                return;
            }

            // Only a Yes answer starts calibration; No leaves the tags and labels untouched.
            if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"), Localizer.GetRequiredString("PerformDarkCal"),
        MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                notifyResult = true;
                // Clears the old offset, so the label stays blank until the measured-offset tag
                // changes.
                this.lbMeasDarkVal.Text = String.Empty;
                SetCmdWithChange("CALIBRATE");
            }
        }
        #endregion

        #region Tags callbacks
        /// <summary>
        /// Needs no thread check of its own, because UpdateDarkCalStatus re-invokes itself on the
        /// UI thread.
        /// </summary>
        private void OnDarkCalStateChange(object sender, TagEventArgs e)
        {
            UpdateDarkCalStatus();
        }

        private void OnMeasuredOffsetChange(object sender, TagEventArgs e)
        {
            UpdateMeasuredOffset();
        }

        private void OnProgCancelChange(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke((Cylavel.Common.MethodInvoker<object, TagEventArgs>)OnProgCancelChange, sender, e);
                return;
            }

            // Writing false below raises another change event; this check makes that second event
            // do nothing.
            if (progCancel.Value)
            {
                try
                {
                    // CANCEL is sent only during calibration, but the flag is reset in every state
                    // so a press is always consumed; any exception here is swallowed.
                    if (calState.ValueStr == "CALIBRATING")
                        SetCmdWithChange("CANCEL");
                    progCancel.Value = false;
                }
                catch
                {
                }
            }
        }

        #endregion
     }
}
