namespace Cylavel.HMI.Controls.Screens
{
    partial class RemoteUpdateScreen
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btCheckForUpdates = new Cylavel.HMI.Controls.HmiButton();
            this.boxInfo = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStatus = new Cylavel.HMI.Controls.HmiLabel();
            this.lbState = new Cylavel.HMI.Controls.HmiLabel();
            this.btDownloadOrCancel = new Cylavel.HMI.Controls.HmiButton();
            this.pnlStatus = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.pnlStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // btCheckForUpdates
            // 
            this.btCheckForUpdates.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCheckForUpdates.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCheckForUpdates.DisabledColor = System.Drawing.Color.Empty;
            this.btCheckForUpdates.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCheckForUpdates.Location = new System.Drawing.Point(156, 103);
            this.btCheckForUpdates.Name = "btCheckForUpdates";
            this.btCheckForUpdates.Size = new System.Drawing.Size(255, 64);
            this.btCheckForUpdates.TabIndex = 8;
            this.btCheckForUpdates.Text = "Check for Updates";
            this.btCheckForUpdates.TextMarginLeft = 1;
            this.btCheckForUpdates.TextMarginRight = 1;
            this.btCheckForUpdates.Click += new System.EventHandler(this.btCheckUpdates_Click);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(10, 0);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(557, 97);
            this.boxInfo.Text = "Click on the Check For Updates button to see if new NumaView software is availabl" +
                "e";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.RecalcHeight;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(3, 3);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(114, 80);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbState
            // 
            this.lbState.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbState.BackColor = System.Drawing.Color.Transparent;
            this.lbState.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbState.Location = new System.Drawing.Point(120, 3);
            this.lbState.MarginTopBottom = 0;
            this.lbState.Name = "lbState";
            this.lbState.Size = new System.Drawing.Size(365, 80);
            this.lbState.Text = "Download failed - lack of space";
            this.lbState.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btDownloadOrCancel
            // 
            this.btDownloadOrCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDownloadOrCancel.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDownloadOrCancel.DisabledColor = System.Drawing.Color.Empty;
            this.btDownloadOrCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDownloadOrCancel.Location = new System.Drawing.Point(107, 97);
            this.btDownloadOrCancel.Name = "btDownloadOrCancel";
            this.btDownloadOrCancel.Size = new System.Drawing.Size(255, 64);
            this.btDownloadOrCancel.TabIndex = 5;
            this.btDownloadOrCancel.Text = "Download and Install";
            this.btDownloadOrCancel.TextMarginLeft = 1;
            this.btDownloadOrCancel.TextMarginRight = 1;
            this.btDownloadOrCancel.Click += new System.EventHandler(this.btDownloadOrCancel_Click);
            // 
            // pnlStatus
            // 
            this.pnlStatus.Controls.Add(this.lbStatus);
            this.pnlStatus.Controls.Add(this.btDownloadOrCancel);
            this.pnlStatus.Controls.Add(this.lbState);
            this.pnlStatus.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.pnlStatus.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.pnlStatus.Location = new System.Drawing.Point(49, 207);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Radius = 24;
            this.pnlStatus.Size = new System.Drawing.Size(499, 173);
            // 
            // RemoteUpdateScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.btCheckForUpdates);
            this.Controls.Add(this.boxInfo);
            this.Name = "RemoteUpdateScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private HmiLabel lbStatus;
        private HmiLabel lbState;
        private HmiButton btDownloadOrCancel;
        private HmiLabel boxInfo;
        private HmiButton btCheckForUpdates;
        private HmiRoundPanel pnlStatus;
    }
}
