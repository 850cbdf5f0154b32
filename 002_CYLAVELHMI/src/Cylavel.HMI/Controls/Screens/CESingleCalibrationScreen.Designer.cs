namespace Cylavel.HMI.Controls.Screens
{
    partial class CESingleCalibrationScreen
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
            this.panelMain = new HmiRoundPanel();
            this.panelMulti = new HmiRoundPanel();
            this.lbMultiStab = new HmiLabel();
            this.lbMultiConc = new HmiLabel();
            this.lbMultiConc3 = new HmiLabel();
            this.lbMultiStab3 = new HmiLabel();
            this.lbMultiGas3 = new HmiLabel();
            this.lbMultiConc2 = new HmiLabel();
            this.lbMultiStab2 = new HmiLabel();
            this.lbMultiGas2 = new HmiLabel();
            this.lbMultiConc1 = new HmiLabel();
            this.lbMultiStab1 = new HmiLabel();
            this.lbMultiGas1 = new HmiLabel();
            this.panelSingle = new HmiRoundPanel();
            this.lbConc = new HmiLabel();
            this.lbGas = new HmiLabel();
            this.lbStab = new HmiLabel();
            this.rtPlot = new Cylavel.HMI.Controls.Widgets.RealTimePlot();
            this.panelControl = new HmiRoundPanel();
            this.btStop = new HmiButton();
            this.btStart = new HmiButton();
            this.panelSpan = new HmiRoundPanel();
            this.btTargetB = new HmiButton();
            this.btCalB = new HmiButton();
            this.panelMain.SuspendLayout();
            this.panelMulti.SuspendLayout();
            this.panelSingle.SuspendLayout();
            this.panelControl.SuspendLayout();
            this.panelSpan.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelMulti);
            this.panelMain.Controls.Add(this.panelSingle);
            this.panelMain.Controls.Add(this.rtPlot);
            this.panelMain.GradientBackground.Color1 = System.Drawing.Color.Black;
            this.panelMain.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.panelMain.Location = new System.Drawing.Point(7, 3);
            this.panelMain.Name = "panelMain";
            this.panelMain.Radius = 15;
            this.panelMain.Size = new System.Drawing.Size(582, 257);
            // 
            // panelMulti
            // 
            this.panelMulti.BorderWidth = 0F;
            this.panelMulti.Controls.Add(this.lbMultiStab);
            this.panelMulti.Controls.Add(this.lbMultiConc);
            this.panelMulti.Controls.Add(this.lbMultiConc3);
            this.panelMulti.Controls.Add(this.lbMultiStab3);
            this.panelMulti.Controls.Add(this.lbMultiGas3);
            this.panelMulti.Controls.Add(this.lbMultiConc2);
            this.panelMulti.Controls.Add(this.lbMultiStab2);
            this.panelMulti.Controls.Add(this.lbMultiGas2);
            this.panelMulti.Controls.Add(this.lbMultiConc1);
            this.panelMulti.Controls.Add(this.lbMultiStab1);
            this.panelMulti.Controls.Add(this.lbMultiGas1);
            this.panelMulti.GradientBackground.Color1 = System.Drawing.Color.Black;
            this.panelMulti.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.panelMulti.Location = new System.Drawing.Point(2, 3);
            this.panelMulti.Name = "panelMulti";
            this.panelMulti.Radius = 15;
            this.panelMulti.Size = new System.Drawing.Size(578, 50);
            // 
            // lbMultiStab
            // 
            this.lbMultiStab.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbMultiStab.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiStab.BackColorOpacity = ((byte)(200));
            this.lbMultiStab.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiStab.ForeColor = System.Drawing.Color.White;
            this.lbMultiStab.Location = new System.Drawing.Point(55, 34);
            this.lbMultiStab.MarginLeftRight = 2;
            this.lbMultiStab.MarginTopBottom = 1;
            this.lbMultiStab.Name = "lbMultiStab";
            this.lbMultiStab.Size = new System.Drawing.Size(50, 15);
            this.lbMultiStab.Text = "STAB";
            this.lbMultiStab.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMultiStab.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiConc
            // 
            this.lbMultiConc.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbMultiConc.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiConc.BackColorOpacity = ((byte)(200));
            this.lbMultiConc.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiConc.ForeColor = System.Drawing.Color.White;
            this.lbMultiConc.Location = new System.Drawing.Point(55, 17);
            this.lbMultiConc.MarginLeftRight = 2;
            this.lbMultiConc.MarginTopBottom = 0;
            this.lbMultiConc.Name = "lbMultiConc";
            this.lbMultiConc.Size = new System.Drawing.Size(50, 15);
            this.lbMultiConc.Text = "CONC";
            this.lbMultiConc.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMultiConc.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiConc3
            // 
            this.lbMultiConc3.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMultiConc3.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiConc3.BackColorOpacity = ((byte)(200));
            this.lbMultiConc3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiConc3.ForeColor = System.Drawing.Color.White;
            this.lbMultiConc3.Location = new System.Drawing.Point(407, 17);
            this.lbMultiConc3.MarginLeftRight = 2;
            this.lbMultiConc3.MarginTopBottom = 0;
            this.lbMultiConc3.Name = "lbMultiConc3";
            this.lbMultiConc3.Size = new System.Drawing.Size(110, 15);
            this.lbMultiConc3.Text = "20,000 PPB";
            this.lbMultiConc3.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiStab3
            // 
            this.lbMultiStab3.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMultiStab3.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiStab3.BackColorOpacity = ((byte)(200));
            this.lbMultiStab3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiStab3.ForeColor = System.Drawing.Color.White;
            this.lbMultiStab3.Location = new System.Drawing.Point(407, 34);
            this.lbMultiStab3.MarginLeftRight = 2;
            this.lbMultiStab3.MarginTopBottom = 0;
            this.lbMultiStab3.Name = "lbMultiStab3";
            this.lbMultiStab3.Size = new System.Drawing.Size(110, 15);
            this.lbMultiStab3.Text = "20,000 PPB";
            this.lbMultiStab3.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiGas3
            // 
            this.lbMultiGas3.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbMultiGas3.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiGas3.BackColorOpacity = ((byte)(200));
            this.lbMultiGas3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiGas3.ForeColor = System.Drawing.Color.White;
            this.lbMultiGas3.Location = new System.Drawing.Point(407, 2);
            this.lbMultiGas3.MarginLeftRight = 2;
            this.lbMultiGas3.MarginTopBottom = 0;
            this.lbMultiGas3.Name = "lbMultiGas3";
            this.lbMultiGas3.Size = new System.Drawing.Size(110, 14);
            this.lbMultiGas3.Text = "GAS";
            this.lbMultiGas3.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiConc2
            // 
            this.lbMultiConc2.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMultiConc2.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiConc2.BackColorOpacity = ((byte)(200));
            this.lbMultiConc2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiConc2.ForeColor = System.Drawing.Color.White;
            this.lbMultiConc2.Location = new System.Drawing.Point(265, 17);
            this.lbMultiConc2.MarginLeftRight = 2;
            this.lbMultiConc2.MarginTopBottom = 0;
            this.lbMultiConc2.Name = "lbMultiConc2";
            this.lbMultiConc2.Size = new System.Drawing.Size(110, 15);
            this.lbMultiConc2.Text = "20.000 PPM";
            this.lbMultiConc2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiStab2
            // 
            this.lbMultiStab2.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMultiStab2.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiStab2.BackColorOpacity = ((byte)(200));
            this.lbMultiStab2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiStab2.ForeColor = System.Drawing.Color.White;
            this.lbMultiStab2.Location = new System.Drawing.Point(265, 34);
            this.lbMultiStab2.MarginLeftRight = 2;
            this.lbMultiStab2.MarginTopBottom = 0;
            this.lbMultiStab2.Name = "lbMultiStab2";
            this.lbMultiStab2.Size = new System.Drawing.Size(110, 15);
            this.lbMultiStab2.Text = "20.000 PPM";
            this.lbMultiStab2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiGas2
            // 
            this.lbMultiGas2.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbMultiGas2.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiGas2.BackColorOpacity = ((byte)(200));
            this.lbMultiGas2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiGas2.ForeColor = System.Drawing.Color.White;
            this.lbMultiGas2.Location = new System.Drawing.Point(265, 1);
            this.lbMultiGas2.MarginLeftRight = 2;
            this.lbMultiGas2.MarginTopBottom = 0;
            this.lbMultiGas2.Name = "lbMultiGas2";
            this.lbMultiGas2.Size = new System.Drawing.Size(110, 14);
            this.lbMultiGas2.Text = "GAS";
            this.lbMultiGas2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiConc1
            // 
            this.lbMultiConc1.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMultiConc1.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiConc1.BackColorOpacity = ((byte)(200));
            this.lbMultiConc1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiConc1.ForeColor = System.Drawing.Color.White;
            this.lbMultiConc1.Location = new System.Drawing.Point(132, 17);
            this.lbMultiConc1.MarginLeftRight = 2;
            this.lbMultiConc1.MarginTopBottom = 0;
            this.lbMultiConc1.Name = "lbMultiConc1";
            this.lbMultiConc1.Size = new System.Drawing.Size(110, 15);
            this.lbMultiConc1.Text = "20.000 PPM";
            this.lbMultiConc1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiStab1
            // 
            this.lbMultiStab1.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMultiStab1.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiStab1.BackColorOpacity = ((byte)(200));
            this.lbMultiStab1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiStab1.ForeColor = System.Drawing.Color.White;
            this.lbMultiStab1.Location = new System.Drawing.Point(132, 34);
            this.lbMultiStab1.MarginLeftRight = 2;
            this.lbMultiStab1.MarginTopBottom = 0;
            this.lbMultiStab1.Name = "lbMultiStab1";
            this.lbMultiStab1.Size = new System.Drawing.Size(110, 15);
            this.lbMultiStab1.Text = "20.000 PPM";
            this.lbMultiStab1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiGas1
            // 
            this.lbMultiGas1.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbMultiGas1.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiGas1.BackColorOpacity = ((byte)(200));
            this.lbMultiGas1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMultiGas1.ForeColor = System.Drawing.Color.White;
            this.lbMultiGas1.Location = new System.Drawing.Point(132, 1);
            this.lbMultiGas1.MarginLeftRight = 2;
            this.lbMultiGas1.MarginTopBottom = 0;
            this.lbMultiGas1.Name = "lbMultiGas1";
            this.lbMultiGas1.Size = new System.Drawing.Size(110, 14);
            this.lbMultiGas1.Text = "GAS";
            this.lbMultiGas1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelSingle
            // 
            this.panelSingle.BorderWidth = 0F;
            this.panelSingle.Controls.Add(this.lbConc);
            this.panelSingle.Controls.Add(this.lbGas);
            this.panelSingle.Controls.Add(this.lbStab);
            this.panelSingle.GradientBackground.Color1 = System.Drawing.Color.Black;
            this.panelSingle.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.panelSingle.Location = new System.Drawing.Point(2, 3);
            this.panelSingle.Name = "panelSingle";
            this.panelSingle.Radius = 15;
            this.panelSingle.Size = new System.Drawing.Size(578, 50);
            // 
            // lbConc
            // 
            this.lbConc.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbConc.BackColor = System.Drawing.Color.Transparent;
            this.lbConc.BackColorOpacity = ((byte)(200));
            this.lbConc.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.lbConc.ForeColor = System.Drawing.Color.White;
            this.lbConc.Location = new System.Drawing.Point(89, 9);
            this.lbConc.MarginLeftRight = 2;
            this.lbConc.Name = "lbConc";
            this.lbConc.Size = new System.Drawing.Size(249, 32);
            this.lbConc.Text = "Conc 1000.000 PPB";
            this.lbConc.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbGas
            // 
            this.lbGas.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbGas.BackColor = System.Drawing.Color.Transparent;
            this.lbGas.BackColorOpacity = ((byte)(200));
            this.lbGas.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.lbGas.ForeColor = System.Drawing.Color.White;
            this.lbGas.Location = new System.Drawing.Point(-2, 9);
            this.lbGas.MarginLeftRight = 2;
            this.lbGas.Name = "lbGas";
            this.lbGas.Size = new System.Drawing.Size(83, 32);
            this.lbGas.Text = "GAS";
            this.lbGas.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbGas.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStab
            // 
            this.lbStab.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStab.BackColor = System.Drawing.Color.Transparent;
            this.lbStab.BackColorOpacity = ((byte)(200));
            this.lbStab.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.lbStab.ForeColor = System.Drawing.Color.White;
            this.lbStab.Location = new System.Drawing.Point(344, 9);
            this.lbStab.Name = "lbStab";
            this.lbStab.Size = new System.Drawing.Size(207, 32);
            this.lbStab.Text = "Stab 10.000 PPB";
            this.lbStab.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStab.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // rtPlot
            // 
            this.rtPlot.BackColor = System.Drawing.Color.Black;
            this.rtPlot.BackgroundDrawEnable = true;
            this.rtPlot.DoubleBufferEnable = true;
            this.rtPlot.DrawEnable = true;
            this.rtPlot.Location = new System.Drawing.Point(6, 53);
            this.rtPlot.Name = "rtPlot";
            this.rtPlot.PreRenderingMode = AmcLib.Graph.RTDataGraph.PreRenderingModes.All;
            this.rtPlot.RenderingMode = 0;
            this.rtPlot.ResizeMode = AmcLib.Graph.RTDataGraph.ResizeModes.OptimizeQuality;
            this.rtPlot.ShowYAxisLabels = true;
            this.rtPlot.Size = new System.Drawing.Size(569, 199);
            this.rtPlot.TabIndex = 0;
            this.rtPlot.ZOrderSortEnable = true;
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.btStop);
            this.panelControl.Controls.Add(this.btStart);
            this.panelControl.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelControl.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelControl.Location = new System.Drawing.Point(7, 265);
            this.panelControl.Name = "panelControl";
            this.panelControl.Radius = 15;
            this.panelControl.Size = new System.Drawing.Size(180, 125);
            // 
            // btStop
            // 
            this.btStop.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStop.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStop.DisabledColor = System.Drawing.Color.Empty;
            this.btStop.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStop.Location = new System.Drawing.Point(27, 68);
            this.btStop.Name = "btStop";
            this.btStop.Size = new System.Drawing.Size(125, 50);
            this.btStop.TabIndex = 1;
            this.btStop.Text = "Stop";
            this.btStop.Click += new System.EventHandler(this.btStop_Click);
            // 
            // btStart
            // 
            this.btStart.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStart.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStart.DisabledColor = System.Drawing.Color.Empty;
            this.btStart.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStart.Location = new System.Drawing.Point(27, 6);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(125, 50);
            this.btStart.TabIndex = 0;
            this.btStart.Text = "Start";
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // panelSpan
            // 
            this.panelSpan.Controls.Add(this.btTargetB);
            this.panelSpan.Controls.Add(this.btCalB);
            this.panelSpan.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelSpan.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelSpan.Location = new System.Drawing.Point(409, 265);
            this.panelSpan.Name = "panelSpan";
            this.panelSpan.Radius = 15;
            this.panelSpan.Size = new System.Drawing.Size(180, 125);
            // 
            // btTargetB
            // 
            this.btTargetB.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btTargetB.DisabledBackColor = System.Drawing.Color.Empty;
            this.btTargetB.DisabledColor = System.Drawing.Color.Empty;
            this.btTargetB.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular);
            this.btTargetB.ForeColor = System.Drawing.Color.Black;
            this.btTargetB.Location = new System.Drawing.Point(27, 6);
            this.btTargetB.Name = "btTargetB";
            this.btTargetB.Size = new System.Drawing.Size(125, 50);
            this.btTargetB.TabIndex = 4;
            this.btTargetB.Text = "Set Span Target";
            this.btTargetB.Click += new System.EventHandler(this.btSpanConc_Click);
            // 
            // btCalB
            // 
            this.btCalB.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalB.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalB.DisabledColor = System.Drawing.Color.Empty;
            this.btCalB.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCalB.Location = new System.Drawing.Point(27, 68);
            this.btCalB.Name = "btCalB";
            this.btCalB.Size = new System.Drawing.Size(125, 50);
            this.btCalB.TabIndex = 0;
            this.btCalB.Text = "Span";
            this.btCalB.Click += new System.EventHandler(this.btCalibratePoint_Click);
            // 
            // CESingleCalibrationScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelSpan);
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.panelMain);
            this.Name = "CESingleCalibrationScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelMain.ResumeLayout(false);
            this.panelMulti.ResumeLayout(false);
            this.panelSingle.ResumeLayout(false);
            this.panelControl.ResumeLayout(false);
            this.panelSpan.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private HmiRoundPanel panelMain;
        private Cylavel.HMI.Controls.Widgets.RealTimePlot rtPlot;
        private HmiLabel lbGas;
        private HmiRoundPanel panelControl;
        private HmiButton btStart;
        private HmiRoundPanel panelSpan;
        private HmiButton btCalB;
        private HmiButton btTargetB;
        private HmiButton btStop;
        private HmiLabel lbStab;
        private HmiLabel lbConc;
        private HmiRoundPanel panelMulti;
        private HmiLabel lbMultiConc1;
        private HmiLabel lbMultiStab1;
        private HmiLabel lbMultiGas1;
        private HmiLabel lbMultiStab;
        private HmiLabel lbMultiConc;
        private HmiLabel lbMultiConc3;
        private HmiLabel lbMultiStab3;
        private HmiLabel lbMultiGas3;
        private HmiLabel lbMultiConc2;
        private HmiLabel lbMultiStab2;
        private HmiLabel lbMultiGas2;
        private HmiRoundPanel panelSingle;
    }
}
