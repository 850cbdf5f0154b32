using System;
using Cylavel.Tags;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Cylavel.HMI.Controls.Screens {
    public partial class BenchCalScreen {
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
            this.pnlConc = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.btGenTargetConc = new Cylavel.HMI.Controls.HmiButton();
            this.lbGenTarget = new Cylavel.HMI.Controls.HmiLabel();
            this.lbMeasuredConc = new Cylavel.HMI.Controls.HmiLabel();
            this.lbMeasO3Conc = new Cylavel.HMI.Controls.HmiLabel();
            this.btActualConc = new Cylavel.HMI.Controls.HmiButton();
            this.lbActualConc = new Cylavel.HMI.Controls.HmiLabel();
            this.lbO3Conc = new Cylavel.HMI.Controls.HmiLabel();
            this.pnlCalibrate = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbResult = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStatusVal = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStatus = new Cylavel.HMI.Controls.HmiLabel();
            this.btCalibrate = new Cylavel.HMI.Controls.HmiButton();
            this.boxInfo = new Cylavel.HMI.Controls.HmiLabel();
            this.pnlType = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.btXSpan = new Cylavel.HMI.Controls.HmiButton();
            this.btXZero = new Cylavel.HMI.Controls.HmiButton();
            this.btSpan = new Cylavel.HMI.Controls.HmiButton();
            this.lbType = new Cylavel.HMI.Controls.HmiLabel();
            this.btZero = new Cylavel.HMI.Controls.HmiButton();
            this.pnlConc.SuspendLayout();
            this.pnlCalibrate.SuspendLayout();
            this.pnlType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // pnlConc
            // 
            this.pnlConc.BorderColor = System.Drawing.Color.Black;
            this.pnlConc.Controls.Add(this.btGenTargetConc);
            this.pnlConc.Controls.Add(this.lbGenTarget);
            this.pnlConc.Controls.Add(this.lbMeasuredConc);
            this.pnlConc.Controls.Add(this.lbMeasO3Conc);
            this.pnlConc.Controls.Add(this.btActualConc);
            this.pnlConc.Controls.Add(this.lbActualConc);
            this.pnlConc.Controls.Add(this.lbO3Conc);
            this.pnlConc.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pnlConc.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlConc.Location = new System.Drawing.Point(9, 156);
            this.pnlConc.Name = "pnlConc";
            this.pnlConc.Radius = 24;
            this.pnlConc.Size = new System.Drawing.Size(577, 106);
            // 
            // btGenTargetConc
            // 
            this.btGenTargetConc.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btGenTargetConc.DisabledBackColor = System.Drawing.Color.Empty;
            this.btGenTargetConc.DisabledColor = System.Drawing.Color.Empty;
            this.btGenTargetConc.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btGenTargetConc.ForeColor = System.Drawing.Color.White;
            this.btGenTargetConc.Location = new System.Drawing.Point(142, 46);
            this.btGenTargetConc.Name = "btGenTargetConc";
            this.btGenTargetConc.Size = new System.Drawing.Size(125, 50);
            this.btGenTargetConc.TabIndex = 10;
            this.btGenTargetConc.Text = "Conc";
            this.btGenTargetConc.Click += new System.EventHandler(this.btGenTargetConc_Click);
            // 
            // lbGenTarget
            // 
            this.lbGenTarget.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbGenTarget.BackColor = System.Drawing.Color.Transparent;
            this.lbGenTarget.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbGenTarget.Location = new System.Drawing.Point(6, 48);
            this.lbGenTarget.Name = "lbGenTarget";
            this.lbGenTarget.Size = new System.Drawing.Size(133, 44);
            this.lbGenTarget.Text = "Gen Target:";
            this.lbGenTarget.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbGenTarget.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMeasuredConc
            // 
            this.lbMeasuredConc.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbMeasuredConc.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasuredConc.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasuredConc.Location = new System.Drawing.Point(273, 3);
            this.lbMeasuredConc.Name = "lbMeasuredConc";
            this.lbMeasuredConc.Size = new System.Drawing.Size(136, 38);
            this.lbMeasuredConc.Text = "Measured:";
            this.lbMeasuredConc.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMeasuredConc.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMeasO3Conc
            // 
            this.lbMeasO3Conc.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.RightTrim;
            this.lbMeasO3Conc.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasO3Conc.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasO3Conc.Location = new System.Drawing.Point(415, 3);
            this.lbMeasO3Conc.Name = "lbMeasO3Conc";
            this.lbMeasO3Conc.Size = new System.Drawing.Size(125, 38);
            this.lbMeasO3Conc.Text = "Conc";
            this.lbMeasO3Conc.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btActualConc
            // 
            this.btActualConc.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btActualConc.DisabledBackColor = System.Drawing.Color.Empty;
            this.btActualConc.DisabledColor = System.Drawing.Color.Empty;
            this.btActualConc.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btActualConc.ForeColor = System.Drawing.Color.White;
            this.btActualConc.Location = new System.Drawing.Point(415, 46);
            this.btActualConc.Name = "btActualConc";
            this.btActualConc.Size = new System.Drawing.Size(125, 50);
            this.btActualConc.TabIndex = 3;
            this.btActualConc.Text = "Conc";
            this.btActualConc.Click += new System.EventHandler(this.btActualConc_Click);
            // 
            // lbActualConc
            // 
            this.lbActualConc.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbActualConc.BackColor = System.Drawing.Color.Transparent;
            this.lbActualConc.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbActualConc.Location = new System.Drawing.Point(273, 49);
            this.lbActualConc.Name = "lbActualConc";
            this.lbActualConc.Size = new System.Drawing.Size(136, 44);
            this.lbActualConc.Text = "Actual:";
            this.lbActualConc.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbActualConc.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbO3Conc
            // 
            this.lbO3Conc.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbO3Conc.BackColor = System.Drawing.Color.Transparent;
            this.lbO3Conc.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lbO3Conc.Location = new System.Drawing.Point(3, 3);
            this.lbO3Conc.Name = "lbO3Conc";
            this.lbO3Conc.Size = new System.Drawing.Size(264, 38);
            this.lbO3Conc.Text = "O3 Conc PPB";
            this.lbO3Conc.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlCalibrate
            // 
            this.pnlCalibrate.Controls.Add(this.lbResult);
            this.pnlCalibrate.Controls.Add(this.lbStatusVal);
            this.pnlCalibrate.Controls.Add(this.lbStatus);
            this.pnlCalibrate.Controls.Add(this.btCalibrate);
            this.pnlCalibrate.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.pnlCalibrate.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.pnlCalibrate.Location = new System.Drawing.Point(9, 269);
            this.pnlCalibrate.Name = "pnlCalibrate";
            this.pnlCalibrate.Radius = 24;
            this.pnlCalibrate.Size = new System.Drawing.Size(577, 118);
            // 
            // lbResult
            // 
            this.lbResult.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.RightTrim;
            this.lbResult.BackColor = System.Drawing.Color.Transparent;
            this.lbResult.BackColorOpacity = ((byte)(200));
            this.lbResult.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbResult.Location = new System.Drawing.Point(420, 4);
            this.lbResult.Name = "lbResult";
            this.lbResult.Size = new System.Drawing.Size(137, 45);
            this.lbResult.Text = "Success";
            this.lbResult.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.RightTrim;
            this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusVal.BackColorOpacity = ((byte)(200));
            this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusVal.Location = new System.Drawing.Point(138, 4);
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(280, 45);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.BackColorOpacity = ((byte)(200));
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(3, 4);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(135, 44);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCalibrate
            // 
            this.btCalibrate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalibrate.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalibrate.DisabledColor = System.Drawing.Color.Empty;
            this.btCalibrate.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCalibrate.Location = new System.Drawing.Point(211, 54);
            this.btCalibrate.Name = "btCalibrate";
            this.btCalibrate.Size = new System.Drawing.Size(160, 50);
            this.btCalibrate.TabIndex = 0;
            this.btCalibrate.Text = "Calibrate";
            this.btCalibrate.Click += new System.EventHandler(this.btCalibrate_Click);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(9, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(577, 31);
            this.boxInfo.Text = "Choose the type, enter values as needed, then press Calibrate.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.MultiLine;
            // 
            // pnlType
            // 
            this.pnlType.Controls.Add(this.btXSpan);
            this.pnlType.Controls.Add(this.btXZero);
            this.pnlType.Controls.Add(this.btSpan);
            this.pnlType.Controls.Add(this.lbType);
            this.pnlType.Controls.Add(this.btZero);
            this.pnlType.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.pnlType.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.pnlType.Location = new System.Drawing.Point(9, 46);
            this.pnlType.Name = "pnlType";
            this.pnlType.Radius = 24;
            this.pnlType.Size = new System.Drawing.Size(577, 101);
            // 
            // btXSpan
            // 
            this.btXSpan.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btXSpan.DisabledBackColor = System.Drawing.Color.Empty;
            this.btXSpan.DisabledColor = System.Drawing.Color.Empty;
            this.btXSpan.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btXSpan.Location = new System.Drawing.Point(452, 42);
            this.btXSpan.Name = "btXSpan";
            this.btXSpan.Size = new System.Drawing.Size(100, 50);
            this.btXSpan.TabIndex = 6;
            this.btXSpan.Text = "XSpan";
            this.btXSpan.Click += new System.EventHandler(this.btXSpan_Click);
            // 
            // btXZero
            // 
            this.btXZero.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btXZero.DisabledBackColor = System.Drawing.Color.Empty;
            this.btXZero.DisabledColor = System.Drawing.Color.Empty;
            this.btXZero.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btXZero.Location = new System.Drawing.Point(313, 42);
            this.btXZero.Name = "btXZero";
            this.btXZero.Size = new System.Drawing.Size(100, 50);
            this.btXZero.TabIndex = 5;
            this.btXZero.Text = "XZero";
            this.btXZero.Click += new System.EventHandler(this.btXZero_Click);
            // 
            // btSpan
            // 
            this.btSpan.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btSpan.DisabledBackColor = System.Drawing.Color.Empty;
            this.btSpan.DisabledColor = System.Drawing.Color.Empty;
            this.btSpan.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btSpan.Location = new System.Drawing.Point(168, 42);
            this.btSpan.Name = "btSpan";
            this.btSpan.Size = new System.Drawing.Size(100, 50);
            this.btSpan.TabIndex = 2;
            this.btSpan.Text = "Span";
            this.btSpan.Click += new System.EventHandler(this.btSpan_Click);
            // 
            // lbType
            // 
            this.lbType.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbType.BackColor = System.Drawing.Color.Transparent;
            this.lbType.BackColorOpacity = ((byte)(200));
            this.lbType.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lbType.Location = new System.Drawing.Point(3, 3);
            this.lbType.Name = "lbType";
            this.lbType.Size = new System.Drawing.Size(218, 38);
            this.lbType.Text = "Calibration Type";
            this.lbType.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btZero
            // 
            this.btZero.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btZero.DisabledBackColor = System.Drawing.Color.Empty;
            this.btZero.DisabledColor = System.Drawing.Color.Empty;
            this.btZero.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btZero.Location = new System.Drawing.Point(25, 42);
            this.btZero.Name = "btZero";
            this.btZero.Size = new System.Drawing.Size(100, 50);
            this.btZero.TabIndex = 0;
            this.btZero.Text = "Zero";
            this.btZero.Click += new System.EventHandler(this.btZero_Click);
            // 
            // BenchCalScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlType);
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.pnlConc);
            this.Controls.Add(this.pnlCalibrate);
            this.Name = "BenchCalScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlConc.ResumeLayout(false);
            this.pnlCalibrate.ResumeLayout(false);
            this.pnlType.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Private Fields

        private Panel panelCanvas;
        private HmiRoundPanel pnlConc;
        private HmiLabel lbO3Conc;
        private HmiRoundPanel pnlCalibrate;
        private HmiButton btCalibrate;
        private HmiLabel lbActualConc;
        private HmiButton btActualConc;
        private HmiLabel lbMeasO3Conc;
        private HmiLabel boxInfo;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatus;
        private HmiRoundPanel pnlType;
        private HmiButton btXSpan;
        private HmiButton btXZero;
        private HmiButton btSpan;
        private HmiLabel lbType;
        private HmiButton btZero;
        private HmiLabel lbMeasuredConc;
        private HmiButton btGenTargetConc;
        private HmiLabel lbGenTarget;
        private HmiLabel lbResult;

        #endregion
    }
}
