namespace Cylavel.HMI.Controls.Screens
{
    partial class PMTCalScreen
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PMTCalScreen));
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.panelPMT = new HmiRoundPanel();
            this.checkRangeSelection = new HmiCheckbox();
            this.lbRangeTitle = new HmiLabel();
            this.lbMeasuredValueVal = new HmiLabel();
            this.btTargetValue = new HmiButton();
            this.lbTargetValueTitle = new HmiLabel();
            this.lbMeasuredValueTitle = new HmiLabel();
            this.panelCalibrate = new HmiRoundPanel();
            this.lbStatusVal = new HmiLabel();
            this.lbStatus = new HmiLabel();
            this.btCalibrate = new HmiButton();
            this.boxInfo = new HmiLabel();
            this.panelPMT.SuspendLayout();
            this.panelCalibrate.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // panelPMT
            // 
            this.panelPMT.BorderColor = System.Drawing.Color.Black;
            this.panelPMT.Controls.Add(this.checkRangeSelection);
            this.panelPMT.Controls.Add(this.lbRangeTitle);
            this.panelPMT.Controls.Add(this.lbMeasuredValueVal);
            this.panelPMT.Controls.Add(this.btTargetValue);
            this.panelPMT.Controls.Add(this.lbTargetValueTitle);
            this.panelPMT.Controls.Add(this.lbMeasuredValueTitle);
            this.panelPMT.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelPMT.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelPMT.Location = new System.Drawing.Point(43, 70);
            this.panelPMT.Name = "panelPMT";
            this.panelPMT.Radius = 24;
            this.panelPMT.Size = new System.Drawing.Size(510, 167);
            // 
            // checkRangeSelection
            // 
            this.checkRangeSelection.DisabledBackColor = System.Drawing.Color.Empty;
            this.checkRangeSelection.DisabledColor = System.Drawing.Color.Empty;
            this.checkRangeSelection.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("checkRangeSelection.ImageCheckedDesignerOnly")));
            this.checkRangeSelection.ImageFileChecked = "Icons\\RNG2_slider.png";
            this.checkRangeSelection.ImageFileCheckedDisabled = "Icons\\RNG2_slider.png";
            this.checkRangeSelection.ImageFileCheckedFocused = "Icons\\RNG2_slider.png";
            this.checkRangeSelection.ImageFileUnchecked = "Icons\\RNG1_slider.png";
            this.checkRangeSelection.ImageFileUncheckedDisabled = "Icons\\RNG1_slider.png";
            this.checkRangeSelection.ImageFileUncheckedFocused = "Icons\\RNG1_slider.png";
            this.checkRangeSelection.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("checkRangeSelection.ImageUncheckedDesignerOnly")));
            this.checkRangeSelection.Location = new System.Drawing.Point(236, 56);
            this.checkRangeSelection.Name = "checkRangeSelection";
            this.checkRangeSelection.Size = new System.Drawing.Size(213, 38);
            this.checkRangeSelection.StretchImage = true;
            this.checkRangeSelection.TabIndex = 11;
            this.checkRangeSelection.Text = "";
            this.checkRangeSelection.CheckStateChanged += new System.EventHandler(this.checkRangeSelection_CheckStateChanged);
            // 
            // lbRangeTitle
            // 
            this.lbRangeTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbRangeTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbRangeTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbRangeTitle.Location = new System.Drawing.Point(3, 56);
            this.lbRangeTitle.Name = "lbRangeTitle";
            this.lbRangeTitle.Size = new System.Drawing.Size(226, 44);
            this.lbRangeTitle.Text = "Range:";
            this.lbRangeTitle.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbRangeTitle.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMeasuredValueVal
            // 
            this.lbMeasuredValueVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMeasuredValueVal.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasuredValueVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasuredValueVal.Location = new System.Drawing.Point(236, 8);
            this.lbMeasuredValueVal.Name = "lbMeasuredValueVal";
            this.lbMeasuredValueVal.Size = new System.Drawing.Size(237, 44);
            this.lbMeasuredValueVal.Text = "Units";
            this.lbMeasuredValueVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btTargetValue
            // 
            this.btTargetValue.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btTargetValue.DisabledBackColor = System.Drawing.Color.Empty;
            this.btTargetValue.DisabledColor = System.Drawing.Color.Empty;
            this.btTargetValue.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btTargetValue.ForeColor = System.Drawing.Color.White;
            this.btTargetValue.Location = new System.Drawing.Point(236, 106);
            this.btTargetValue.Name = "btTargetValue";
            this.btTargetValue.Size = new System.Drawing.Size(237, 50);
            this.btTargetValue.TabIndex = 3;
            this.btTargetValue.Text = "Units";
            this.btTargetValue.Click += new System.EventHandler(this.btTargetValue_Click);
            // 
            // lbTargetValueTitle
            // 
            this.lbTargetValueTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTargetValueTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTargetValueTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbTargetValueTitle.Location = new System.Drawing.Point(3, 109);
            this.lbTargetValueTitle.Name = "lbTargetValueTitle";
            this.lbTargetValueTitle.Size = new System.Drawing.Size(226, 44);
            this.lbTargetValueTitle.Text = "Target PMT:";
            this.lbTargetValueTitle.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbTargetValueTitle.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMeasuredValueTitle
            // 
            this.lbMeasuredValueTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMeasuredValueTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasuredValueTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasuredValueTitle.Location = new System.Drawing.Point(3, 8);
            this.lbMeasuredValueTitle.Name = "lbMeasuredValueTitle";
            this.lbMeasuredValueTitle.Size = new System.Drawing.Size(226, 44);
            this.lbMeasuredValueTitle.Text = "Measured PMT:";
            this.lbMeasuredValueTitle.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMeasuredValueTitle.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelCalibrate
            // 
            this.panelCalibrate.Controls.Add(this.lbStatusVal);
            this.panelCalibrate.Controls.Add(this.lbStatus);
            this.panelCalibrate.Controls.Add(this.btCalibrate);
            this.panelCalibrate.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelCalibrate.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelCalibrate.Location = new System.Drawing.Point(82, 250);
            this.panelCalibrate.Name = "panelCalibrate";
            this.panelCalibrate.Radius = 24;
            this.panelCalibrate.Size = new System.Drawing.Size(430, 132);
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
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
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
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
            this.btCalibrate.Click += new System.EventHandler(this.btCalibrate_Click);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(63, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(470, 58);
            this.boxInfo.Text = "To adjust the Actual PMT setting, click the value.  Press the Calibrate button to" +
                " proceed.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.FadeOut;
            // 
            // PMTCalScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelPMT);
            this.Controls.Add(this.panelCalibrate);
            this.Name = "PMTCalScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelPMT.ResumeLayout(false);
            this.panelCalibrate.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelCanvas;
        private HmiRoundPanel panelPMT;
        private HmiLabel lbMeasuredValueTitle;
        private HmiRoundPanel panelCalibrate;
        private HmiButton btCalibrate;
        private HmiLabel lbTargetValueTitle;
        private HmiButton btTargetValue;
        private HmiLabel lbMeasuredValueVal;
        private HmiLabel boxInfo;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatus;
        private HmiLabel lbRangeTitle;
        private HmiCheckbox checkRangeSelection;
    }
}
