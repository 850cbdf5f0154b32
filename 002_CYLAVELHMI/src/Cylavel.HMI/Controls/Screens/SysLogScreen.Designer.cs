using System;
using System.Drawing;
using System.Windows.Forms;
namespace Cylavel.HMI.Controls.Screens
{
    partial class SysLogScreen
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
            this.btClear = new Cylavel.HMI.Controls.HmiButton();
            this.btStopResume = new Cylavel.HMI.Controls.HmiButton();
            this.textLog = new Cylavel.HMI.Controls.HmiTextViewer();
            this.SuspendLayout();
            // 
            // btClear
            // 
            this.btClear.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btClear.DisabledBackColor = System.Drawing.Color.Empty;
            this.btClear.DisabledColor = System.Drawing.Color.Empty;
            this.btClear.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btClear.Location = new System.Drawing.Point(395, 351);
            this.btClear.Name = "btClear";
            this.btClear.Size = new System.Drawing.Size(145, 35);
            this.btClear.TabIndex = 3;
            this.btClear.Text = "Clear";
            this.btClear.Click += new System.EventHandler(this.btClear_Click);
            // 
            // btStopResume
            // 
            this.btStopResume.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStopResume.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStopResume.DisabledColor = System.Drawing.Color.Empty;
            this.btStopResume.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btStopResume.Location = new System.Drawing.Point(57, 350);
            this.btStopResume.Name = "btStopResume";
            this.btStopResume.Size = new System.Drawing.Size(145, 35);
            this.btStopResume.TabIndex = 6;
            this.btStopResume.Text = "Stop";
            this.btStopResume.Click += new System.EventHandler(this.btStopResume_Click);
            // 
            // textLog
            // 
            this.textLog.BackColor = System.Drawing.Color.Transparent;
            this.textLog.BorderColor = System.Drawing.Color.Yellow;
            this.textLog.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.textLog.GradientBackground.Color1 = System.Drawing.Color.DimGray;
            this.textLog.Location = new System.Drawing.Point(3, 3);
            this.textLog.Name = "textLog";
            this.textLog.Opacity = ((byte)(100));
            this.textLog.Radius = 15;
            this.textLog.Size = new System.Drawing.Size(591, 341);
            this.textLog.TabIndex = 0;
            // 
            // SysLogScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.Controls.Add(this.textLog);
            this.Controls.Add(this.btStopResume);
            this.Controls.Add(this.btClear);
            this.Name = "SysLogScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.ResumeLayout(false);
        }

        #endregion

        private HmiButton btClear;
        private HmiButton btStopResume;
        private HmiTextViewer textLog;
    }
}
