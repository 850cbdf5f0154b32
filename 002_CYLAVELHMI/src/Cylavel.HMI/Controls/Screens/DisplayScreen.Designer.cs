using Cylavel.HMI;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class DisplayScreen : HmiScreen
    {
        private System.ComponentModel.IContainer components;
        #region Windows Form Designer generated code
    
        private HmiLabel lbPlatform;
        private HmiRoundPanel pnlContainer;
        private HmiButton btCalibrate;
        private HmiRoundTextBox textLanguage;
        private HmiRoundPanel panelConfig;
        private HmiRoundTextBox textSkin;
        private HmiLabel lblSkin;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lbPlatform = new Cylavel.HMI.Controls.HmiLabel();
            this.pnlContainer = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.panelConfig = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.textSkin = new Cylavel.HMI.Controls.HmiRoundTextBox();
            this.lblSkin = new Cylavel.HMI.Controls.HmiLabel();
            this.textLanguage = new Cylavel.HMI.Controls.HmiRoundTextBox();
            this.btCalibrate = new Cylavel.HMI.Controls.HmiButton();
            this.pnlContainer.SuspendLayout();
            this.panelConfig.SuspendLayout();
            this.SuspendLayout();

            this.lbPlatform.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbPlatform.BackColor = System.Drawing.Color.Transparent;
            this.lbPlatform.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lbPlatform.ForeColor = System.Drawing.Color.White;
            this.lbPlatform.Location = new System.Drawing.Point(15, 15);
            this.lbPlatform.Name = "lbPlatform";
            this.lbPlatform.Size = new System.Drawing.Size(199, 33);
            this.lbPlatform.Text = "Language:";
            this.lbPlatform.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbPlatform.TextAlignVertical = System.Drawing.StringAlignment.Center;

            this.pnlContainer.BorderColor = System.Drawing.Color.Black;
            this.pnlContainer.BorderWidth = 2F;
            this.pnlContainer.Controls.Add(this.btCalibrate);
            this.pnlContainer.Controls.Add(this.panelConfig);
            this.pnlContainer.GradientBackground.Color1 = System.Drawing.Color.LightSteelBlue;
            this.pnlContainer.GradientBackground.Color4 = System.Drawing.Color.RoyalBlue;
            this.pnlContainer.Location = new System.Drawing.Point(29, 20);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Opacity = ((byte)(120));
            this.pnlContainer.Radius = 20;
            this.pnlContainer.Size = new System.Drawing.Size(537, 345);

            this.panelConfig.Controls.Add(this.textSkin);
            this.panelConfig.Controls.Add(this.lblSkin);
            this.panelConfig.Controls.Add(this.textLanguage);
            this.panelConfig.Controls.Add(this.lbPlatform);
            this.panelConfig.Location = new System.Drawing.Point(23, 24);
            this.panelConfig.Name = "panelConfig";
            this.panelConfig.Radius = 15;
            this.panelConfig.Size = new System.Drawing.Size(489, 220);

            this.textSkin.BackColor = System.Drawing.Color.White;
            this.textSkin.DisabledBackColor = System.Drawing.Color.Empty;
            this.textSkin.DisabledColor = System.Drawing.Color.Empty;
            this.textSkin.Enabled = true;
            this.textSkin.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textSkin.Location = new System.Drawing.Point(220, 71);
            this.textSkin.Name = "textSkin";
            this.textSkin.ShadowText = "Dark-Gray";
            this.textSkin.Size = new System.Drawing.Size(242, 40);
            this.textSkin.TabIndex = 33;

            this.lblSkin.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lblSkin.BackColor = System.Drawing.Color.Transparent;
            this.lblSkin.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lblSkin.ForeColor = System.Drawing.Color.White;
            this.lblSkin.Location = new System.Drawing.Point(15, 71);
            this.lblSkin.Name = "lblSkin";
            this.lblSkin.Size = new System.Drawing.Size(199, 33);
            this.lblSkin.Text = "Skin:";
            this.lblSkin.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lblSkin.TextAlignVertical = System.Drawing.StringAlignment.Center;

            this.textLanguage.BackColor = System.Drawing.Color.White;
            this.textLanguage.DisabledBackColor = System.Drawing.Color.Empty;
            this.textLanguage.DisabledColor = System.Drawing.Color.Empty;
            this.textLanguage.Enabled = true;
            this.textLanguage.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textLanguage.Location = new System.Drawing.Point(220, 15);
            this.textLanguage.Name = "textLanguage";
            this.textLanguage.ShadowText = "US-English";
            this.textLanguage.Size = new System.Drawing.Size(242, 40);
            this.textLanguage.TabIndex = 30;
          
            this.btCalibrate.AutoScale = false;
            this.btCalibrate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalibrate.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalibrate.DisabledColor = System.Drawing.Color.Empty;
            this.btCalibrate.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.btCalibrate.ForeColor = System.Drawing.Color.White;
            this.btCalibrate.Location = new System.Drawing.Point(149, 267);
            this.btCalibrate.Name = "btCalibrate";
            this.btCalibrate.Opacity = ((byte)(255));
            this.btCalibrate.Size = new System.Drawing.Size(239, 54);
            this.btCalibrate.TabIndex = 9;
            this.btCalibrate.Text = "Calibrate Touch";
            this.btCalibrate.Click += new System.EventHandler(this.btCalibrate_Click);

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;

            this.Controls.Add(this.pnlContainer);
            this.Name = "DisplayScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlContainer.ResumeLayout(false);
            this.panelConfig.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
