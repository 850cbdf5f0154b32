namespace Cylavel.HMI.Controls.Screens
{
    partial class ConfigCommScreen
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
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.boxDescription = new Cylavel.HMI.Controls.HmiTextViewer();
            this.boxInfo = new Cylavel.HMI.Controls.HmiLabel();
            this.listBoxVars = new TouchListBoxA();
            this.panelList = new System.Windows.Forms.Panel();
            this.btApply = new Cylavel.HMI.Controls.HmiButton();
            this.btEdit = new Cylavel.HMI.Controls.HmiButton();

            this.panelList.SuspendLayout();
            this.SuspendLayout();

            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // boxDescription
            // 
            this.boxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.boxDescription.BackColor = System.Drawing.Color.Transparent;
            this.boxDescription.BorderColor = System.Drawing.Color.Transparent;
            this.boxDescription.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.boxDescription.Location = new System.Drawing.Point(373, 143);
            this.boxDescription.Name = "boxDescription";
            this.boxDescription.Opacity = ((byte)(100));
            this.boxDescription.Radius = 15;
            this.boxDescription.Size = new System.Drawing.Size(206, 175);
            this.boxDescription.TabIndex = 6;
            this.boxDescription.Text = "no description";
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(373, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(206, 117);
            this.boxInfo.Text = "Select item then touch Edit to change the value.  Touch Accept when done to apply" +
                " changes.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.WordWrap;
            // 
            // listBoxVars
            // 
            this.listBoxVars.Location = new System.Drawing.Point(3, 3);
            this.listBoxVars.Name = "listBoxVars";
            this.listBoxVars.Size = new System.Drawing.Size(343, 381);
            this.listBoxVars.TabIndex = 1;
            this.listBoxVars.Text = "touchListBox1";
            this.listBoxVars.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(listBoxVars_OnSelectedIndexChanged);
            this.listBoxVars.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(listBoxVars_ScrollDecelEnd);
            this.listBoxVars.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxVars_MouseUp);
            // 
            // panelList
            // 
            this.panelList.Controls.Add(this.listBoxVars);
            this.panelList.Location = new System.Drawing.Point(5, 3);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(349, 387);
            // 
            // btApply
            // 
            this.btApply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btApply.DisabledBackColor = System.Drawing.Color.Empty;
            this.btApply.DisabledColor = System.Drawing.Color.Empty;
            this.btApply.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btApply.Location = new System.Drawing.Point(488, 339);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(91, 47);
            this.btApply.TabIndex = 11;
            this.btApply.Text = "Accept";
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // btEdit
            // 
            this.btEdit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEdit.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEdit.DisabledColor = System.Drawing.Color.Empty;
            this.btEdit.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btEdit.Location = new System.Drawing.Point(373, 339);
            this.btEdit.Name = "btEdit";
            this.btEdit.Size = new System.Drawing.Size(91, 47);
            this.btEdit.TabIndex = 16;
            this.btEdit.Text = "Edit";
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            // 
            // ConfigCommScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.boxDescription);
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelList);
            this.Name = "ConfigCommScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);

            this.ResumeLayout(false);
        }
        private System.Windows.Forms.Panel panelCanvas;
        private HmiTextViewer boxDescription;
        private HmiLabel boxInfo;
        private TouchListBoxA listBoxVars;
        private System.Windows.Forms.Panel panelList;
        private HmiButton btApply;
        private HmiButton btEdit;
        #endregion
    }
}
