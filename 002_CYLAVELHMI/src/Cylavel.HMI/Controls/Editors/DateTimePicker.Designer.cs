using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls2;

namespace Cylavel.HMI.Controls.Editors {
    partial class DateTimePicker {
        private IContainer components = null;

        private TouchListBoxA listLeft;
        private TouchListBoxA listCenter;
        private TouchListBoxA listRight;
        private Button buttonDone;
        private Button buttonCancel;
        private Panel panel1;
        private Button buttonDate;
        private Label lbDateTime;
        private Label lbLeft;
        private Label lbCenter;
        private Label lbRight;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.listLeft = new TouchListBoxA();
            this.listCenter = new TouchListBoxA();
            this.listRight = new TouchListBoxA();
            this.buttonDone = new Button();
            this.buttonCancel = new Button();
            this.panel1 = new Panel();
            this.lbDateTime = new Label();
            this.buttonDate = new Button();
            this.lbLeft = new Label();
            this.lbCenter = new Label();
            this.lbRight = new Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listLeft
            // 
            this.listLeft.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.listLeft.BackColor = Color.FromArgb(224, 224, 224);
            this.listLeft.CacheDistance = 1000;
            this.listLeft.FlipBack = true;
            this.listLeft.Location = new Point(20, 112);
            this.listLeft.Name = "listLeft";
            this.listLeft.ScrollBarColor = Color.Gray;
            this.listLeft.ScrollBarMinHeight = 20;
            this.listLeft.ScrollBarWidth = 6;
            this.listLeft.SelectedIndex = -1;
            this.listLeft.SelectionTimerInterval = 200;
            this.listLeft.ShowScrollBar = true;
            this.listLeft.Size = new Size(165, 205);
            this.listLeft.TabIndex = 7;
            this.listLeft.Text = "touchListBox1";
            this.listLeft.UseCache = true;
            this.listLeft.OnSelectedIndexChanged += new TouchListBox.SelectedIndexChanged(this.listLeft_OnSelectedIndexChanged);
            this.listLeft.ScrollDecelEnd += new EventHandler<EventArgs>(this.listLeft_ScrollDecelEnd);
            this.listLeft.MouseUp += new MouseEventHandler(this.listLeft_MouseUp);
            // 
            // listCenter
            // 
            this.listCenter.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.listCenter.BackColor = Color.FromArgb(224, 224, 224);
            this.listCenter.CacheDistance = 1000;
            this.listCenter.FlipBack = true;
            this.listCenter.Location = new Point(218, 112);
            this.listCenter.Name = "listCenter";
            this.listCenter.ScrollBarColor = Color.Gray;
            this.listCenter.ScrollBarMinHeight = 20;
            this.listCenter.ScrollBarWidth = 6;
            this.listCenter.SelectedIndex = -1;
            this.listCenter.SelectionTimerInterval = 200;
            this.listCenter.ShowScrollBar = true;
            this.listCenter.Size = new Size(165, 205);
            this.listCenter.TabIndex = 8;
            this.listCenter.Text = "touchListBox1";
            this.listCenter.UseCache = true;
            this.listCenter.OnSelectedIndexChanged += new TouchListBox.SelectedIndexChanged(this.listCenter_OnSelectedIndexChanged);
            this.listCenter.ScrollDecelEnd += new EventHandler<EventArgs>(this.listCenter_ScrollDecelEnd);
            this.listCenter.MouseUp += new MouseEventHandler(this.listCenter_MouseUp);
            // 
            // listRight
            // 
            this.listRight.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.listRight.BackColor = Color.FromArgb(224, 224, 224);
            this.listRight.CacheDistance = 1000;
            this.listRight.FlipBack = true;
            this.listRight.Location = new Point(416, 112);
            this.listRight.Name = "listRight";
            this.listRight.ScrollBarColor = Color.Gray;
            this.listRight.ScrollBarMinHeight = 20;
            this.listRight.ScrollBarWidth = 6;
            this.listRight.SelectedIndex = -1;
            this.listRight.SelectionTimerInterval = 200;
            this.listRight.ShowScrollBar = true;
            this.listRight.Size = new Size(165, 205);
            this.listRight.TabIndex = 9;
            this.listRight.Text = "touchListBox1";
            this.listRight.UseCache = true;
            this.listRight.OnSelectedIndexChanged += new TouchListBox.SelectedIndexChanged(this.listRight_OnSelectedIndexChanged);
            this.listRight.ScrollDecelEnd += new EventHandler<EventArgs>(this.listRight_ScrollDecelEnd);
            this.listRight.MouseUp += new MouseEventHandler(this.listRight_MouseUp);
            // 
            // buttonDone
            // 
            this.buttonDone.BackColor = Color.Gray;
            this.buttonDone.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.buttonDone.Location = new Point(435, 350);
            this.buttonDone.Name = "buttonDone";
            this.buttonDone.Size = new Size(146, 38);
            this.buttonDone.TabIndex = 10;
            this.buttonDone.Text = "DONE";
            this.buttonDone.Click += new EventHandler(this.buttonDone_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = Color.Gray;
            this.buttonCancel.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.buttonCancel.Location = new Point(237, 350);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(146, 38);
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "CANCEL";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.DarkGray;
            this.panel1.Controls.Add(this.lbDateTime);
            this.panel1.Location = new Point(32, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(537, 52);
            // 
            // lbDateTime
            // 
            this.lbDateTime.Font = new Font("Tahoma", 18F, FontStyle.Bold);
            this.lbDateTime.ForeColor = Color.Black;
            this.lbDateTime.Location = new Point(31, 12);
            this.lbDateTime.Name = "lbDateTime";
            this.lbDateTime.Size = new Size(475, 29);
            this.lbDateTime.Text = "label1";
            this.lbDateTime.TextAlign = ContentAlignment.TopCenter;
            // 
            // buttonDate
            // 
            this.buttonDate.BackColor = Color.Gray;
            this.buttonDate.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.buttonDate.Location = new Point(20, 350);
            this.buttonDate.Name = "buttonDate";
            this.buttonDate.Size = new Size(146, 38);
            this.buttonDate.TabIndex = 13;
            this.buttonDate.Text = "Date";
            this.buttonDate.Click += new EventHandler(this.buttonDate_Click);
            // 
            // lbLeft
            // 
            this.lbLeft.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.lbLeft.ForeColor = SystemColors.ControlLight;
            this.lbLeft.Location = new Point(20, 79);
            this.lbLeft.Name = "lbLeft";
            this.lbLeft.Size = new Size(165, 27);
            this.lbLeft.Text = "Left";
            this.lbLeft.TextAlign = ContentAlignment.TopCenter;
            // 
            // lbCenter
            // 
            this.lbCenter.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.lbCenter.ForeColor = SystemColors.ControlLight;
            this.lbCenter.Location = new Point(218, 79);
            this.lbCenter.Name = "lbCenter";
            this.lbCenter.Size = new Size(165, 27);
            this.lbCenter.Text = "Center";
            this.lbCenter.TextAlign = ContentAlignment.TopCenter;
            // 
            // lbRight
            // 
            this.lbRight.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.lbRight.ForeColor = SystemColors.ControlLight;
            this.lbRight.Location = new Point(416, 79);
            this.lbRight.Name = "lbRight";
            this.lbRight.Size = new Size(165, 27);
            this.lbRight.Text = "Right";
            this.lbRight.TextAlign = ContentAlignment.TopCenter;
            // 
            // DateTimePicker
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(64, 64, 64);
            this.Controls.Add(this.lbRight);
            this.Controls.Add(this.lbCenter);
            this.Controls.Add(this.lbLeft);
            this.Controls.Add(this.buttonDate);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDone);
            this.Controls.Add(this.listRight);
            this.Controls.Add(this.listCenter);
            this.Controls.Add(this.listLeft);
            this.Name = "DateTimePicker";
            this.Size = new Size(600, 400);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
