/*
 * Drives a manual calibration run through tags and shows its progress. After a Yes in a
 * confirmation box, a click on Calibrate writes CALIBRATE to a command tag. Changes to a state tag
 * then drive the status label, whether the button is enabled, and a one-time result message box.
 * OnInitialize looks up the tags, OnGotFocus attaches the change handlers and OnLostFocus detaches
 * them, so initialization has to come before focus handling. Each method that touches the UI
 * re-invokes itself on the UI thread when it is called from another thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using System.Messaging;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class ManualARefScreen : HmiScreen
    {
        /// <summary>
        /// Command tag; it holds CALIBRATE, CANCEL or NONE, and stays null until OnInitialize finds
        /// it.
        /// </summary>
        private TagEnum calCmd        = null;
        /// <summary>
        /// Run state tag, compared by its string value; while the screen has focus, each change
        /// calls updateCalStatus.
        /// </summary>
        private TagEnum calState      = null;
        /// <summary>
        /// Set by a confirmed Calibrate click and cleared once a SUCCESS or FAILED box is shown, so
        /// the result box appears only for a run started here.
        /// </summary>
        private bool    notifyResult  = false;
        /// <summary>
        /// Shared cancel request flag; when it turns true during calibration it triggers CANCEL,
        /// and it is reset to false once handled.
        /// </summary>
        private TagBool progCancel    = null;

        private System.ComponentModel.IContainer components = null;

        private HmiRoundPanel panelCalibrate;
        private HmiButton btCalibrate;
        private HmiLabel boxInfo;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatus;
        
        public ManualARefScreen(string title): base(title)
        {
            InitializeComponent();
            applySkin();
            HelpTitle = Localizer.GetRequiredString("ManualARefHelpTitle");
            HelpText = Localizer.GetRequiredString("ManualARefHelp");        
        }

        public override void OnInitialize()
        {
            // Tag lookups and label writes must happen on the UI thread, so a call from another
            // thread is marshalled back here.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnInitialize));
            }
            else
            {
                try
                {
                    lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                    boxInfo.Text = Localizer.GetRequiredString("ManualARefInfo");
                    btCalibrate.Text = Localizer.GetRequiredString("Calibrate");
                    // If one lookup throws, the lookups after it are skipped and their fields stay
                    // null; finally still lets the base finish initializing.
                    calCmd        = Shell.TagsManager.FindByName<TagEnum>("MAN_AREF_CONTROL");
                    calState      = Shell.TagsManager.FindByName<TagEnum>("MAN_AREF_STATE");
                    progCancel    = Shell.TagsManager.FindByName<TagBool>("ACTION_PROGRESS_CANCEL");
                }
                catch (Exception e)
                {
                    Shell.Log.Error(String.Format("{0} screen failed to initialize: {1}", Title, e.Message));
                }
                finally
                {
                    base.OnInitialize();
                }
            }
        }

        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnGotFocus));
            }
            else
            {
                try
                {
                    // The flag is cleared before the handler is attached, so a true left over from
                    // earlier cannot send a cancel.
                    progCancel.Value         = false;
                    calState.OnTagValueChange += onCalStateChange;
                    progCancel.OnTagValueChange += OnProgCancelChanged;
                    // Cleared so that a run which finished while the screen was away shows its
                    // state but no message box.
                    notifyResult                = false;
                    // Changes were not tracked while the screen was away, so the display is
                    // rebuilt from the current state.
                    updateCalStatus();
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
        }

        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
            }
            else
            {
               try
                {
                    // Detaching here balances the attach in OnGotFocus; without it, every refocus
                    // would add another handler and each change would be handled several times.
                    calState.OnTagValueChange -= onCalStateChange;
                    progCancel.OnTagValueChange -= OnProgCancelChanged;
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
        }        

        private void applySkin()
        {
            // Without a Shell there is nothing to skin against, so the method leaves the controls
            // as the designer set them.
            if (Shell == null) return;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(applySkin));
            }
            else
            {
                HmiSkinner.Apply(this);
                HmiSkinner.Apply(boxInfo, SkinType.Regular);
                HmiSkinner.Apply(panelCalibrate, SkinType.Light);
                HmiSkinner.Apply(lbStatus, SkinType.Light);
                HmiSkinner.Apply(lbStatusVal, SkinType.Light);
                HmiSkinner.Apply(btCalibrate, SkinType.Light);
            }
        }

        private bool isActive()
        {
            string calState_str = calState.ValueStr; // avoid a race condition
            return calState_str != null && calState_str.Equals("CALIBRATING");
        }

        private void updateCalStatus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(updateCalStatus));
                return;
            }

            // State values not listed below leave the button and the label as they were.
            switch (calState.ValueStr)
            {
                case "NEVER_RUN":
                    {
                        btCalibrate.Enabled = true;
                        lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                        break;
                    }

                case "CALIBRATING":
                    {
                        btCalibrate.Enabled = false;
                        lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                        // The command is reset only while it still says CALIBRATE, so a CANCEL
                        // written in the meantime is not overwritten.
                        if (calCmd.ValueStr.Equals("CALIBRATE"))
                        {
                            calCmd.ValueStr = "NONE";
                        }
                        break;
                    }
                case "CANCELED":
                    {
                        btCalibrate.Enabled = true;
                        lbStatusVal.Text = Localizer.GetRequiredString("Canceled");
                        // Reaching CANCELED after a CANCEL command also drops the pending result
                        // box, because the run ended without a result.
                        if (calCmd.ValueStr.Equals("CANCEL"))
                        {
                            notifyResult = false;
                            calCmd.ValueStr = "NONE";
                        }
                        break;
                    }
                case "SUCCESS":
                    {
                        lbStatusVal.Text = Localizer.GetRequiredString("Success");
                        // For a finished run the command is always reset, whatever it held.
                        calCmd.ValueStr = "NONE";
                        if (notifyResult)
                        {
                            // The button is enabled only after the box has been shown, so a new
                            // run cannot start from this path until then.
                            Shell.ShowMessageBox(Localizer.GetRequiredString("ManualARefResult"), Localizer.GetRequiredString("Success"), MessageBoxButtons.OK);
                            notifyResult = false;
                        }
                        btCalibrate.Enabled = true;
                        break;
                    }

                case "FAILED":
                    {
                        lbStatusVal.Text = Localizer.GetRequiredString("Failed");
                        calCmd.ValueStr = "NONE";
                        if (notifyResult)
                        {
                            Shell.ShowMessageBox(Localizer.GetRequiredString("ManualARefResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                            notifyResult = false;
                        }
                        btCalibrate.Enabled = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Writing NONE first makes the tag change value even when the same command is asked for
        /// twice: with CALIBRATE already set, it goes CALIBRATE, NONE, CALIBRATE.
        /// </summary>
        private void SetCmdWithChange(string cmd)
        {
            if (calCmd.ValueStr == cmd)
                calCmd.ValueStr = "NONE";
            calCmd.ValueStr = cmd;
        }

        private void btCalibrate_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker<object, TagEventArgs>)btCalibrate_Click, sender, e);
            }
            else
            {
                DialogResult choice = Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"),
                                                           Localizer.GetRequiredString("PerformManualARef"),
                                                           MessageBoxButtons.YesNo);
                
                // Only Yes arms the result box and sends the command; No changes nothing.
                if (choice == DialogResult.Yes)
                {
                    notifyResult = true;
                    SetCmdWithChange("CALIBRATE");
                }
            }
        }

        private void onCalStateChange(object sender, TagEventArgs e)
        {
            // updateCalStatus marshals to the UI thread by itself, so tag events from any thread
            // can call it directly.
            updateCalStatus();
        }


        private void OnProgCancelChanged(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker<object, TagEventArgs>)OnProgCancelChanged, sender, e);
                return;
            }

            // Only a true value acts; the false written below raises this handler again, which
            // then does nothing.
            if(progCancel.Value)
            {
                try
                {
                    // A cancel is sent only while a run is in progress, but the flag is reset in
                    // every case.
                    if (calState.ValueStr == "CALIBRATING")
                        SetCmdWithChange("CANCEL");
                    progCancel.Value = false;
                }
                catch { }
            }
        }


        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components only on explicit disposal, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            this.lbStatusVal.Location = new System.Drawing.Point(138, 13);
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(289, 44);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.BackColorOpacity = ((byte)(200));
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(3, 13);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(135, 44);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCalibrate
            // 
            this.btCalibrate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalibrate.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalibrate.DisabledColor = System.Drawing.Color.Empty;
            this.btCalibrate.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCalibrate.Location = new System.Drawing.Point(135, 70);
            this.btCalibrate.Name = "btCalibrate";
            this.btCalibrate.Size = new System.Drawing.Size(160, 50);
            this.btCalibrate.TabIndex = 0;
            this.btCalibrate.Text = "Calibrate";
            this.btCalibrate.Click += new System.EventHandler(this.btCalibrate_Click);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(63, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(470, 79);
            this.boxInfo.Text = "Press the Calibrate button to proceed.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.WordWrap;
            // 
            // ManualARefScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelCalibrate);
            this.Name = "ManualARefScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelCalibrate.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
