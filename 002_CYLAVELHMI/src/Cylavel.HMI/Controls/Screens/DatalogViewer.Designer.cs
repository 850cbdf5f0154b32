using Cylavel.Common;
using Cylavel.Library;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    partial class DatalogViewer
    {
        private System.Windows.Forms.Panel panelScreen;
        private HmiRoundPanel panelContent;
        private HmiLabel labelTitle;
        private HmiLabel labelSubtitle;
        private TouchListBoxA listDatasets;
        private HmiButton btClose;
        private HmiButton btnView;

        private void InitializeComponent()
        {
            this.panelContent = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.labelTitle = new Cylavel.HMI.Controls.HmiLabel();
            this.labelSubtitle = new Cylavel.HMI.Controls.HmiLabel();
            this.listDatasets = new Cylavel.HMI.Controls.TouchListBoxA();
            this.btClose = new Cylavel.HMI.Controls.HmiButton();
            this.btnView = new Cylavel.HMI.Controls.HmiButton();
            this.panelScreen = new System.Windows.Forms.Panel();
            this.panelContent.SuspendLayout();
            this.panelScreen.SuspendLayout();
            this.SuspendLayout();
            this.panelContent.Controls.Add(this.labelTitle);
            this.panelContent.Controls.Add(this.labelSubtitle);
            this.panelContent.Controls.Add(this.listDatasets);
            this.panelContent.GradientBackground.Color1 = System.Drawing.Color.Black;
            this.panelContent.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.panelContent.Location = new System.Drawing.Point(7, 5);
            this.panelContent.Name = "panelContent";
            this.panelContent.Radius = 15;
            this.panelContent.Size = new System.Drawing.Size(582, 339);
            this.labelTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.BackColorOpacity = ((byte)(200));
            this.labelTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Location = new System.Drawing.Point(41, 8);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(497, 32);
            this.labelTitle.Text = string.Empty;
            this.labelTitle.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.labelTitle.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.labelSubtitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.labelSubtitle.BackColor = System.Drawing.Color.Transparent;
            this.labelSubtitle.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.labelSubtitle.ForeColor = System.Drawing.Color.White;
            this.labelSubtitle.Location = new System.Drawing.Point(8, 46);
            this.labelSubtitle.Name = "labelSubtitle";
            this.labelSubtitle.Size = new System.Drawing.Size(566, 30);
            this.labelSubtitle.Text = "Select up to 4 datasets";
            this.labelSubtitle.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.labelSubtitle.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.listDatasets.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.listDatasets.CacheDistance = 1000;
            this.listDatasets.FlipBack = true;
            this.listDatasets.Location = new System.Drawing.Point(8, 82);
            this.listDatasets.Name = "listDatasets";
            this.listDatasets.ScrollBarColor = System.Drawing.Color.Gray;
            this.listDatasets.ScrollBarMinHeight = 20;
            this.listDatasets.ScrollBarWidth = 6;
            this.listDatasets.SelectedIndex = -1;
            this.listDatasets.SelectionTimerInterval = 200;
            this.listDatasets.ShowScrollBar = true;
            this.listDatasets.Size = new System.Drawing.Size(566, 249);
            this.listDatasets.TabIndex = 5;
            this.listDatasets.Text = string.Empty;
            this.listDatasets.ItemClick += new mirabyte.Mobile.TouchControls2.TouchListBox.OnItemClick(this.listDatasets_ItemClick);
            this.btClose.BorderColor = System.Drawing.Color.Yellow;
            this.btClose.BorderColorDisabled = System.Drawing.Color.Gray;
            this.btClose.BorderColorFocused = System.Drawing.Color.Yellow;
            this.btClose.BorderColorPressed = System.Drawing.Color.Red;
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btClose.DisabledBackColor = System.Drawing.Color.Empty;
            this.btClose.DisabledColor = System.Drawing.Color.Empty;
            this.btClose.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.btClose.ForeColor = System.Drawing.Color.White;
            this.btClose.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btClose.GradientBackground.Color2 = System.Drawing.Color.Gray;
            this.btClose.GradientBackground.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btClose.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.btClose.GradientBackgroundFocused.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btClose.GradientBackgroundFocused.Color2 = System.Drawing.Color.Gray;
            this.btClose.GradientBackgroundFocused.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btClose.GradientBackgroundFocused.Color4 = System.Drawing.Color.Black;
            this.btClose.GradientBackgroundPressed.Color1 = System.Drawing.Color.Black;
            this.btClose.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btClose.GradientBackgroundPressed.Color3 = System.Drawing.Color.Gray;
            this.btClose.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btClose.Location = new System.Drawing.Point(7, 350);
            this.btClose.Name = "btClose";
            this.btClose.Opacity = ((byte)(255));
            this.btClose.Size = new System.Drawing.Size(140, 40);
            this.btClose.TabIndex = 5;
            this.btClose.Text = "Previous";
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            this.btnView.BorderColor = System.Drawing.Color.Yellow;
            this.btnView.BorderColorDisabled = System.Drawing.Color.Gray;
            this.btnView.BorderColorFocused = System.Drawing.Color.Yellow;
            this.btnView.BorderColorPressed = System.Drawing.Color.Red;
            this.btnView.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnView.DisabledBackColor = System.Drawing.Color.Empty;
            this.btnView.DisabledColor = System.Drawing.Color.Empty;
            this.btnView.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.btnView.ForeColor = System.Drawing.Color.White;
            this.btnView.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnView.GradientBackground.Color2 = System.Drawing.Color.Gray;
            this.btnView.GradientBackground.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btnView.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.btnView.GradientBackgroundFocused.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnView.GradientBackgroundFocused.Color2 = System.Drawing.Color.Gray;
            this.btnView.GradientBackgroundFocused.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btnView.GradientBackgroundFocused.Color4 = System.Drawing.Color.Black;
            this.btnView.GradientBackgroundPressed.Color1 = System.Drawing.Color.Black;
            this.btnView.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btnView.GradientBackgroundPressed.Color3 = System.Drawing.Color.Gray;
            this.btnView.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnView.Location = new System.Drawing.Point(449, 350);
            this.btnView.Name = "btnView";
            this.btnView.Opacity = ((byte)(255));
            this.btnView.Size = new System.Drawing.Size(140, 40);
            this.btnView.TabIndex = 7;
            this.btnView.Text = "Next";
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            this.panelScreen.Controls.Add(this.btnView);
            this.panelScreen.Controls.Add(this.panelContent);
            this.panelScreen.Controls.Add(this.btClose);
            this.panelScreen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelScreen.Location = new System.Drawing.Point(0, 0);
            this.panelScreen.Name = "panelScreen";
            this.panelScreen.Size = new System.Drawing.Size(597, 393);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelScreen);
            this.Name = "DatalogViewer";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelContent.ResumeLayout(false);
            this.panelScreen.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
