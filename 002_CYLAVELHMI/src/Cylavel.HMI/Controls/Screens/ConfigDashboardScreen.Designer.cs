using System;
using System.Windows.Forms;
using System.Drawing;


namespace Cylavel.HMI.Controls.Screens {
    partial class ConfigDashboardScreen {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.labelTags = new Cylavel.HMI.Controls.HmiLabel();
            this.panelTags = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxTags = new Cylavel.HMI.Controls.TouchListBoxA();
            this.panelDash = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxDash = new Cylavel.HMI.Controls.TouchListBoxA();
            this.labelDash = new Cylavel.HMI.Controls.HmiLabel();
            this.buttonAdd = new Cylavel.HMI.Controls.HmiButton();
            this.buttonRemove = new Cylavel.HMI.Controls.HmiButton();
            this.panelTags.SuspendLayout();
            this.panelDash.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTags
            // 
            this.labelTags.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.labelTags.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.labelTags.Location = new System.Drawing.Point(18, 3);
            this.labelTags.Name = "labelTags";
            this.labelTags.Size = new System.Drawing.Size(235, 32);
            this.labelTags.Text = "Available Tags";
            this.labelTags.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            // 
            // panelTags
            // 
            this.panelTags.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panelTags.BorderLineSpace = 0;
            this.panelTags.BorderLineWidth = 1;
            this.panelTags.Controls.Add(this.listBoxTags);
            this.panelTags.Location = new System.Drawing.Point(15, 38);
            this.panelTags.Name = "panelTags";
            this.panelTags.Size = new System.Drawing.Size(242, 344);
            // 
            // listBoxTags
            // 
            this.listBoxTags.Location = new System.Drawing.Point(3, 3);
            this.listBoxTags.Name = "listBoxTags";
            this.listBoxTags.Size = new System.Drawing.Size(236, 338);
            this.listBoxTags.TabIndex = 1;
            this.listBoxTags.Text = "touchListBoxA1";
            this.listBoxTags.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxTags_OnSelectedIndexChanged);
            this.listBoxTags.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxTags_ScrollDecelEnd);
            this.listBoxTags.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxTags_MouseUp);
            this.listBoxTags.ItemClick += new mirabyte.Mobile.TouchControls2.TouchListBox.OnItemClick(this.listBoxTags_ItemClick);
            // 
            // panelDash
            // 
            this.panelDash.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panelDash.BorderLineSpace = 0;
            this.panelDash.BorderLineWidth = 1;
            this.panelDash.Controls.Add(this.listBoxDash);
            this.panelDash.Location = new System.Drawing.Point(341, 38);
            this.panelDash.Name = "panelDash";
            this.panelDash.Size = new System.Drawing.Size(242, 344);
            // 
            // listBoxDash
            // 
            this.listBoxDash.Location = new System.Drawing.Point(3, 3);
            this.listBoxDash.Name = "listBoxDash";
            this.listBoxDash.Size = new System.Drawing.Size(236, 338);
            this.listBoxDash.TabIndex = 1;
            this.listBoxDash.Text = "touchListBoxA1";
            this.listBoxDash.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxDash_OnSelectedIndexChanged);
            this.listBoxDash.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxDash_ScrollDecelEnd);
            this.listBoxDash.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxDash_MouseUp);
            this.listBoxDash.ItemClick += new mirabyte.Mobile.TouchControls2.TouchListBox.OnItemClick(this.listBoxDash_ItemClick);
            // 
            // labelDash
            // 
            this.labelDash.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.labelDash.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.labelDash.Location = new System.Drawing.Point(345, 3);
            this.labelDash.Name = "labelDash";
            this.labelDash.Size = new System.Drawing.Size(236, 32);
            this.labelDash.Text = "Dashboard";
            this.labelDash.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            // 
            // buttonAdd
            // 
            this.buttonAdd.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonAdd.DisabledBackColor = System.Drawing.Color.Empty;
            this.buttonAdd.DisabledColor = System.Drawing.Color.Empty;
            this.buttonAdd.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.buttonAdd.Location = new System.Drawing.Point(262, 130);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(72, 40);
            this.buttonAdd.TabIndex = 6;
            this.buttonAdd.Text = ">>";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonRemove.DisabledBackColor = System.Drawing.Color.Empty;
            this.buttonRemove.DisabledColor = System.Drawing.Color.Empty;
            this.buttonRemove.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.buttonRemove.Location = new System.Drawing.Point(262, 220);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(72, 40);
            this.buttonRemove.TabIndex = 7;
            this.buttonRemove.Text = "<<";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // ConfigDashboardScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.labelTags);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.labelDash);
            this.Controls.Add(this.panelDash);
            this.Controls.Add(this.panelTags);
            this.Name = "ConfigDashboardScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelTags.ResumeLayout(false);
            this.panelDash.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private HmiLabel labelTags;
        private HmiPanel panelTags;
        private HmiPanel panelDash;
        private HmiLabel labelDash;
        private HmiButton buttonAdd;
        private HmiButton buttonRemove;
        private TouchListBoxA listBoxTags;
        private TouchListBoxA listBoxDash;
    }
}
