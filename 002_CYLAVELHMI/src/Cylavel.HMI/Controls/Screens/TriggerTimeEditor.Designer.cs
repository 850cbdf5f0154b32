namespace Cylavel.HMI.Controls.Screens
{
    partial class TriggerTimeEditor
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
            this.btAdd = new HmiButton();
            this.btEdit = new HmiButton();
            this.lbEventTime = new HmiLabel();
            this.listBoxTimes = new TouchListBoxA();
            this.btDelete = new HmiButton();
            this.SuspendLayout();
            // 
            // btAdd
            // 
            this.btAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btAdd.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btAdd.DisabledBackColor = System.Drawing.Color.Empty;
            this.btAdd.DisabledColor = System.Drawing.Color.Empty;
            this.btAdd.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.btAdd.Location = new System.Drawing.Point(141, 58);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new System.Drawing.Size(111, 39);
            this.btAdd.TabIndex = 96;
            this.btAdd.Text = "Add";
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btEdit
            // 
            this.btEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btEdit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEdit.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEdit.DisabledColor = System.Drawing.Color.Empty;
            this.btEdit.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.btEdit.Location = new System.Drawing.Point(272, 58);
            this.btEdit.Name = "btEdit";
            this.btEdit.Size = new System.Drawing.Size(111, 39);
            this.btEdit.TabIndex = 95;
            this.btEdit.Text = "Edit";
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            // 
            // lbEventTime
            // 
            this.lbEventTime.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbEventTime.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbEventTime.Location = new System.Drawing.Point(3, 0);
            this.lbEventTime.Name = "lbEventTime";
            this.lbEventTime.Size = new System.Drawing.Size(132, 52);
            this.lbEventTime.Text = "Event Times";
            this.lbEventTime.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbEventTime.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // listBoxTimes
            // 
            this.listBoxTimes.Location = new System.Drawing.Point(141, 0);
            this.listBoxTimes.Name = "listBoxTimes";
            this.listBoxTimes.Size = new System.Drawing.Size(376, 52);
            this.listBoxTimes.TabIndex = 98;
            this.listBoxTimes.Text = "touchListBox1";
            this.listBoxTimes.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxTimes_OnSelectedIndexChanged);
            // 
            // btDelete
            // 
            this.btDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btDelete.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDelete.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDelete.DisabledColor = System.Drawing.Color.Empty;
            this.btDelete.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.btDelete.Location = new System.Drawing.Point(406, 58);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(111, 39);
            this.btDelete.TabIndex = 100;
            this.btDelete.Text = "Delete";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // TriggerTimeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.listBoxTimes);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.lbEventTime);
            this.Name = "TriggerTimeEditor";
            this.Size = new System.Drawing.Size(520, 100);
            this.EnabledChanged += new System.EventHandler(this.TriggerTimeEditor_EnabledChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private HmiLabel lbEventTime;
        private HmiButton btEdit;
        private HmiButton btAdd;
        private TouchListBoxA listBoxTimes;
        private HmiButton btDelete;
    }
}
