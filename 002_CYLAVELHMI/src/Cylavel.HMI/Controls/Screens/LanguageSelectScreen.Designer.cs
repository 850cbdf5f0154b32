namespace Cylavel.HMI.Controls.Screens
{
    partial class LanguageSelectScreen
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
            this.lbSelectedLanguageLabel = new HmiLabel();
            this.btLanguage = new HmiButton();
            this.pnlInstallLanguagePack = new HmiRoundPanel();
            this.btnCheck = new HmiButton();
            this.lbCheckInstall = new HmiLabel();
            this.btnInstall = new HmiButton();
            this.btCancelOrDone = new HmiButton();
            this.lbStatus = new HmiLabel();
            this.lbStatusVal = new HmiLabel();
            this.pnlStatus = new HmiRoundPanel();
            this.lblInstruction = new HmiLabel();
            this.pnlInstallLanguagePack.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbSelectedLanguageLabel
            // 
            this.lbSelectedLanguageLabel.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbSelectedLanguageLabel.BackColor = System.Drawing.Color.Transparent;
            this.lbSelectedLanguageLabel.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbSelectedLanguageLabel.Location = new System.Drawing.Point(15, 0);
            this.lbSelectedLanguageLabel.Name = "lbSelectedLanguageLabel";
            this.lbSelectedLanguageLabel.Size = new System.Drawing.Size(218, 80);
            this.lbSelectedLanguageLabel.Text = "Selected Language:";
            this.lbSelectedLanguageLabel.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbSelectedLanguageLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btLanguage
            // 
            this.btLanguage.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btLanguage.DisabledBackColor = System.Drawing.Color.Empty;
            this.btLanguage.DisabledColor = System.Drawing.Color.Empty;
            this.btLanguage.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btLanguage.Location = new System.Drawing.Point(245, 10);
            this.btLanguage.Name = "btLanguage";
            this.btLanguage.Size = new System.Drawing.Size(155, 63);
            this.btLanguage.TabIndex = 9;
            this.btLanguage.Text = "Korean";
            this.btLanguage.TextMarginLeft = 1;
            this.btLanguage.TextMarginRight = 1;
            this.btLanguage.Click += new System.EventHandler(this.btLanguage_Click);
            // 
            // pnlInstallLanguagePack
            // 
            this.pnlInstallLanguagePack.BorderColor = System.Drawing.Color.Black;
            this.pnlInstallLanguagePack.Controls.Add(this.btnCheck);
            this.pnlInstallLanguagePack.Controls.Add(this.lbCheckInstall);
            this.pnlInstallLanguagePack.Controls.Add(this.btnInstall);
            this.pnlInstallLanguagePack.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlInstallLanguagePack.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlInstallLanguagePack.Location = new System.Drawing.Point(38, 107);
            this.pnlInstallLanguagePack.Name = "pnlInstallLanguagePack";
            this.pnlInstallLanguagePack.Radius = 15;
            this.pnlInstallLanguagePack.Size = new System.Drawing.Size(533, 105);
            // 
            // btnCheck
            // 
            this.btnCheck.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnCheck.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnCheck.DisabledColor = System.Drawing.Color.Empty;
            this.btnCheck.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btnCheck.Location = new System.Drawing.Point(192, 25);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(140, 54);
            this.btnCheck.TabIndex = 11;
            this.btnCheck.Text = "Check";
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // lbCheckInstall
            // 
            this.lbCheckInstall.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbCheckInstall.BackColor = System.Drawing.Color.Transparent;
            this.lbCheckInstall.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbCheckInstall.Location = new System.Drawing.Point(-2, 25);
            this.lbCheckInstall.Name = "lbCheckInstall";
            this.lbCheckInstall.Size = new System.Drawing.Size(178, 58);
            this.lbCheckInstall.Text = "Install/Update Language Packs";
            this.lbCheckInstall.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbCheckInstall.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btnInstall
            // 
            this.btnInstall.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnInstall.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnInstall.DisabledColor = System.Drawing.Color.Empty;
            this.btnInstall.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btnInstall.Location = new System.Drawing.Point(358, 25);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(156, 54);
            this.btnInstall.TabIndex = 8;
            this.btnInstall.Text = "Install";
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // btCancelOrDone
            // 
            this.btCancelOrDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCancelOrDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCancelOrDone.DisabledColor = System.Drawing.Color.Empty;
            this.btCancelOrDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCancelOrDone.Location = new System.Drawing.Point(396, 13);
            this.btCancelOrDone.Name = "btCancelOrDone";
            this.btCancelOrDone.Size = new System.Drawing.Size(118, 40);
            this.btCancelOrDone.TabIndex = 15;
            this.btCancelOrDone.Text = "Cancel";
            this.btCancelOrDone.TextMarginLeft = 1;
            this.btCancelOrDone.TextMarginRight = 1;
            this.btCancelOrDone.Click += new System.EventHandler(this.btCancelOrDone_Click);
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(50, 3);
            this.lbStatus.MarginLeftRight = 0;
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(115, 63);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusVal.Location = new System.Drawing.Point(183, 3);
            this.lbStatusVal.MarginTopBottom = 0;
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(207, 63);
            this.lbStatusVal.Text = "Insert USB drive";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlStatus
            // 
            this.pnlStatus.BorderColor = System.Drawing.Color.Black;
            this.pnlStatus.Controls.Add(this.lbStatus);
            this.pnlStatus.Controls.Add(this.btCancelOrDone);
            this.pnlStatus.Controls.Add(this.lbStatusVal);
            this.pnlStatus.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStatus.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStatus.Location = new System.Drawing.Point(38, 215);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Radius = 15;
            this.pnlStatus.Size = new System.Drawing.Size(533, 69);
            // 
            // lblInstruction
            // 
            this.lblInstruction.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lblInstruction.Enabled = false;
            this.lblInstruction.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Italic);
            this.lblInstruction.Location = new System.Drawing.Point(36, 301);
            this.lblInstruction.Name = "lblInstruction";
            this.lblInstruction.Size = new System.Drawing.Size(535, 70);
            this.lblInstruction.Text = "Language switch instruction goes here";
            this.lblInstruction.WrapperMode = BeeMobile.TransparentControls.WrapperMode.WordWrap;
            // 
            // LanguageSelectScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblInstruction);
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.pnlInstallLanguagePack);
            this.Controls.Add(this.btLanguage);
            this.Controls.Add(this.lbSelectedLanguageLabel);
            this.Name = "LanguageSelectScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlInstallLanguagePack.ResumeLayout(false);
            this.pnlStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private HmiLabel lbSelectedLanguageLabel;
        private HmiButton btLanguage;
        private HmiRoundPanel pnlInstallLanguagePack;
        private HmiLabel lbStatus;
        private HmiLabel lbStatusVal;
        private HmiButton btnInstall;
        private HmiLabel lbCheckInstall;
        private HmiButton btnCheck;
        private HmiButton btCancelOrDone;
        private HmiRoundPanel pnlStatus;
        private HmiLabel lblInstruction;
    }
}
