namespace Cylavel.HMI.Controls.Screens
{
    partial class TableScreen
    {
        private System.ComponentModel.IContainer components;
        private HmiRoundPanel pnlList;
        private HmiButton btDone;
        private HmiLabel lbTitle;
        private TouchListBoxA listBoxFlow;
        private HmiButton btEditDrive;
        private HmiButton btEditFlow;
        private HmiButton btApply;
        private HmiCheckbox chkDriveEnable;
        private HmiLabel lbDriveEnable;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableScreen));
            this.pnlList = new HmiRoundPanel();
            this.listBoxFlow = new TouchListBoxA();
            this.lbTitle = new HmiLabel();
            this.btDone = new HmiButton();
            this.btEditDrive = new HmiButton();
            this.btEditFlow = new HmiButton();
            this.btApply = new HmiButton();
            this.chkDriveEnable = new HmiCheckbox();
            this.lbDriveEnable = new HmiLabel();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlList
            // 
            this.pnlList.BorderWidth = 2F;
            this.pnlList.Controls.Add(this.listBoxFlow);
            this.pnlList.Controls.Add(this.lbTitle);
            this.pnlList.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.pnlList.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.pnlList.Location = new System.Drawing.Point(0, 0);
            this.pnlList.Name = "pnlList";
            this.pnlList.Radius = 15;
            this.pnlList.Size = new System.Drawing.Size(341, 387);
            // 
            // listBoxFlow
            // 
            this.listBoxFlow.Location = new System.Drawing.Point(14, 51);
            this.listBoxFlow.Name = "listBoxFlow";
            this.listBoxFlow.Size = new System.Drawing.Size(312, 320);
            this.listBoxFlow.TabIndex = 4;
            this.listBoxFlow.Text = "touchListBoxA1";
            this.listBoxFlow.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxFlow_OnSelectedIndexChanged);
            this.listBoxFlow.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxFlow_ScrollDecelEnd);
            this.listBoxFlow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxFlow_MouseUp);
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbTitle.Location = new System.Drawing.Point(25, 4);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(202, 38);
            this.lbTitle.Text = "Flow Table";
            // 
            // btDone
            // 
            this.btDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDone.DisabledColor = System.Drawing.Color.Empty;
            this.btDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDone.Location = new System.Drawing.Point(427, 332);
            this.btDone.Name = "btDone";
            this.btDone.Size = new System.Drawing.Size(120, 50);
            this.btDone.TabIndex = 3;
            this.btDone.Text = "Done";
            this.btDone.Click += new System.EventHandler(this.btDone_Click);
            // 
            // btEditDrive
            // 
            this.btEditDrive.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEditDrive.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEditDrive.DisabledColor = System.Drawing.Color.Empty;
            this.btEditDrive.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btEditDrive.Location = new System.Drawing.Point(385, 41);
            this.btEditDrive.Name = "btEditDrive";
            this.btEditDrive.Size = new System.Drawing.Size(162, 50);
            this.btEditDrive.TabIndex = 5;
            this.btEditDrive.Text = "Edit Drive";
            this.btEditDrive.Click += new System.EventHandler(this.btEditDrive_Click);
            // 
            // btEditFlow
            // 
            this.btEditFlow.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEditFlow.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEditFlow.DisabledColor = System.Drawing.Color.Empty;
            this.btEditFlow.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btEditFlow.Location = new System.Drawing.Point(385, 108);
            this.btEditFlow.Name = "btEditFlow";
            this.btEditFlow.Size = new System.Drawing.Size(162, 50);
            this.btEditFlow.TabIndex = 6;
            this.btEditFlow.Text = "Edit Flow";
            this.btEditFlow.Click += new System.EventHandler(this.btEditFlow_Click);
            // 
            // btApply
            // 
            this.btApply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btApply.DisabledBackColor = System.Drawing.Color.Empty;
            this.btApply.DisabledColor = System.Drawing.Color.Empty;
            this.btApply.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btApply.Location = new System.Drawing.Point(427, 262);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(120, 50);
            this.btApply.TabIndex = 8;
            this.btApply.Text = "Apply";
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // chkDriveEnable
            // 
            this.chkDriveEnable.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkDriveEnable.DisabledColor = System.Drawing.Color.Empty;
            this.chkDriveEnable.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkDriveEnable.ForeColor = System.Drawing.Color.Transparent;
            this.chkDriveEnable.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkDriveEnable.ImageCheckedDesignerOnly")));
            this.chkDriveEnable.ImageFileChecked = "Icons\\checked.png";
            this.chkDriveEnable.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkDriveEnable.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkDriveEnable.ImageUncheckedDesignerOnly")));
            this.chkDriveEnable.Location = new System.Drawing.Point(385, 180);
            this.chkDriveEnable.Name = "chkDriveEnable";
            this.chkDriveEnable.Size = new System.Drawing.Size(37, 37);
            this.chkDriveEnable.TabIndex = 37;
            this.chkDriveEnable.Text = "";
            this.chkDriveEnable.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkDriveEnable_MouseDown);
            // 
            // lbDriveEnable
            // 
            this.lbDriveEnable.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDriveEnable.BackColor = System.Drawing.Color.Transparent;
            this.lbDriveEnable.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbDriveEnable.Location = new System.Drawing.Point(428, 177);
            this.lbDriveEnable.Name = "lbDriveEnable";
            this.lbDriveEnable.Size = new System.Drawing.Size(151, 43);
            this.lbDriveEnable.Text = "Enable Drive";
            this.lbDriveEnable.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbDriveEnable.OnTouch += new System.EventHandler(this.lbDriveEnable_OnTouch);
            // 
            // TableScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lbDriveEnable);
            this.Controls.Add(this.chkDriveEnable);
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.btEditDrive);
            this.Controls.Add(this.btEditFlow);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.btDone);
            this.Name = "TableScreen";
            this.Size = new System.Drawing.Size(582, 390);
            this.pnlList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
