namespace Cylavel.HMI.Controls.Screens
{
    partial class DarkCalibrationScreen
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panelOffset = new HmiRoundPanel();
            this.lbMeasDarkVal = new HmiLabel();
            this.lbMeasuredOffset = new HmiLabel();
            this.panelCalibrate = new HmiRoundPanel();
            this.btCalibrate = new HmiButton();
            this.boxInfo = new HmiLabel();
            this.lbStatusVal = new HmiLabel();
            this.lbStatus = new HmiLabel();
            this.panelOffset.SuspendLayout();
            this.panelCalibrate.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOffset
            // 
            this.panelOffset.BorderColor = System.Drawing.Color.Black;
            this.panelOffset.Controls.Add(this.lbMeasDarkVal);
            this.panelOffset.Controls.Add(this.lbMeasuredOffset);
            this.panelOffset.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panelOffset.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelOffset.Location = new System.Drawing.Point(43, 96);
            this.panelOffset.Name = "panelOffset";
            this.panelOffset.Radius = 24;
            this.panelOffset.Size = new System.Drawing.Size(510, 70);
            // 
            // lbMeasDarkVal
            // 
            this.lbMeasDarkVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMeasDarkVal.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasDarkVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasDarkVal.Location = new System.Drawing.Point(246, 13);
            this.lbMeasDarkVal.Name = "lbMeasDarkVal";
            this.lbMeasDarkVal.Size = new System.Drawing.Size(217, 44);
            this.lbMeasDarkVal.Text = "Units";
            this.lbMeasDarkVal.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbMeasDarkVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMeasuredOffset
            // 
            this.lbMeasuredOffset.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMeasuredOffset.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasuredOffset.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasuredOffset.Location = new System.Drawing.Point(3, 13);
            this.lbMeasuredOffset.Name = "lbMeasuredOffset";
            this.lbMeasuredOffset.Size = new System.Drawing.Size(226, 44);
            this.lbMeasuredOffset.Text = "Measured Offset:";
            this.lbMeasuredOffset.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMeasuredOffset.TextAlignVertical = System.Drawing.StringAlignment.Center;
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
            this.btCalibrate.Click += new System.EventHandler(this.btDarkCalibrate_Click);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(63, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(470, 79);
            this.boxInfo.Text = "Press the Calibrate button to proceed.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.WordWrap;
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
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
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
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
            // DarkCalibrationScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelCalibrate);
            this.Controls.Add(this.panelOffset);
            this.Name = "DarkCalibrationScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelOffset.ResumeLayout(false);
            this.panelCalibrate.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private HmiRoundPanel panelOffset;
        private HmiLabel lbMeasuredOffset;
        private HmiRoundPanel panelCalibrate;
        private HmiButton btCalibrate;
        private HmiLabel boxInfo;
        private HmiLabel lbMeasDarkVal;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatus;
    }
}
