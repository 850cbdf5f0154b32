using Cylavel.HMI.Skin;

namespace Cylavel.HMI.Controls.Screens
{
    partial class SkinScreen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SkinScreen));
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.screenDescription = new Cylavel.HMI.Controls.HmiLabel();
            this.panelContent = new HmiRoundPanel();
            this.pnlHighlight = new Controls.HmiLabel();
            this.boxButton = new Controls.HmiButton();
            this.chkBox = new Controls.HmiCheckbox();
            this.pnlTitle = new Controls.HmiLabel();
            this.pnlText = new Controls.HmiLabel();
            this.subPanel = new HmiRoundPanel();
            this.subHighlight = new Controls.HmiLabel();
            this.subButton = new Controls.HmiButton();
            this.subText = new Controls.HmiLabel();
            this.subTitle = new Controls.HmiLabel();
            this.btClose = new Cylavel.HMI.Controls.HmiButton();
            this.panelContent.SuspendLayout();
            this.subPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // screenDescription
            // 
            this.screenDescription.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.screenDescription.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.screenDescription.ForeColor = System.Drawing.Color.White;
            this.screenDescription.Location = new System.Drawing.Point(12, 3);
            this.screenDescription.Name = "screenDescription";
            this.screenDescription.Size = new System.Drawing.Size(572, 30);
            this.screenDescription.Text = "Screen Sub-Title / Description";
            this.screenDescription.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.pnlHighlight);
            this.panelContent.Controls.Add(this.boxButton);
            this.panelContent.Controls.Add(this.chkBox);
            this.panelContent.Controls.Add(this.pnlTitle);
            this.panelContent.Controls.Add(this.pnlText);
            this.panelContent.Controls.Add(this.subPanel);
            this.panelContent.GradientBackground.Color1 = System.Drawing.Color.Black;
            this.panelContent.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.panelContent.Location = new System.Drawing.Point(7, 39);
            this.panelContent.Name = "panelContent";
            this.panelContent.Radius = 15;
            this.panelContent.Size = new System.Drawing.Size(582, 303);
            // 
            // pnlHighlight
            // 
            this.pnlHighlight.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.pnlHighlight.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.pnlHighlight.Location = new System.Drawing.Point(23, 95);
            this.pnlHighlight.Name = "pnlHighlight";
            this.pnlHighlight.Size = new System.Drawing.Size(350, 27);
            this.pnlHighlight.Text = "Panel Higlight...";
            // 
            // boxButton
            // 
            this.boxButton.BorderColor = System.Drawing.Color.Yellow;
            this.boxButton.BorderColorDisabled = System.Drawing.Color.Gray;
            this.boxButton.BorderColorFocused = System.Drawing.Color.Yellow;
            this.boxButton.BorderColorPressed = System.Drawing.Color.Red;
            this.boxButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.boxButton.DisabledBackColor = System.Drawing.Color.Empty;
            this.boxButton.DisabledColor = System.Drawing.Color.Empty;
            this.boxButton.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.boxButton.ForeColor = System.Drawing.Color.White;
            this.boxButton.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.boxButton.GradientBackground.Color2 = System.Drawing.Color.Gray;
            this.boxButton.GradientBackground.Color3 = System.Drawing.Color.FromArgb(64, 64, 64);
            this.boxButton.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.boxButton.GradientBackgroundFocused.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.boxButton.GradientBackgroundFocused.Color2 = System.Drawing.Color.Gray;
            this.boxButton.GradientBackgroundFocused.Color3 = System.Drawing.Color.FromArgb(64, 64, 64);
            this.boxButton.GradientBackgroundFocused.Color4 = System.Drawing.Color.Black;
            this.boxButton.GradientBackgroundPressed.Color1 = System.Drawing.Color.Black;
            this.boxButton.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(64, 64, 64);
            this.boxButton.GradientBackgroundPressed.Color3 = System.Drawing.Color.Gray;
            this.boxButton.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.boxButton.Location = new System.Drawing.Point(406, 82);
            this.boxButton.Name = "boxButton";
            this.boxButton.Opacity = ((byte)(255));
            this.boxButton.Size = new System.Drawing.Size(140, 40);
            this.boxButton.TabIndex = 9;
            this.boxButton.Text = "Panel";
            // 
            // chkBox
            // 
            this.chkBox.Checked = true;
            this.chkBox.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkBox.DisabledColor = System.Drawing.Color.Empty;
            this.chkBox.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.chkBox.ForeColor = System.Drawing.Color.White;
            this.chkBox.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkBox.ImageCheckedDesignerOnly")));
            this.chkBox.ImageFileChecked = "Icons\\checked.png";
            this.chkBox.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkBox.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkBox.ImageUncheckedDesignerOnly")));
            this.chkBox.Location = new System.Drawing.Point(406, 14);
            this.chkBox.Name = "chkBox";
            this.chkBox.Size = new System.Drawing.Size(171, 38);
            this.chkBox.TabIndex = 8;
            this.chkBox.Text = "Check Box";
            this.chkBox.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
            this.chkBox.TextMarginLeft = 45;
            // 
            // pnlTitle
            // 
            this.pnlTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.pnlTitle.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular);
            this.pnlTitle.Location = new System.Drawing.Point(23, 14);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(350, 27);
            this.pnlTitle.Text = "Panel Title";
            // 
            // pnlText
            // 
            this.pnlText.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.pnlText.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.pnlText.Location = new System.Drawing.Point(23, 62);
            this.pnlText.Name = "pnlText";
            this.pnlText.Size = new System.Drawing.Size(350, 27);
            this.pnlText.Text = "Panel Text...";
            // 
            // subPanel
            // 
            this.subPanel.Controls.Add(this.subHighlight);
            this.subPanel.Controls.Add(this.subButton);
            this.subPanel.Controls.Add(this.subText);
            this.subPanel.Controls.Add(this.subTitle);
            this.subPanel.Location = new System.Drawing.Point(19, 145);
            this.subPanel.Name = "subPanel";
            this.subPanel.Radius = 15;
            this.subPanel.Size = new System.Drawing.Size(545, 134);
            // 
            // subHighlight
            // 
            this.subHighlight.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.subHighlight.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.subHighlight.Location = new System.Drawing.Point(16, 93);
            this.subHighlight.Name = "subHighlight";
            this.subHighlight.Size = new System.Drawing.Size(347, 27);
            this.subHighlight.Text = "Sub-Panel Highlight...";
            // 
            // subButton
            // 
            this.subButton.BorderColor = System.Drawing.Color.Yellow;
            this.subButton.BorderColorDisabled = System.Drawing.Color.Gray;
            this.subButton.BorderColorFocused = System.Drawing.Color.Yellow;
            this.subButton.BorderColorPressed = System.Drawing.Color.Red;
            this.subButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.subButton.DisabledBackColor = System.Drawing.Color.Empty;
            this.subButton.DisabledColor = System.Drawing.Color.Empty;
            this.subButton.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.subButton.ForeColor = System.Drawing.Color.White;
            this.subButton.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.subButton.GradientBackground.Color2 = System.Drawing.Color.Gray;
            this.subButton.GradientBackground.Color3 = System.Drawing.Color.FromArgb(64, 64, 64);
            this.subButton.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.subButton.GradientBackgroundFocused.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.subButton.GradientBackgroundFocused.Color2 = System.Drawing.Color.Gray;
            this.subButton.GradientBackgroundFocused.Color3 = System.Drawing.Color.FromArgb(64, 64, 64);
            this.subButton.GradientBackgroundFocused.Color4 = System.Drawing.Color.Black;
            this.subButton.GradientBackgroundPressed.Color1 = System.Drawing.Color.Black;
            this.subButton.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(64, 64, 64);
            this.subButton.GradientBackgroundPressed.Color3 = System.Drawing.Color.Gray;
            this.subButton.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.subButton.Location = new System.Drawing.Point(387, 80);
            this.subButton.Name = "subButton";
            this.subButton.Opacity = ((byte)(255));
            this.subButton.Size = new System.Drawing.Size(140, 40);
            this.subButton.TabIndex = 7;
            this.subButton.Text = "Sub-Panel";
            // 
            // subText
            // 
            this.subText.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.subText.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.subText.Location = new System.Drawing.Point(16, 60);
            this.subText.Name = "subText";
            this.subText.Size = new System.Drawing.Size(347, 27);
            this.subText.Text = "Sub-Panel Text...";
            // 
            // subTitle
            // 
            this.subTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.subTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.subTitle.Location = new System.Drawing.Point(16, 14);
            this.subTitle.Name = "subTitle";
            this.subTitle.Size = new System.Drawing.Size(347, 27);
            this.subTitle.Text = "Sub-Panel Title";
            // 
            // btClose
            // 
            this.btClose.BorderColor = System.Drawing.Color.Yellow;
            this.btClose.BorderColorDisabled = System.Drawing.Color.Gray;
            this.btClose.BorderColorFocused = System.Drawing.Color.Yellow;
            this.btClose.BorderColorPressed = System.Drawing.Color.Red;
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btClose.DisabledBackColor = System.Drawing.Color.Empty;
            this.btClose.DisabledColor = System.Drawing.Color.Empty;
            this.btClose.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.btClose.ForeColor = System.Drawing.Color.White;
            this.btClose.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btClose.GradientBackground.Color2 = System.Drawing.Color.Gray;
            this.btClose.GradientBackground.Color3 = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btClose.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.btClose.GradientBackgroundFocused.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btClose.GradientBackgroundFocused.Color2 = System.Drawing.Color.Gray;
            this.btClose.GradientBackgroundFocused.Color3 = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btClose.GradientBackgroundFocused.Color4 = System.Drawing.Color.Black;
            this.btClose.GradientBackgroundPressed.Color1 = System.Drawing.Color.Black;
            this.btClose.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btClose.GradientBackgroundPressed.Color3 = System.Drawing.Color.Gray;
            this.btClose.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btClose.Location = new System.Drawing.Point(449, 348);
            this.btClose.Name = "btClose";
            this.btClose.Opacity = ((byte)(255));
            this.btClose.Size = new System.Drawing.Size(140, 40);
            this.btClose.TabIndex = 6;
            this.btClose.Text = "Screen";
            // 
            // SkinScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.screenDescription);
            this.Name = "SkinScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelContent.ResumeLayout(false);
            this.subPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelCanvas;
        private Controls.HmiLabel screenDescription;
        private HmiRoundPanel panelContent;
        private Controls.HmiButton btClose;
        private Controls.HmiLabel pnlText;
        private HmiRoundPanel subPanel;
        private Controls.HmiLabel subTitle;
        private Controls.HmiLabel pnlTitle;
        private Controls.HmiLabel subText;
        private Controls.HmiCheckbox chkBox;
        private Controls.HmiButton boxButton;
        private Controls.HmiButton subButton;
        private Controls.HmiLabel pnlHighlight;
        private Controls.HmiLabel subHighlight;
    }
}
