namespace Cylavel.HMI.Controls.Widgets
{
    partial class GasDisplayWidget2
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
            this.labelConcentration = new HmiLabel();
            this.buttonGas = new HmiButton();
            this.labelUnit = new HmiLabel();
            this.labelRange = new HmiLabel();
            this.SuspendLayout();
            // 
            // labelConcentration
            // 
            this.labelConcentration.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.labelConcentration.BackColor = System.Drawing.Color.Transparent;
            this.labelConcentration.Font = new System.Drawing.Font("Arial", 26F, System.Drawing.FontStyle.Regular);
            this.labelConcentration.ForeColor = System.Drawing.Color.Lime;
            this.labelConcentration.Location = new System.Drawing.Point(104, 5);
            this.labelConcentration.MarginLeftRight = 0;
            this.labelConcentration.Name = "labelConcentration";
            this.labelConcentration.Size = new System.Drawing.Size(125, 43);
            this.labelConcentration.Text = "8888.8";
            this.labelConcentration.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.labelConcentration.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.labelConcentration.Visible = false;
            // 
            // buttonGas
            // 
            this.buttonGas.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonGas.DisabledBackColor = System.Drawing.Color.Empty;
            this.buttonGas.DisabledColor = System.Drawing.Color.Empty;
            this.buttonGas.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.buttonGas.ForeColor = System.Drawing.Color.Black;
            this.buttonGas.GradientBackground.Color1 = System.Drawing.Color.Lime;
            this.buttonGas.GradientBackground.Color2 = System.Drawing.Color.Empty;
            this.buttonGas.GradientBackground.Color3 = System.Drawing.Color.Empty;
            this.buttonGas.GradientBackground.Color4 = System.Drawing.Color.Lime;
            this.buttonGas.GradientBackgroundDisabled.Color1 = System.Drawing.Color.Lime;
            this.buttonGas.GradientBackgroundDisabled.Color2 = System.Drawing.Color.Empty;
            this.buttonGas.GradientBackgroundDisabled.Color3 = System.Drawing.Color.Empty;
            this.buttonGas.GradientBackgroundDisabled.Color4 = System.Drawing.Color.Lime;
            this.buttonGas.GradientBackgroundFocused.Color1 = System.Drawing.Color.Lime;
            this.buttonGas.GradientBackgroundFocused.Color2 = System.Drawing.Color.Empty;
            this.buttonGas.GradientBackgroundFocused.Color3 = System.Drawing.Color.Empty;
            this.buttonGas.GradientBackgroundFocused.Color4 = System.Drawing.Color.Lime;
            this.buttonGas.GradientBackgroundPressed.Color1 = System.Drawing.Color.Green;
            this.buttonGas.GradientBackgroundPressed.Color2 = System.Drawing.Color.Empty;
            this.buttonGas.GradientBackgroundPressed.Color3 = System.Drawing.Color.Empty;
            this.buttonGas.GradientBackgroundPressed.Color4 = System.Drawing.Color.Green;
            this.buttonGas.Location = new System.Drawing.Point(1, 5);
            this.buttonGas.Name = "buttonGas";
            this.buttonGas.Opacity = ((byte)(225));
            this.buttonGas.Size = new System.Drawing.Size(102, 43);
            this.buttonGas.TabIndex = 19;
            this.buttonGas.Text = "NOX";
            this.buttonGas.TextMarginLeft = 0;
            this.buttonGas.TextMarginRight = 14;
            this.buttonGas.Visible = false;
            // 
            // labelUnit
            // 
            this.labelUnit.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.labelUnit.BackColor = System.Drawing.Color.Transparent;
            this.labelUnit.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.labelUnit.ForeColor = System.Drawing.Color.Lime;
            this.labelUnit.Location = new System.Drawing.Point(229, 12);
            this.labelUnit.MarginLeftRight = 0;
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(60, 36);
            this.labelUnit.Text = "UGM";
            this.labelUnit.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.labelUnit.Visible = false;
            // 
            // labelRange
            // 
            this.labelRange.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.labelRange.BackColor = System.Drawing.Color.Red;
            this.labelRange.BackColorOpacity = ((byte)(225));
            this.labelRange.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelRange.ForeColor = System.Drawing.Color.White;
            this.labelRange.Location = new System.Drawing.Point(81, 7);
            this.labelRange.MarginLeftRight = 0;
            this.labelRange.MarginTopBottom = 0;
            this.labelRange.Name = "labelRange";
            this.labelRange.Size = new System.Drawing.Size(15, 15);
            this.labelRange.Text = "1";
            this.labelRange.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.labelRange.Visible = false;
            // 
            // GasDisplayWidget2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.labelRange);
            this.Controls.Add(this.labelUnit);
            this.Controls.Add(this.labelConcentration);
            this.Controls.Add(this.buttonGas);
            this.Name = "GasDisplayWidget2";
            this.Size = new System.Drawing.Size(292, 53);
            this.ResumeLayout(false);
        }

        #endregion

        private HmiLabel labelConcentration;
        private HmiButton buttonGas;
        private HmiLabel labelUnit;
        private HmiLabel labelRange;
    }
}
