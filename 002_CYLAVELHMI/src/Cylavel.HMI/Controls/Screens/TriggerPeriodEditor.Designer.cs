namespace Cylavel.HMI.Controls.Screens
{
    partial class TriggerPeriodEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerPeriodEditor));
            this.txtUseAverage = new HmiLabel();
            this.cbAverage = new HmiCheckbox();
            this.lbStart = new HmiLabel();
            this.txtInterval = new HmiRoundTextBox();
            this.txtStart = new HmiRoundTextBox();
            this.lbIntervalUnits = new HmiLabel();
            this.lbInterval = new HmiLabel();
            this.SuspendLayout();
            // 
            // txtUseAverage
            // 
            this.txtUseAverage.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.txtUseAverage.BackColor = System.Drawing.Color.Transparent;
            this.txtUseAverage.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtUseAverage.Location = new System.Drawing.Point(351, 14);
            this.txtUseAverage.Name = "txtUseAverage";
            this.txtUseAverage.Size = new System.Drawing.Size(121, 30);
            this.txtUseAverage.Text = "Use Average";
            this.txtUseAverage.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.txtUseAverage.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // cbAverage
            // 
            this.cbAverage.DisabledBackColor = System.Drawing.Color.Empty;
            this.cbAverage.DisabledColor = System.Drawing.Color.Empty;
            this.cbAverage.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.cbAverage.ForeColor = System.Drawing.Color.White;
            this.cbAverage.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("cbAverage.ImageCheckedDesignerOnly")));
            this.cbAverage.ImageFileChecked = "Icons\\checked.png";
            this.cbAverage.ImageFileUnchecked = "Icons\\unchecked.png";
            this.cbAverage.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("cbAverage.ImageUncheckedDesignerOnly")));
            this.cbAverage.Location = new System.Drawing.Point(475, 10);
            this.cbAverage.Name = "cbAverage";
            this.cbAverage.Size = new System.Drawing.Size(39, 35);
            this.cbAverage.TabIndex = 107;
            this.cbAverage.Text = "";
            // 
            // lbStart
            // 
            this.lbStart.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStart.BackColor = System.Drawing.Color.Transparent;
            this.lbStart.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbStart.Location = new System.Drawing.Point(3, 50);
            this.lbStart.Name = "lbStart";
            this.lbStart.Size = new System.Drawing.Size(104, 43);
            this.lbStart.Text = "Start Time";
            this.lbStart.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStart.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // txtInterval
            // 
            this.txtInterval.BackColor = System.Drawing.Color.White;
            this.txtInterval.DisabledBackColor = System.Drawing.Color.Empty;
            this.txtInterval.DisabledColor = System.Drawing.Color.Empty;
            this.txtInterval.Enabled = true;
            this.txtInterval.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtInterval.Location = new System.Drawing.Point(120, 3);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.ShadowText = "Enter interval...";
            this.txtInterval.Size = new System.Drawing.Size(120, 40);
            this.txtInterval.TabIndex = 79;
            this.txtInterval.Click += new System.EventHandler(this.txtInterval_OnTouch);
            // 
            // txtStart
            // 
            this.txtStart.BackColor = System.Drawing.Color.White;
            this.txtStart.DisabledBackColor = System.Drawing.Color.Empty;
            this.txtStart.DisabledColor = System.Drawing.Color.Empty;
            this.txtStart.Enabled = true;
            this.txtStart.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtStart.Location = new System.Drawing.Point(120, 50);
            this.txtStart.Name = "txtStart";
            this.txtStart.ShadowText = "Enter start time...";
            this.txtStart.Size = new System.Drawing.Size(250, 40);
            this.txtStart.TabIndex = 80;
            this.txtStart.Click += new System.EventHandler(this.txtStart_OnTouch);
            // 
            // lbIntervalUnits
            // 
            this.lbIntervalUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbIntervalUnits.BackColor = System.Drawing.Color.Transparent;
            this.lbIntervalUnits.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbIntervalUnits.Location = new System.Drawing.Point(248, 14);
            this.lbIntervalUnits.Name = "lbIntervalUnits";
            this.lbIntervalUnits.Size = new System.Drawing.Size(100, 30);
            this.lbIntervalUnits.Text = "minutes";
            // 
            // lbInterval
            // 
            this.lbInterval.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbInterval.BackColor = System.Drawing.Color.Transparent;
            this.lbInterval.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbInterval.Location = new System.Drawing.Point(16, 14);
            this.lbInterval.Name = "lbInterval";
            this.lbInterval.Size = new System.Drawing.Size(91, 30);
            this.lbInterval.Text = "Interval";
            this.lbInterval.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbInterval.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // TriggerPeriodEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.txtUseAverage);
            this.Controls.Add(this.cbAverage);
            this.Controls.Add(this.lbStart);
            this.Controls.Add(this.txtInterval);
            this.Controls.Add(this.txtStart);
            this.Controls.Add(this.lbIntervalUnits);
            this.Controls.Add(this.lbInterval);
            this.Name = "TriggerPeriodEditor";
            this.Size = new System.Drawing.Size(520, 100);
            this.ResumeLayout(false);

        }

        #endregion

        private HmiRoundTextBox txtInterval;
        private HmiRoundTextBox txtStart;
        private HmiLabel lbInterval;
        private HmiLabel lbIntervalUnits;
        private HmiLabel lbStart;
        private HmiCheckbox cbAverage;
        private HmiLabel txtUseAverage;
    }
}
