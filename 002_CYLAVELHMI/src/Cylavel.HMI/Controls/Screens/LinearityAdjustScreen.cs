/*
 * Runs a linearity adjustment screen that talks to a controller through tags. It writes commands
 * ("CHECK", "CANCEL", "CAL", "NONE") to a control tag and reacts to a state tag, while showing the
 * measured and target concentrations. OnInitialize resolves the four tags by name. OnGotFocus
 * subscribes the change handlers and resets the buttons, and OnLostFocus removes those handlers
 * again. Every state change goes through updateLinAdjustStatus, which sets which buttons are
 * enabled and the status text, and returns the command tag to "NONE" once the state acknowledges
 * it. Most entry points first re-dispatch themselves onto the thread that owns the controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Cylavel.Tags;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class LinearityAdjustScreen : HmiScreen
    {
        private TagEnum calCmd;
        private TagEnum calState;
        private TagDouble targetConc;
        private TagDouble coConc;
        /// <summary>
        /// Set true by Start, Stop and a confirmed Calibrate. Only the FAILED branch reads it, to
        /// decide whether to show a result box. The CANCELED and SUCCESS branches and OnGotFocus
        /// clear it.
        /// </summary>
        private bool notifyResult = false;        

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelCanvas;
        private HmiLabel boxInfo;
        private HmiLabel lbCOConcVal;
        private HmiRoundPanel panelCalibrate;
        private HmiButton btCalibrate;
        private HmiButton btTargConc;
        private HmiRoundPanel panelPres;
        private HmiLabel lbActualConc;
        private HmiLabel lbMeasConc;
        private HmiButton btStop;
        private HmiButton btStart;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatus;

        public LinearityAdjustScreen(string title)
            : base(title)
        {
            // The controls must exist before applySkin styles them. applySkin returns without
            // styling when Shell is null.
            InitializeComponent();

            applySkin();

            this.HelpTitle = Localizer.GetRequiredString("LinearityAdjustHelpTitle");
            this.HelpText = Localizer.GetRequiredString("LinearityAdjustHelp");
        }

        public override void OnInitialize()
        {
            // Re-enters this method on the UI thread and returns, so the body only ever runs on
            // the thread that owns the controls. The other methods with the same check follow this
            // pattern.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                lbActualConc.Text = Localizer.GetRequiredString("ActualConc") + ":";
                lbMeasConc.Text = Localizer.GetRequiredString("MeasuredConc") + ":";
                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
               
                boxInfo.Text = Localizer.GetRequiredString("LinearityAdjustInfo");
                btCalibrate.Text = Localizer.GetRequiredString("Calibrate");

                btStart.Text = Localizer.GetRequiredString("Start");
                btStop.Text = Localizer.GetRequiredString("Stop");

                // If any lookup throws, the remaining assignments are skipped and the error is
                // logged. base.OnInitialize still runs through the finally block. The later
                // handlers read these fields without null checks, apart from the two guarded
                // spots.
                calCmd = Shell.TagsManager.FindByName<TagEnum>("LINEARITY_ADJUST_CONTROL");
                calState = Shell.TagsManager.FindByName<TagEnum>("LINEARITY_ADJUST_STATE");
                targetConc = Shell.TagsManager.FindByName<TagDouble>("CO_TARGET_MID1_CONC_1");
                coConc = Shell.TagsManager.FindByName<TagDouble>("CO_CONC");

                Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("Failed to initialize Linearity Adjust screen [{0}]: {1}", Title, ex.Message));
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

            try
            {
                // When the measured tag holds no valid value, it is seeded with the target value
                // and marked valid, so the first updateMeasCO call formats that value.
                if(!coConc.IsValueValid)
                {
                    coConc.Value = targetConc.Value;
                    coConc.IsValueValid = true;
                }

                // The += here and the -= in OnLostFocus use separate delegate instances. Removal
                // still works because delegates compare equal by target and method.
                calState.OnTagValueChange += new EventHandler<TagEventArgs>(OnLinAdjustStateChange);
                targetConc.OnTagValueChange += new EventHandler<TagEventArgs>(OnTargConcChange);
                coConc.OnTagValueChange += new EventHandler<TagEventArgs>(OnMeasuredCOChange);

                notifyResult = false;

                // These defaults stay in effect when the state string matches no case in
                // updateLinAdjustStatus, including a null state.
                btStart.Enabled = true;
                btStop.Enabled = false;
                btCalibrate.Enabled = false;

                // The status refresh comes last, after the handlers and defaults are in place, so
                // the buttons reflect the current controller state.
                updateLinAdjustStatus();
                updateMeasCO();
                updateTargConc();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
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
                // Unsubscribing stops tag events from updating the screen while it is not focused.
                // The target and measured labels are refreshed again on the next OnGotFocus.
                calState.OnTagValueChange -= new EventHandler<TagEventArgs>(OnLinAdjustStateChange);
                targetConc.OnTagValueChange -= new EventHandler<TagEventArgs>(OnTargConcChange);
                coConc.OnTagValueChange -= new EventHandler<TagEventArgs>(OnMeasuredCOChange);
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        private void stopCheck()
        {
            calCmd.ValueStr = "CANCEL";     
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
            HmiSkinner.Apply(panelPres, SkinType.Light);
            HmiSkinner.Apply(lbMeasConc, SkinType.Light);
            HmiSkinner.Apply(lbCOConcVal, SkinType.Light);
            HmiSkinner.Apply(lbActualConc, SkinType.Light);
            HmiSkinner.Apply(btTargConc, SkinType.Editable); 
            HmiSkinner.Apply(panelCalibrate, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(btCalibrate, SkinType.Light);
            HmiSkinner.Apply(btStart, SkinType.Light);
            HmiSkinner.Apply(btStop, SkinType.Light);  
        }

        private void updateMeasCO()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateMeasCO));
                return;
            }

            if (targetConc == null)
                return;

            lbCOConcVal.Text = string.Format("{0} {1}", coConc.EU.HmiValueStr, coConc.EU.HmiUnitsStr);
        }     

        private void updateTargConc()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateTargConc));
                return;
            }

            btTargConc.Text = string.Format("{0} {1}", targetConc.EU.HmiValueStr, targetConc.EU.HmiUnitsStr);
        }

        /// <summary>
        /// Returns true only when the state string is exactly "CALIBRATING". A null state gives
        /// false.
        /// </summary>
        private bool isActive()
        {
            string state = calState.ValueStr;
            if (state != null && state.Equals("CALIBRATING"))
                return true;
            else
                return false;
        }

        private void updateLinAdjustStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateLinAdjustStatus));
                return;
            }

            // Completes a command handshake. CANCELED clears a pending "CANCEL", CALIBRATING
            // clears a pending "CAL", and FAILED and SUCCESS reset the command unconditionally.
            // Example: Stop writes "CANCEL", the state becomes "CANCELED", and this switch writes
            // "NONE" and clears notifyResult.
            switch (calState.ValueStr)
            {
                case "CANCELED":
                    btStart.Enabled = true;
                    btStop.Enabled = false;
                    btCalibrate.Enabled = false;

                    lbStatusVal.Text = Localizer.GetRequiredString("Canceled");

                    if (calCmd.ValueStr.Equals("CANCEL"))
                    {
                        notifyResult = false;
                        calCmd.ValueStr = "NONE";
                    }
                    break;

                case "CALIBRATING":
                    btCalibrate.Enabled = false;
                    btStart.Enabled = false;
                    btStop.Enabled = true;

                    lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");

                    if (calCmd.ValueStr.Equals("CAL"))
                        calCmd.ValueStr = "NONE";
                    break;

                // In ALLOWED and NOT_ALLOWED the command tag is left as written. The check request
                // stays in place until a later state resets it.
                case "ALLOWED":
                    btCalibrate.Enabled = true;
                    btStart.Enabled = false;
                    btStop.Enabled = true;

                    lbStatusVal.Text = Localizer.GetRequiredString("Allowed");
                    break;

                case "NOT_ALLOWED":
                    btCalibrate.Enabled = false;
                    btStart.Enabled = false;
                    btStop.Enabled = true;

                    lbStatusVal.Text = Localizer.GetRequiredString("NotAllowed");
                    break;

                // The command is reset before the message box, because ShowMessageBox is called
                // with the OK button and may wait for the user. That way the controller sees
                // "NONE" as soon as the state arrives.
                case "FAILED":
                    calCmd.ValueStr = "NONE";
                    lbStatusVal.Text = Localizer.GetRequiredString("Failed");

                    // The box appears only after a user action on this screen. If the screen gains
                    // focus while the state is already FAILED, notifyResult is false, so only the
                    // status text changes.
                    if (notifyResult)
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("LinearityAdjustResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                        notifyResult = false;
                    }

                    btCalibrate.Enabled = true;
                    btStart.Enabled = false;
                    btStop.Enabled = true;
                    break;

                // After SUCCESS, Calibrate stays enabled, so another adjustment can be confirmed
                // without pressing Start again.
                case "SUCCESS":
                    btCalibrate.Enabled = true;
                    btStart.Enabled = false;
                    btStop.Enabled = true;

                    lbStatusVal.Text = Localizer.GetRequiredString("Success");
                    notifyResult = false;

                    calCmd.ValueStr = "NONE";
                    break;
            }
        }

        /// <summary>
        /// If the tag already holds cmd, "NONE" is written first, so the tag goes through a real
        /// value change. Example: with the tag at "CHECK", pressing Start again writes "NONE" and
        /// then "CHECK".
        /// </summary>
        private void SetCmdWithChange(String cmd)
        {
            if (calCmd.ValueStr == cmd)
                calCmd.ValueStr = "NONE";
            calCmd.ValueStr = cmd; 
        }

        private void btPresCalibrate_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, TagEventArgs>(btPresCalibrate_Click), new object[] { sender, e });
                return;
            }

            // Only a Yes answer writes "CAL", and it writes it directly rather than through
            // SetCmdWithChange. notifyResult is set just before, so a later FAILED state shows the
            // result box.
            DialogResult Dlg = Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"), Localizer.GetRequiredString("PerformLinearityAdjust"), MessageBoxButtons.YesNo);
            if (Dlg == DialogResult.Yes)
            {
                notifyResult = true;
                calCmd.ValueStr = "CAL"; 
            }  

        }


        private void OnLinAdjustStateChange(object sender, TagEventArgs e)
        {
            updateLinAdjustStatus();
        }

        private void OnMeasuredCOChange(object sender, TagEventArgs e)
        {
            updateMeasCO();
        }

        private void btTargConc_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, TagEventArgs>(btTargConc_Click), new object[] { sender, e });
                return;
            }

            try
            {
                // The editor is seeded with the current engineering-unit value, and its result is
                // written back to the tag. The button text refreshes through OnTargConcChange only
                // while the handlers are subscribed.
                if (targetConc != null)
                    targetConc.EU.Value = Shell.ShowEditor(targetConc.EU.Value);
            }
            catch { }
        }

        private void OnTargConcChange(object sender, TagEventArgs e)
        {
            updateTargConc();
        }

        private void btStart_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, TagEventArgs>(btStart_Click), new object[] { sender, e });
                return;
            }
            
            // notifyResult is set before the command is written, so a FAILED state produced by
            // this request shows the result box.
            notifyResult = true;
            SetCmdWithChange("CHECK");
        }

        private void btStop_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, TagEventArgs>(btStop_Click), new object[] { sender, e });
                return;
            }
            
            // Stop writes "CANCEL". The CANCELED branch then clears notifyResult and resets the
            // command, so a cancel does not raise a result box.
            notifyResult = true;
            SetCmdWithChange("CANCEL");            
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. The child controls are handled by
            // the base Dispose through their parent's Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout. Most of the designer texts, such as "Start", "Stop" and
        /// "Status:", are placeholders that OnInitialize replaces with localized strings. Layout is
        /// suspended on both panels and the screen while children are added, then resumed without
        /// forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.boxInfo = new HmiLabel();
            this.lbCOConcVal = new HmiLabel();
            this.panelCalibrate = new HmiRoundPanel();
            this.lbStatusVal = new HmiLabel();
            this.lbStatus = new HmiLabel();
            this.btStop = new HmiButton();
            this.btStart = new HmiButton();
            this.btCalibrate = new HmiButton();
            this.btTargConc = new HmiButton();
            this.panelPres = new HmiRoundPanel();
            this.lbActualConc = new HmiLabel();
            this.lbMeasConc = new HmiLabel();
            this.panelCalibrate.SuspendLayout();
            this.panelPres.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(63, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(470, 70);
            this.boxInfo.Text = "To adjust the Actual Pressure setting, click the value.  Press the Calibrate button to proceed.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.WordWrap;
            // 
            // lbCOConcVal
            // 
            this.lbCOConcVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbCOConcVal.BackColor = System.Drawing.Color.Transparent;
            this.lbCOConcVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbCOConcVal.Location = new System.Drawing.Point(246, 13);
            this.lbCOConcVal.Name = "lbCOConcVal";
            this.lbCOConcVal.Size = new System.Drawing.Size(217, 44);
            this.lbCOConcVal.Text = "Units";
            this.lbCOConcVal.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbCOConcVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelCalibrate
            // 
            this.panelCalibrate.Controls.Add(this.lbStatusVal);
            this.panelCalibrate.Controls.Add(this.lbStatus);
            this.panelCalibrate.Controls.Add(this.btStop);
            this.panelCalibrate.Controls.Add(this.btStart);
            this.panelCalibrate.Controls.Add(this.btCalibrate);
            this.panelCalibrate.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelCalibrate.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelCalibrate.Location = new System.Drawing.Point(43, 220);
            this.panelCalibrate.Name = "panelCalibrate";
            this.panelCalibrate.Radius = 24;
            this.panelCalibrate.Size = new System.Drawing.Size(510, 148);
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusVal.BackColorOpacity = ((byte)(200));
            this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusVal.Location = new System.Drawing.Point(327, 15);
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(175, 44);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.BackColorOpacity = ((byte)(200));
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(202, 15);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(125, 44);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btStop
            // 
            this.btStop.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStop.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStop.DisabledColor = System.Drawing.Color.Empty;
            this.btStop.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStop.Location = new System.Drawing.Point(30, 85);
            this.btStop.Name = "btStop";
            this.btStop.Size = new System.Drawing.Size(160, 50);
            this.btStop.TabIndex = 2;
            this.btStop.Text = "Stop";
            this.btStop.Click += new System.EventHandler(this.btStop_Click);
            // 
            // btStart
            // 
            this.btStart.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStart.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStart.DisabledColor = System.Drawing.Color.Empty;
            this.btStart.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStart.Location = new System.Drawing.Point(30, 13);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(160, 50);
            this.btStart.TabIndex = 1;
            this.btStart.Text = "Start";
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // btCalibrate
            // 
            this.btCalibrate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalibrate.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalibrate.DisabledColor = System.Drawing.Color.Empty;
            this.btCalibrate.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCalibrate.Location = new System.Drawing.Point(320, 85);
            this.btCalibrate.Name = "btCalibrate";
            this.btCalibrate.Size = new System.Drawing.Size(160, 50);
            this.btCalibrate.TabIndex = 0;
            this.btCalibrate.Text = "Calibrate";
            this.btCalibrate.Click += new System.EventHandler(this.btPresCalibrate_Click);
            // 
            // btTargConc
            // 
            this.btTargConc.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btTargConc.DisabledBackColor = System.Drawing.Color.Empty;
            this.btTargConc.DisabledColor = System.Drawing.Color.Empty;
            this.btTargConc.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btTargConc.ForeColor = System.Drawing.Color.White;
            this.btTargConc.Location = new System.Drawing.Point(236, 66);
            this.btTargConc.Name = "btTargConc";
            this.btTargConc.Size = new System.Drawing.Size(237, 50);
            this.btTargConc.TabIndex = 3;
            this.btTargConc.Text = "Units";
            this.btTargConc.Click += new System.EventHandler(this.btTargConc_Click);
            // 
            // panelPres
            // 
            this.panelPres.BorderColor = System.Drawing.Color.Black;
            this.panelPres.Controls.Add(this.lbCOConcVal);
            this.panelPres.Controls.Add(this.btTargConc);
            this.panelPres.Controls.Add(this.lbActualConc);
            this.panelPres.Controls.Add(this.lbMeasConc);
            this.panelPres.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panelPres.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelPres.Location = new System.Drawing.Point(43, 79);
            this.panelPres.Name = "panelPres";
            this.panelPres.Radius = 24;
            this.panelPres.Size = new System.Drawing.Size(510, 126);
            // 
            // lbActualConc
            // 
            this.lbActualConc.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbActualConc.BackColor = System.Drawing.Color.Transparent;
            this.lbActualConc.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbActualConc.Location = new System.Drawing.Point(3, 69);
            this.lbActualConc.Name = "lbActualConc";
            this.lbActualConc.Size = new System.Drawing.Size(226, 44);
            this.lbActualConc.Text = "Target Conc:";
            this.lbActualConc.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbActualConc.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMeasConc
            // 
            this.lbMeasConc.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMeasConc.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasConc.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasConc.Location = new System.Drawing.Point(3, 13);
            this.lbMeasConc.Name = "lbMeasConc";
            this.lbMeasConc.Size = new System.Drawing.Size(226, 44);
            this.lbMeasConc.Text = "Measured Conc:";
            this.lbMeasConc.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMeasConc.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // LinearityAdjustScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelCalibrate);
            this.Controls.Add(this.panelPres);
            this.Name = "LinearityAdjustScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelCalibrate.ResumeLayout(false);
            this.panelPres.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
