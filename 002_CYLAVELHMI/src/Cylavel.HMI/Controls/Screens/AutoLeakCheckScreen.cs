/*
 * A Windows Forms screen lets an operator start an automatic leak check and follow its state and
 * the measured pressure through tags. OnInitialize looks the tags up by name, so it has to run
 * before OnGotFocus and OnLostFocus. Those two subscribe to and unsubscribe from the state,
 * pressure and cancel tags. The Check button writes CALIBRATE to the command tag after
 * confirmation. Each state change runs updateAutoLeakCheckStatus, which sets the button and status
 * label and sets the command back to NONE. The notifyResult flag, set when a check is started
 * here, decides whether a failure shows a message box.
 */
using System;
using System.Windows.Forms;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.Tags;
using System.ComponentModel;
using System.Drawing;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class AutoLeakCheckScreen : HmiScreen
    {
        /// <summary>
        /// Command tag; this screen writes CALIBRATE, CANCEL or NONE to it as strings.
        /// </summary>
        TagEnum calCmd;
        /// <summary>
        /// State tag; its string value (NEVER_RUN, CALIBRATING, CANCELED, FAILED, SUCCESS) picks
        /// the branch in updateAutoLeakCheckStatus.
        /// </summary>
        TagEnum calState;
        TagDouble measuredPressure;
        /// <summary>
        /// True from a confirmed Check click until the check ends, is cancelled or the screen
        /// regains focus; only then does FAILED pop a message box.
        /// </summary>
        bool notifyResult;
        /// <summary>
        /// Cancel request tag; a true value asks to cancel a running check and is written back to
        /// false once handled.
        /// </summary>
        TagBool progCancel;
        
        public AutoLeakCheckScreen(string title)
            : base(title)
        {
            // Controls must exist before applySkin styles them.
            InitializeComponent();
            applySkin();

            HelpTitle = Localizer.GetRequiredString("AutoLeakCheckHelpTitle");
            HelpText = Localizer.GetRequiredString("AutoLeakCheckHelp");
        }

        public override void OnInitialize()
        {
            // Each entry point re-invokes itself on the UI thread when called from another thread,
            // because it touches controls.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                lbMeasuredPressure.Text = Localizer.GetRequiredString("MeasuredPressure")+":";
                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                boxInfo.Text = Localizer.GetRequiredString("AutoLeakCheckInfo");
                btCheck.Text = Localizer.GetRequiredString("Check");
                
                // The handlers and focus methods dereference these tags, so a failed lookup here
                // surfaces there; a lookup exception is only logged.
                calCmd = Shell.TagsManager.FindByName<TagEnum>("AUTO_LEAK_CHECK_CONTROL");
                calState = Shell.TagsManager.FindByName<TagEnum>("AUTO_LEAK_CHECK_STATE");
                measuredPressure= Shell.TagsManager.FindByName<TagDouble>("AI_DILUENT_PRESSURE_UNITS");
                progCancel = Shell.TagsManager.FindByName<TagBool>("ACTION_PROGRESS_CANCEL");
                // The widget shows the LC_PRESSURE_DELTA tag read-only, as set in
                // InitializeComponent.
                tagModifyWidget1.OnInitialize();

                Invalidate();
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnInitialize error: {1}", Title, e.Message));
            }
            finally
            {
                // Runs in finally so the base initialization happens even when a tag lookup
                // failed.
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
            // Clearing the cancel flag before subscribing means a leftover true value cannot
            // cancel a check when the screen opens.
            progCancel.Value = false;
            try
            {
                // to tags
                calState.OnTagValueChange += OnAutoLeakCheckStateChange;
                measuredPressure.OnTagValueChange += OnMeasuredPressureChange;
                progCancel.OnTagValueChange += OnProgCancelChange;
                // Reset so an old FAILED state seen on entry shows no message box; the two updates
                // then show the current values, since subscriptions only report later changes.
                notifyResult = false;
                updateAutoLeakCheckStatus();
                updateMeasuredPressure();
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, e.Message));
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
                // to tags
                calState.OnTagValueChange -= OnAutoLeakCheckStateChange;
                measuredPressure.OnTagValueChange -= OnMeasuredPressureChange;
                progCancel.OnTagValueChange -= OnProgCancelChange;
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        #region Private

        void applySkin()
        {
            // Without a Shell no styling is applied.
            if (Shell == null)
                return;

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(applySkin));
                return;
            }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(boxInfo, SkinType.Regular);
            HmiSkinner.Apply(panelPressure, SkinType.Light);
            HmiSkinner.Apply(lbMeasuredPressure, SkinType.Light);
            HmiSkinner.Apply(lbMeasPresVal, SkinType.Light);

            HmiSkinner.Apply(panelCalibrate, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(btCheck, SkinType.Light);
        }

        void updateMeasuredPressure()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateMeasuredPressure));
                return;
            }
            if (measuredPressure == null)
                return;
            // Shows the tag's HMI value string followed by its units, separated by a space.
            lbMeasPresVal.Text = String.Format("{0} {1}", measuredPressure.HmiValueStr, measuredPressure.Units);
        }

        bool isActive()
        {
            // True only when the state string is exactly CALIBRATING.
            return "CALIBRATING".Equals(calState.ValueStr);
        }
        
        void updateAutoLeakCheckStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateAutoLeakCheckStatus));
                return;
            }
            // A state string not listed below leaves the button and label unchanged.
            switch (calState.ValueStr)
            {   
                case "NEVER_RUN":
                    btCheck.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                    break;
                case "CALIBRATING":
                    btCheck.Enabled = false;
                    lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                    // Once the controller reports CALIBRATING the CALIBRATE command is treated as
                    // taken and cleared, so the next start is a fresh write.
                    if(calCmd.ValueStr.Equals("CALIBRATE"))
                        calCmd.ValueStr = "NONE";
                    break;
                case "CANCELED":
                    btCheck.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Canceled");
                    // The command is cleared only when CANCEL was pending; notifyResult is dropped
                    // so a cancelled run shows no result box.
                    if (calCmd.ValueStr.Equals("CANCEL"))
                    {
                        notifyResult = false;
                        calCmd.ValueStr = "NONE";
                    }
                    break;
                case "FAILED":
                    // FAILED clears any command; the message box appears only for a check started
                    // from this screen since focus was gained.
                    calCmd.ValueStr = "NONE";
                    lbStatusVal.Text = Localizer.GetRequiredString("Failed");
                    if (notifyResult)
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("AutoLeakCheckResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                        notifyResult = false;
                    }
                    btCheck.Enabled = true;
                    break;
                case "SUCCESS":
                    // SUCCESS re-enables the button and clears the command without any message
                    // box.
                    btCheck.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Success");
                    notifyResult = false;
                    calCmd.ValueStr = "NONE";
                    break;
            }
        }

        void SetCmdWithChange(string cmd)
        {
            // Writing NONE first forces a change when the tag already holds cmd; for example
            // CALIBRATE then becomes NONE and then CALIBRATE again.
            if (calCmd.ValueStr == cmd)
                calCmd.ValueStr = "NONE";
            calCmd.ValueStr = cmd;
        }

        void btCheck_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btCheck_Click), sender, e);
                return;
            }
            // Nothing is written unless the operator answers Yes.
            if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"), Localizer.GetRequiredString("PerformAutoLeakCheck"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                notifyResult = true;
                // The pressure label stays blank until the next pressure tag change refills it.
                lbMeasPresVal.Text = String.Empty;
                SetCmdWithChange("CALIBRATE");
            }
        }

        void OnAutoLeakCheckStateChange(object sender, TagEventArgs e)
        {
            updateAutoLeakCheckStatus();
        }

        void OnMeasuredPressureChange(object sender, TagEventArgs e)
        {
            updateMeasuredPressure();
        }

        void OnProgCancelChange(object sender, TagEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, TagEventArgs>(OnProgCancelChange), sender, e);
                return;
            }
            // Only a true value acts; CANCEL is sent only while the state is CALIBRATING, and the
            // flag is reset to false in either case.
            if (progCancel.Value==true)
            {
                try
                {
                    if (calState.ValueStr == "CALIBRATING")
                        SetCmdWithChange("CANCEL");
                    // The reset raises this handler again with false, which then does nothing; any
                    // exception in this block is ignored.
                    progCancel.Value = false;
                }
                catch { }
            }
        }
        #endregion

        #region VS

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when disposing from code and when it
            // exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelPressure = new HmiRoundPanel();
            this.lbMeasPresVal = new HmiLabel();
            this.lbMeasuredPressure = new HmiLabel();
            this.panelCalibrate = new HmiRoundPanel();
            this.lbStatusVal = new HmiLabel();
            this.lbStatus = new HmiLabel();
            this.btCheck = new HmiButton();
            this.boxInfo = new HmiLabel();
            this.tagModifyWidget1 = new TagModifyWidget();
            this.panelPressure.SuspendLayout();
            this.panelCalibrate.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPressure
            // 
            this.panelPressure.BorderColor = System.Drawing.Color.Black;
            this.panelPressure.Controls.Add(this.tagModifyWidget1);
            this.panelPressure.Controls.Add(this.lbMeasPresVal);
            this.panelPressure.Controls.Add(this.lbMeasuredPressure);
            this.panelPressure.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelPressure.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelPressure.Location = new System.Drawing.Point(43, 60);
            this.panelPressure.Name = "panelPressure";
            this.panelPressure.Radius = 24;
            this.panelPressure.Size = new System.Drawing.Size(510, 150);
            // 
            // lbMeasPresVal
            // 
            this.lbMeasPresVal.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbMeasPresVal.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasPresVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasPresVal.Location = new System.Drawing.Point(310, 80);
            this.lbMeasPresVal.Name = "lbMeasPresVal";
            this.lbMeasPresVal.Size = new System.Drawing.Size(180, 44);
            this.lbMeasPresVal.Text = "val";
            this.lbMeasPresVal.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbMeasPresVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMeasuredPressure
            // 
            this.lbMeasuredPressure.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbMeasuredPressure.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasuredPressure.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasuredPressure.Location = new System.Drawing.Point(0, 80);
            this.lbMeasuredPressure.Name = "lbMeasuredPressure";
            this.lbMeasuredPressure.Size = new System.Drawing.Size(304, 44);
            this.lbMeasuredPressure.Text = "Pressure:";
            this.lbMeasuredPressure.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMeasuredPressure.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelCalibrate
            // 
            this.panelCalibrate.Controls.Add(this.lbStatusVal);
            this.panelCalibrate.Controls.Add(this.lbStatus);
            this.panelCalibrate.Controls.Add(this.btCheck);
            this.panelCalibrate.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelCalibrate.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelCalibrate.Location = new System.Drawing.Point(82, 236);
            this.panelCalibrate.Name = "panelCalibrate";
            this.panelCalibrate.Radius = 24;
            this.panelCalibrate.Size = new System.Drawing.Size(430, 132);
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusVal.BackColorOpacity = ((byte)(200));
            this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusVal.Location = new System.Drawing.Point(140, 13);
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(286, 44);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.BackColorOpacity = ((byte)(200));
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(5, 13);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(135, 44);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCheck
            // 
            this.btCheck.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCheck.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCheck.DisabledColor = System.Drawing.Color.Empty;
            this.btCheck.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCheck.Location = new System.Drawing.Point(135, 72);
            this.btCheck.Name = "btCheck";
            this.btCheck.Size = new System.Drawing.Size(160, 50);
            this.btCheck.TabIndex = 0;
            this.btCheck.Text = "Check";
            this.btCheck.Click += new EventHandler(this.btCheck_Click);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(63, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(470, 51);
            this.boxInfo.Text = "Press the Check button to proceed.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.CutWords;
            // 
            // tagModifyWidget1
            // 
            this.tagModifyWidget1.ForceReadOnly = true;
            this.tagModifyWidget1.Location = new System.Drawing.Point(-1, 30);
            this.tagModifyWidget1.Name = "tagModifyWidget1";
            this.tagModifyWidget1.NamePercentSpace = 66D;
            this.tagModifyWidget1.ShowDark = true;
            this.tagModifyWidget1.Size = new System.Drawing.Size(466, 44);
            this.tagModifyWidget1.TabIndex = 2;
            this.tagModifyWidget1.tagName = "LC_PRESSURE_DELTA";
            this.tagModifyWidget1.UnitsPercentSpace = 14D;
            this.tagModifyWidget1.ValuePercentSpace = 20D;
            // 
            // AutoLeakCheckScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelCalibrate);
            this.Controls.Add(this.panelPressure);
            this.Name = "AutoLeakCheckScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelPressure.ResumeLayout(false);
            this.panelCalibrate.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        IContainer components;
        HmiRoundPanel panelPressure;
        HmiLabel lbMeasuredPressure;
        HmiRoundPanel panelCalibrate;
        HmiButton btCheck;
        TagModifyWidget tagModifyWidget1;
        HmiLabel boxInfo;
        HmiLabel lbMeasPresVal;
        HmiLabel lbStatusVal;
        HmiLabel lbStatus;
    }
}
