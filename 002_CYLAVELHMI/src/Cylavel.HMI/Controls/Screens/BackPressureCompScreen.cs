/*
 * Runs the calibration screen for back-pressure compensation. It binds to controller tags for the
 * calibration command, the calibration state, the measured gain and a shared progress-cancel flag,
 * and shows them in labels and on the Calibrate button. OnInitialize must run first because it
 * looks the tags up. OnGotFocus then subscribes to tag changes and refreshes the display, and
 * OnLostFocus unsubscribes. Pressing Calibrate writes CALIBRATE to the command tag, and changes to
 * the state tag drive updateBackPressureCompStatus, which resets the command to NONE once the
 * outcome is seen. A raised cancel flag becomes a CANCEL command while calibrating, and the screen
 * is allowed only while the FO_PHOTO tag is true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Cylavel.Common;
using Cylavel.Tags;

using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class BackPressureCompScreen : HmiScreen
    {
        private TagEnum calCmd;
        private TagEnum calState;
        private TagDouble measVal;
        private TagBool optPhoto;
        /// <summary>
        /// Set when the user confirms a calibration. While it is true, a FAILED state shows a
        /// result message box once. It is cleared on success, on a CANCELED state reached through a
        /// CANCEL command, and each time the screen gains focus.
        /// </summary>
        private bool notifyResult = false;
        private TagBool progCancel;

        private IContainer components = null;
        private HmiRoundPanel panelConc;
        private HmiLabel lbMeasured;
        private HmiRoundPanel panelCalibrate;
        private HmiButton btCalibrate;
        private HmiLabel boxInfo;
        private HmiLabel lbMeasVal;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatus;

        public BackPressureCompScreen(string title)
            : base(title)
        {
            // Controls must exist before skinning, because applySkin styles each of them directly.
            InitializeComponent();
            applySkin();

            HelpTitle = Localizer.GetRequiredString("BackPressureCompHelpTitle");
            HelpText = Localizer.GetRequiredString("BackPressureCompHelp");
        }

        /// <summary>
        /// Localizes the static texts and resolves the tags by name. The tag fields stay null until
        /// this has run, and the focus and update methods dereference them. Any exception here is
        /// logged with the screen title, and base initialization still runs in the finally block.
        /// </summary>
        public override void OnInitialize()
        {
            // Every UI entry point in this class follows this pattern: when it is called off the
            // control's thread, it re-invokes itself synchronously through Invoke and returns, so
            // the work below always runs on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                // Update the labels
                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";

                // Update the calibration section
                boxInfo.Text = Localizer.GetRequiredString("BackPressureCompInfo");
                btCalibrate.Text = Localizer.GetRequiredString("Calibrate");

                calCmd = Shell.TagsManager.FindByName<TagEnum>("BACK_PRES_COMP_CONTROL");
                calState = Shell.TagsManager.FindByName<TagEnum>("BACK_PRES_COMP_STATE");
                measVal = Shell.TagsManager.FindByName<TagDouble>("SV_PDELTA_GAIN");
                progCancel = Shell.TagsManager.FindByName<TagBool>("ACTION_PROGRESS_CANCEL");
                // Set labels
                lbMeasured.Text = measVal.HmiLabel + ":";
                InitCheckAllowed();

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

            // Clears any leftover cancel request before the cancel handler is attached, so a stale
            // true value cannot become a CANCEL command once this screen is listening.
            progCancel.Value = false;
            try
            {
                calState.OnTagValueChange += new EventHandler<TagEventArgs>(OnBackPressureCompStateChange);
                measVal.OnTagValueChange += new EventHandler<TagEventArgs>(OnMeasuredValChange);
                progCancel.OnTagValueChange += new EventHandler<TagEventArgs>(OnProgCancelChange);
                // Entering the screen never re-arms a result popup from an earlier visit.
                notifyResult = false;
                
                // Initialize states
                updateBackPressureCompStatus();
                updateMeasuredVal();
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
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method. Without this, the screen would keep reacting to these tags
                // while it is not focused.
                calState.OnTagValueChange -= new EventHandler<TagEventArgs>(OnBackPressureCompStateChange);
                measVal.OnTagValueChange -= new EventHandler<TagEventArgs>(OnMeasuredValChange);
                progCancel.OnTagValueChange -= new EventHandler<TagEventArgs>(OnProgCancelChange);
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

        private void applySkin()
        {
            if (Shell == null)
                return;

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(applySkin));
                return;
            }

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(boxInfo, SkinType.Regular);

            HmiSkinner.Apply(panelConc, SkinType.Light);
            HmiSkinner.Apply(lbMeasured, SkinType.Light);
            HmiSkinner.Apply(lbMeasVal, SkinType.Light);

            HmiSkinner.Apply(panelCalibrate, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(btCalibrate, SkinType.Light);
        }

        private void updateMeasuredVal()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateMeasuredVal));
                return;
            }

            if (measVal == null)
                return;

            // Shows the formatted value followed by its units, separated by one space.
            lbMeasVal.Text = string.Format("{0} {1}", measVal.HmiValueStr, measVal.Units);
        }

        private void updateBackPressureCompStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateBackPressureCompStatus));
                return;
            }

            // The state tag's string value selects the button's enabled state and the status text,
            // and any other value leaves both unchanged. The command tag is set back to NONE once
            // the state reflects the request, so each command acts as a one-shot request.
            switch (calState.ValueStr)
            {
                case "NEVER_RUN":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                    break;
                case "CALIBRATING":
                    btCalibrate.Enabled = false;
                    lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                    // CALIBRATE is cleared only after the state reads CALIBRATING, which shows the
                    // request was picked up.
                    if (calCmd.ValueStr.Equals("CALIBRATE"))
                        calCmd.ValueStr = "NONE";
                    break;
                case "CANCELED":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Canceled");
                    // The command and the popup flag are cleared only when the cancel came from a
                    // CANCEL command. A CANCELED state with any other command leaves both as they
                    // are.
                    if (calCmd.ValueStr.Equals("CANCEL"))
                    {
                        notifyResult = false;
                        calCmd.ValueStr = "NONE";
                    }
                    break;
                case "FAILED":
                    // FAILED clears the command unconditionally. The dialog appears only for a run
                    // started with the button, and the flag is then dropped so a repeated FAILED
                    // notification shows nothing.
                    calCmd.ValueStr = "NONE";
                    lbStatusVal.Text = Localizer.GetRequiredString("Failed");
                        if (this.notifyResult)
                        {
                            Shell.ShowMessageBox(Localizer.GetRequiredString("BackPressureCompResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                            this.notifyResult = false;
                        }
                    btCalibrate.Enabled = true;
                    break;
                case "SUCCESS":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Success");
                    notifyResult = false;
                    calCmd.ValueStr = "NONE";
                    break;
            }
        }

        /// <summary>
        /// If the tag already holds cmd, NONE is written first, so the final write is always a
        /// change from another value. For example, pressing Calibrate while the tag still reads
        /// CALIBRATE writes CALIBRATE, NONE, CALIBRATE instead of one unchanged write.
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
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btCalibrate_Click),
                    new object[] { sender, e });
                return;
            }
            if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"),
                    Localizer.GetRequiredString("PerformBackPressureComp"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.notifyResult = true;
                // Blanks the shown gain so the previous result is not mistaken for the new one. It
                // is filled again when the gain tag changes.
                lbMeasVal.Text = string.Empty;
                SetCmdWithChange("CALIBRATE");
            }
        }

        private void OnBackPressureCompStateChange(object sender, TagEventArgs e)
        {
            updateBackPressureCompStatus();
        }

        private void OnMeasuredValChange(object sender, TagEventArgs e)
        {
            updateMeasuredVal();
        }

        private void OnProgCancelChange(object sender, TagEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, TagEventArgs>(OnProgCancelChange),
                    new object[] { sender, e });
                return;
            }
            // Only a raised flag is handled. If writing false back raises another change event,
            // this check makes that event do nothing. CANCEL is sent only while calibrating, but
            // the flag is reset in either case, and any exception from these tag writes is
            // swallowed inside the handler.
            if (progCancel.Value == true)
            {
                try
                {
                    if (calState.ValueStr == "CALIBRATING")
                    {
                        SetCmdWithChange("CANCEL");
                    }
                    progCancel.Value = false;
                }
                catch
                {

                }
            }
        }

        protected override void InitCheckAllowed700()
        {
            // Hooks the base class handler to FO_PHOTO changes. CheckAllowed700 then reports the
            // screen as allowed only while that tag is true.
            optPhoto = Shell.TagsManager.FindByName<TagBool>("FO_PHOTO");
            optPhoto.OnTagValueChange += new EventHandler<TagEventArgs>(DisplayAllow_TagValueChange);
        }

        protected override bool CheckAllowed700()
        {
            return optPhoto.Value;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on explicit disposal, not on finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: an info label, a panel for the measured gain, and a panel with the
        /// status label and the Calibrate button. The texts set here are replaced by OnInitialize
        /// and by the tag updates.
        /// </summary>
        private void InitializeComponent()
        {
            panelConc = new HmiRoundPanel();
            lbMeasVal = new HmiLabel();
            lbMeasured = new HmiLabel();
            panelCalibrate = new HmiRoundPanel();
            btCalibrate = new HmiButton();
            boxInfo = new HmiLabel();
            lbStatusVal = new HmiLabel();
            lbStatus = new HmiLabel();
            panelConc.SuspendLayout();
            panelCalibrate.SuspendLayout();
            SuspendLayout();

            // panelConc
            panelConc.BorderColor = Color.Black;
            panelConc.Controls.Add(lbMeasVal);
            panelConc.Controls.Add(lbMeasured);
            panelConc.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            panelConc.GradientBackground.Color4 = Color.Silver;
            panelConc.Location = new Point(43, 96);
            panelConc.Name = "panelOffset";
            panelConc.Radius = 24;
            panelConc.Size = new Size(510, 70);

            // lbMeasVal
            lbMeasVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            lbMeasVal.BackColor = Color.Transparent;
            lbMeasVal.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            lbMeasVal.Location = new Point(246, 13);
            lbMeasVal.Name = "lbMeasDarkVal";
            lbMeasVal.Size = new Size(217, 44);
            lbMeasVal.Text = "Units";
            lbMeasVal.TextAlignHorizontal = StringAlignment.Center;
            lbMeasVal.TextAlignVertical = StringAlignment.Center;

            // lbMeasured
            lbMeasured.AutoTrim = HmiLabel.TrimType.TrimOff;
            lbMeasured.BackColor = Color.Transparent;
            lbMeasured.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            lbMeasured.Location = new Point(3, 13);
            lbMeasured.Name = "lbMeasuredOffset";
            lbMeasured.Size = new Size(226, 44);
            lbMeasured.Text = "Measured Offset:";
            lbMeasured.TextAlignHorizontal = StringAlignment.Far;
            lbMeasured.TextAlignVertical = StringAlignment.Center;

            // panelCalibrate
            panelCalibrate.Controls.Add(lbStatusVal);
            panelCalibrate.Controls.Add(lbStatus);
            panelCalibrate.Controls.Add(btCalibrate);
            panelCalibrate.GradientBackground.Color1 = Color.LightGray;
            panelCalibrate.GradientBackground.Color4 = Color.DarkGray;
            panelCalibrate.Location = new Point(82, 236);
            panelCalibrate.Name = "panelCalibrate";
            panelCalibrate.Radius = 24;
            panelCalibrate.Size = new Size(430, 132);

            // btCalibrate
            btCalibrate.DialogResult = DialogResult.None;
            btCalibrate.DisabledBackColor = Color.Empty;
            btCalibrate.DisabledColor = Color.Empty;
            btCalibrate.Font = new Font("Arial", 16F, FontStyle.Regular);
            btCalibrate.Location = new Point(135, 72);
            btCalibrate.Name = "btCalibrate";
            btCalibrate.Size = new Size(160, 50);
            btCalibrate.TabIndex = 0;
            btCalibrate.Text = "Calibrate";
            btCalibrate.Click += new EventHandler(btCalibrate_Click);

            // boxInfo
            boxInfo.AutoTrim = HmiLabel.TrimType.TrimOff;
            boxInfo.Enabled = false;
            boxInfo.Font = new Font("Tahoma", 14F, FontStyle.Italic);
            boxInfo.Location = new Point(63, 3);
            boxInfo.Name = "boxInfo";
            boxInfo.Size = new Size(470, 79);
            boxInfo.Text = "Press the Calibrate button to proceed.";
            boxInfo.WrapperMode = (BeeMobile.TransparentControls.WrapperMode)1;

            // lbStatusVal
            lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            lbStatusVal.BackColor = Color.Transparent;
            lbStatusVal.BackColorOpacity = 200;
            lbStatusVal.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            lbStatusVal.Location = new Point(140, 13);
            lbStatusVal.Name = "lbStatusVal";
            lbStatusVal.Size = new Size(286, 44);
            lbStatusVal.Text = "Idle";
            lbStatusVal.TextAlignVertical = StringAlignment.Center;

            // lbStatus
            lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            lbStatus.BackColor = Color.Transparent;
            lbStatus.BackColorOpacity = 200;
            lbStatus.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            lbStatus.Location = new Point(5, 13);
            lbStatus.Name = "lbStatus";
            lbStatus.Size = new Size(135, 44);
            lbStatus.Text = "Status:";
            lbStatus.TextAlignHorizontal = StringAlignment.Far;
            lbStatus.TextAlignVertical = StringAlignment.Center;

            // BackPressureCompScreen
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(boxInfo);
            Controls.Add(panelCalibrate);
            Controls.Add(panelConc);
            Name = "BackPressureCompScreen";
            Size = new Size(597, 393);
            panelConc.ResumeLayout(false);
            panelCalibrate.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
