namespace Cylavel.HMI.Controls.Screens
{
	public partial class DatalogScreen
	{
		private DatalogViewer viewer;
		private System.ComponentModel.IContainer components;
		private HmiPanel panelContent;
		private HmiLabel labelTitle;
		private HmiPanel panelLog;
		private TouchListBoxA listBoxDatalogs;

		private void InitializeComponent()
		{
			this.panelContent = new Cylavel.HMI.Controls.HmiPanel();
			this.panelLog = new Cylavel.HMI.Controls.HmiPanel();
			this.listBoxDatalogs = new Cylavel.HMI.Controls.TouchListBoxA();
			this.labelTitle = new Cylavel.HMI.Controls.HmiLabel();
			this.panelContent.SuspendLayout();
			this.panelLog.SuspendLayout();
			this.SuspendLayout();
			this.panelContent.BorderLineSpace = 0;
			this.panelContent.BorderLineWidth = 1;
			this.panelContent.Controls.Add(this.panelLog);
			this.panelContent.Controls.Add(this.labelTitle);
			this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContent.Location = new System.Drawing.Point(0, 0);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new System.Drawing.Size(597, 393);
			this.panelLog.BorderLineSpace = 0;
			this.panelLog.BorderLineWidth = 1;
			this.panelLog.Controls.Add(this.listBoxDatalogs);
			this.panelLog.Location = new System.Drawing.Point(3, 39);
			this.panelLog.Name = "panelLog";
			this.panelLog.Size = new System.Drawing.Size(591, 351);
			this.listBoxDatalogs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listBoxDatalogs.CacheDistance = 1000;
			this.listBoxDatalogs.FlipBack = true;
			this.listBoxDatalogs.Location = new System.Drawing.Point(3, 3);
			this.listBoxDatalogs.Name = "listBoxDatalogs";
			this.listBoxDatalogs.ScrollBarColor = System.Drawing.Color.Gray;
			this.listBoxDatalogs.ScrollBarMinHeight = 20;
			this.listBoxDatalogs.ScrollBarWidth = 6;
			this.listBoxDatalogs.SelectedIndex = -1;
			this.listBoxDatalogs.SelectionTimerInterval = 200;
			this.listBoxDatalogs.ShowScrollBar = true;
			this.listBoxDatalogs.Size = new System.Drawing.Size(585, 345);
			this.listBoxDatalogs.TabIndex = 4;
			this.listBoxDatalogs.Text = "touchListBox1";
			this.labelTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.labelTitle.ForeColor = System.Drawing.Color.White;
			this.labelTitle.Location = new System.Drawing.Point(12, 3);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(579, 30);
			this.labelTitle.Text = "Data Log";
			this.labelTitle.TextAlignVertical = System.Drawing.StringAlignment.Center;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.panelContent);
			this.Name = "DatalogScreen";
			this.Size = new System.Drawing.Size(597, 393);
			this.panelContent.ResumeLayout(false);
			this.panelLog.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
