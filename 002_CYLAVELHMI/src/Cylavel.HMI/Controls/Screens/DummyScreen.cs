/*
 * Builds a placeholder HMI screen: the constructor lays out a title label, a rounded content panel
 * and a Close button, then recolors them from the shell's skin and shows the given title.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;

namespace Cylavel.HMI.Controls.Screens
{
    public class DummyScreen : HmiScreen
    {
        public DummyScreen(string name, string title)
            : base(title)
        {
            InitializeComponent();

            applySkin();
            // The title is set after skinning, so the designer's "Dummy Screen" text only serves
            // as a default.
            labelTitle.Text = title;
        }

        // private init functions
        private void applySkin()
        {
            // With no shell set, the designer colors stay in place and nothing is read from a
            // skin.
            if (HmiScreen.Shell == null) return;

            // The title label takes the screen's own background so that it blends into the screen.
            this.BackColor = labelTitle.BackColor = HmiScreen.Shell.Skin.ScreenBackground;

            labelTitle.ForeColor = HmiScreen.Shell.Skin.ScreenTitle;
            panelCanvas.BackColor = HmiScreen.Shell.Skin.ScreenPanelBackground;
        }

        // controls
        private void btClose_Click(object sender, EventArgs e)
        {
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.labelTitle = new HmiLabel();
            this.panelContent = new HmiRoundPanel();
            this.btClose = new HmiButton();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.labelTitle.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Location = new System.Drawing.Point(12, 3);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(474, 30);
            this.labelTitle.Text = "Dummy Screen";
            this.labelTitle.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelContent
            // 
            this.panelContent.GradientBackground.Color1 = System.Drawing.Color.Black;
            this.panelContent.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.panelContent.Location = new System.Drawing.Point(7, 39);
            this.panelContent.Name = "panelContent";
            this.panelContent.Radius = 15;
            this.panelContent.Size = new System.Drawing.Size(582, 303);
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
            this.btClose.Text = "Close";
            // 
            // DummyScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.labelTitle);
            this.Name = "DummyScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelCanvas;
        private HmiLabel labelTitle;
        private HmiRoundPanel panelContent;
        private HmiButton btClose;
    }
}
