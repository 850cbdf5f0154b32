/*
 * Lets an operator start a lamp calibration and watch its progress: a button writes a command tag,
 * and the screen shows the calibration state and measured value that it reads from two other tags.
 * The tags are looked up by name in OnInitialize. OnGotFocus subscribes to changes on the state
 * and value tags and refreshes both labels at once. OnLostFocus removes those subscriptions. Each
 * method that touches controls re-invokes itself on the UI thread when called from another thread.
 * The notifyResult flag decides whether a failure pops up a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.Tags;

using MethodInvoker = Cylavel.Common.MethodInvoker;


namespace Cylavel.HMI.Controls.Screens
{
    public class LampCalibrationScreen : HmiScreen
    {
        /// <summary>
        /// These tag fields stay null until OnInitialize runs; the focus handlers use them without
        /// a null check, so a resulting exception there is only logged.
        /// </summary>
        private TagEnum calCmd = null;
        private TagEnum calState = null;
        private TagDouble measuredValue = null;

		/// <summary>
		/// Set only when the operator confirms a calibration, and cleared on focus gain, on a
		/// cancel it issued, on success, and after the failure message is shown.
		/// </summary>
		private bool notifyResult = false;

		#region Control User Code
        
        public LampCalibrationScreen(string title)
            : base(title)
        {
            InitializeComponent();
            applySkin();

            HelpTitle = Localizer.GetRequiredString("LampCalibrationHelpTitle");
            HelpText = Localizer.GetRequiredString("LampCalibrationHelp");
        }

        public override void OnInitialize ()
		{
			Control c = this;
			// Re-invoking on the UI thread and returning makes the body run once, on that thread.
			if(c.InvokeRequired) { ((HmiScreen)c).Invoke(new MethodInvoker(this.OnInitialize)); return; }
			try
			{
                lbMeasuredValue.Text = Localizer.GetRequiredString("LampCalVal") + ":";
                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                boxInfo.Text = Localizer.GetRequiredString("LampCalInfo");
                btCalibrate.Text = Localizer.GetRequiredString("Calibrate");

                calCmd = Shell.TagsManager.FindByName<TagEnum>("LAMP_CAL_CONTROL");
                calState = Shell.TagsManager.FindByName<TagEnum>("LAMP_CAL_STATE");
                measuredValue = Shell.TagsManager.FindByName<TagDouble>("SV_LAMP_CAL");

                this.Invalidate();
            }
            catch (System.Exception ex)
            {
                Shell.Log.Error("Failed to initialize Lamp Calibration screen [" + Title + "]: " + ex.Message);
            }
            finally
            {
                // Runs from finally so the base initialization still happens when a localized
                // string or tag lookup throws.
                base.OnInitialize();
            }
        }

        public override void OnCloseScreen()
        {
            Control c = this;
            if (c.InvokeRequired) { ((HmiScreen)c).Invoke(new MethodInvoker(this.OnCloseScreen)); return; }

            base.OnCloseScreen();
        }

        public override void OnGotFocus()
        {
            if (this.InvokeRequired) { this.Invoke(new MethodInvoker(this.OnGotFocus)); return; }
            try
            {
                // Paired with the removal in OnLostFocus, so tag updates reach the screen only
                // while it has focus; two focus gains without a loss in between would add each
                // handler twice.
                calState.OnTagValueChange += new EventHandler<TagEventArgs>(OnLampCalStateChange);
                measuredValue.OnTagValueChange += new EventHandler<TagEventArgs>(OnMeasuredOffsetChange);

                // A failure reported now is not announced unless the operator confirms a new run
                // after this point.
                notifyResult = false;
                // The subscriptions only report later changes, so the current values are shown
                // right away.
                updateLampCalStatus();
                updateMeasuredValue();

            }
            catch (Exception ex)
            {
                Shell.Log.Error(Title + " OnGotFocus error: " + ex.Message);
            }
            finally
            {
                base.OnGotFocus();
            }
        }

		//
		// When screen goes out of focus we need to stop listening to
		// tag changes
		//
		public override void OnLostFocus()
		{
			Control c = this;
			if(c.InvokeRequired) { ((HmiScreen)c).Invoke(new MethodInvoker(this.OnLostFocus)); return; }
            try
            {
                // A fresh delegate removes the earlier one because delegate equality compares
                // target and method.
                calState.OnTagValueChange -= new EventHandler<TagEventArgs>(OnLampCalStateChange);
                measuredValue.OnTagValueChange -= new EventHandler<TagEventArgs>(OnMeasuredOffsetChange);
            }
            catch (Exception ex)
            {
                Shell.Log.Error(Title + " OnLostFocus error: " + ex.Message);
            }
            finally
            {
                base.OnLostFocus();
            }
        }
		
        #region Methods

        private void applySkin()
        {
            // The constructor calls this, and skinning is skipped while Shell is not yet
            // available.
            if (Shell == null)
            {
                return;
            }

            Control c = this;
            if (c.InvokeRequired) { ((HmiScreen)c).Invoke(new MethodInvoker(this.applySkin)); return; }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(boxInfo, SkinType.Regular);

            HmiSkinner.Apply(panelValue, SkinType.Regular);
            HmiSkinner.Apply(lbMeasuredValue, SkinType.Regular);
            HmiSkinner.Apply(lbMeasLampVal, SkinType.Highlight);

            HmiSkinner.Apply(panelCalibrate, SkinType.Regular);
            HmiSkinner.Apply(lbStatus, SkinType.Highlight);
            HmiSkinner.Apply(lbStatusVal, SkinType.Highlight);
            
            HmiSkinner.Apply(btCalibrate, SkinType.Regular);
        }

        private void updateMeasuredValue()
        {
            Control c = this;
            if (c.InvokeRequired) { ((HmiScreen)c).Invoke(new MethodInvoker(this.updateMeasuredValue)); return; }

            if (measuredValue == null)
            {
                return;
            }

            // For example HmiValueStr "0.82" and Units "V" give "0.82 V".
            lbMeasLampVal.Text = String.Format("{0} {1}", measuredValue.HmiValueStr, measuredValue.Units);
        }


        /// <summary>
        /// Compares the exact state string, so a null or differently cased value counts as not
        /// active.
        /// </summary>
        private bool isActive()
        {
            string state = calState.ValueStr;
            return state != null && state.Equals("CALIBRATING");
        }

        private void updateLampCalStatus()
        {
            Control c = this;
            if (c.InvokeRequired) { ((HmiScreen)c).Invoke(new MethodInvoker(this.updateLampCalStatus)); return; }

            // States not listed here, or a null value, match no case and leave the button and
            // label as they were.
            switch (calState.ValueStr)
            {
                case "NEVER_RUN":
                    btCalibrate.Enabled = true;
					lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                    break;

                case "CALIBRATING":
                    btCalibrate.Enabled = false;
                    lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                    // The command is reset only while it still reads CALIBRATE, so any other
                    // command value is left alone.
                    if (calCmd.ValueStr.Equals("CALIBRATE"))
                    {                        
                        calCmd.ValueStr = "NONE";
                    }
                    break;

                case "CANCELED":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Canceled");
                    // Only a cancel that came through the command tag clears notifyResult and
                    // resets the command.
                    if (calCmd.ValueStr.Equals("CANCEL"))
                    {
                        notifyResult = false;
                        calCmd.ValueStr = "NONE";
                    }
                    break;

                case "FAILED":
                    // On failure the command is reset whatever its current value is.
                    calCmd.ValueStr = "NONE";
                    lbStatusVal.Text = Localizer.GetRequiredString("Failed");

					// The flag is cleared after the message, so repeated FAILED updates show it
					// only once.
					if (notifyResult) {
						Shell.ShowMessageBox(Localizer.GetRequiredString("LampCalResult"),
							                 Localizer.GetRequiredString("Failed"),
							                 MessageBoxButtons.OK );
						notifyResult = false;
					}

                    btCalibrate.Enabled = true;
                    break;

                // Success is shown only in the label; clearing notifyResult keeps a later failure
                // from raising a message for this run.
                case "SUCCESS":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Success");
                    notifyResult = false;
                    calCmd.ValueStr = "NONE";
                    break;
            }
        }

        private void btLampCalibrate_Click(Object sender, EventArgs e)
        {
            Control c = this;
            // Marshals the click to the UI thread with the original sender and event arguments.
            if (c.InvokeRequired) { ((HmiScreen)c).Invoke(new Cylavel.Common.MethodInvoker<object, TagEventArgs>(this.btLampCalibrate_Click), new object[] { sender, e }); return; }
            
			DialogResult result = Shell.ShowMessageBox( 
				Localizer.GetRequiredString("ConfirmCalibration"), 
				Localizer.GetRequiredString("PerformLampCal"),
				MessageBoxButtons.YesNo);
			
			// Only Yes writes the command; No leaves both the command tag and notifyResult
			// unchanged. The flag is set before the command is written.
			if (result == DialogResult.Yes)
			{
				notifyResult = true;
	            calCmd.ValueStr = "CALIBRATE";
			}
		}
        
        #endregion Methods

        #region Event Handlers

        /// <summary>
        /// Tag events may arrive on any thread; the update method marshals itself to the UI thread.
        /// </summary>
        private void OnLampCalStateChange(object sender, TagEventArgs e)
        {
            updateLampCalStatus();
        }

        private void OnMeasuredOffsetChange(object sender, TagEventArgs e)
        {
            updateMeasuredValue();
        }

        #endregion Event Handlers

		#endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the components container only on explicit disposal, then lets the base
            // class release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Generated Controls
        /// <summary>
        /// Builds the layout; the placeholder texts set here are replaced by localized strings in
        /// OnInitialize.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbMeasLampVal = new Cylavel.HMI.Controls.HmiLabel();
            this.panelValue = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbMeasuredValue = new Cylavel.HMI.Controls.HmiLabel();
            this.panelCalibrate = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbStatusVal = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStatus = new Cylavel.HMI.Controls.HmiLabel();
            this.btCalibrate = new Cylavel.HMI.Controls.HmiButton();
            this.boxInfo = new Cylavel.HMI.Controls.HmiLabel();
            this.panelValue.SuspendLayout();
            this.panelCalibrate.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbMeasLampVal
            // 
            this.lbMeasLampVal.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbMeasLampVal.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasLampVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasLampVal.Location = new System.Drawing.Point(246, 13);
            this.lbMeasLampVal.Name = "lbMeasLampVal";
            this.lbMeasLampVal.Size = new System.Drawing.Size(217, 44);
            this.lbMeasLampVal.Text = "Units";
            this.lbMeasLampVal.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbMeasLampVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelValue
            // 
            this.panelValue.BorderColor = System.Drawing.Color.Black;
            this.panelValue.Controls.Add(this.lbMeasLampVal);
            this.panelValue.Controls.Add(this.lbMeasuredValue);
            this.panelValue.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelValue.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelValue.Location = new System.Drawing.Point(43, 96);
            this.panelValue.Name = "panelValue";
            this.panelValue.Radius = 24;
            this.panelValue.Size = new System.Drawing.Size(510, 70);
            // 
            // lbMeasuredValue
            // 
            this.lbMeasuredValue.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbMeasuredValue.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasuredValue.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasuredValue.Location = new System.Drawing.Point(3, 13);
            this.lbMeasuredValue.Name = "lbMeasuredValue";
            this.lbMeasuredValue.Size = new System.Drawing.Size(226, 44);
            this.lbMeasuredValue.Text = "Lamp Cal Value:";
            this.lbMeasuredValue.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMeasuredValue.TextAlignVertical = System.Drawing.StringAlignment.Center;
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
            this.btCalibrate.Location = new System.Drawing.Point(135, 72);
            this.btCalibrate.Name = "btCalibrate";
            this.btCalibrate.Size = new System.Drawing.Size(160, 50);
            this.btCalibrate.TabIndex = 0;
            this.btCalibrate.Text = "Calibrate";
            this.btCalibrate.Click += new System.EventHandler(this.btLampCalibrate_Click);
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
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.LabelImageButton;
            // 
            // LampCalibrationScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelCalibrate);
            this.Controls.Add(this.panelValue);
            this.Name = "LampCalibrationScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelValue.ResumeLayout(false);
            this.panelCalibrate.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Created in InitializeComponent and skinned in applySkin.
        /// </summary>
        private Cylavel.HMI.Controls.HmiRoundPanel panelValue;
        private Cylavel.HMI.Controls.HmiLabel lbMeasuredValue;
        private Cylavel.HMI.Controls.HmiRoundPanel panelCalibrate;
        private Cylavel.HMI.Controls.HmiButton btCalibrate;
        private Cylavel.HMI.Controls.HmiLabel boxInfo;
        private Cylavel.HMI.Controls.HmiLabel lbMeasLampVal;
        private Cylavel.HMI.Controls.HmiLabel lbStatusVal;
        private Cylavel.HMI.Controls.HmiLabel lbStatus;

        #endregion
    }
}
