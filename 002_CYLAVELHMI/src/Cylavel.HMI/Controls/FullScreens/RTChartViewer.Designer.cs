namespace Cylavel.HMI.Controls.FullScreens
{
    partial class RTChartViewer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Widgets.RealTimePlot plot;
        private Cylavel.HMI.Controls.HmiLabel txtLeftValue;
        private HmiLabel txtRightValue;
        private Cylavel.HMI.Controls.HmiButton btClose;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RTChartViewer));
            this.cbAutoScale = new Cylavel.HMI.Controls.HmiCheckbox();
            this.lbRight = new Cylavel.HMI.Controls.HmiLabel();
            this.lbLeft = new Cylavel.HMI.Controls.HmiLabel();
            this.btClose = new Cylavel.HMI.Controls.HmiButton();
            this.txtRightValue = new Cylavel.HMI.Controls.HmiLabel();
            this.plot = new Cylavel.HMI.Controls.Widgets.RealTimePlot();
            this.txtLeftValue = new Cylavel.HMI.Controls.HmiLabel();
            this.SuspendLayout();
            // 
            // cbAutoScale
            // 
            this.cbAutoScale.DisabledBackColor = System.Drawing.Color.Empty;
            this.cbAutoScale.DisabledColor = System.Drawing.Color.Empty;
            this.cbAutoScale.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.cbAutoScale.ForeColor = System.Drawing.Color.White;
            this.cbAutoScale.ImageAlignment = BeeMobile.TransparentControls.Alignment.East;
            this.cbAutoScale.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("autoScale.ImageCheckedDesignerOnly")));
            this.cbAutoScale.ImageFileChecked = "Icons\\checked.png";
            this.cbAutoScale.ImageFileUnchecked = "Icons\\unchecked.png";
            this.cbAutoScale.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("autoScale.ImageUncheckedDesignerOnly")));
            this.cbAutoScale.Location = new System.Drawing.Point(48, 435);
            this.cbAutoScale.Name = "autoScale";
            this.cbAutoScale.Size = new System.Drawing.Size(383, 33);
            this.cbAutoScale.TabIndex = 14;
            this.cbAutoScale.Text = "Auto-Scale";
            this.cbAutoScale.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
            this.cbAutoScale.TextMarginLeft = 40;
            this.cbAutoScale.CheckStateChanged += new System.EventHandler(this.autoScale_CheckStateChanged);
            // 
            // lbRight
            // 
            this.lbRight.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.RightTrim;
            this.lbRight.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lbRight.BackColorOpacity = ((byte)(200));
            this.lbRight.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.lbRight.Location = new System.Drawing.Point(452, 0);
            this.lbRight.MarginTopBottom = 0;
            this.lbRight.Name = "lbRight";
            this.lbRight.Size = new System.Drawing.Size(300, 34);
            this.lbRight.Text = "Stability";
            this.lbRight.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbRight.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbLeft
            // 
            this.lbLeft.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.RightTrim;
            this.lbLeft.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lbLeft.BackColorOpacity = ((byte)(200));
            this.lbLeft.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.lbLeft.Location = new System.Drawing.Point(48, 0);
            this.lbLeft.MarginTopBottom = 0;
            this.lbLeft.Name = "lbLeft";
            this.lbLeft.Size = new System.Drawing.Size(300, 34);
            this.lbLeft.Text = "Concentration";
            this.lbLeft.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbLeft.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btClose
            // 
            this.btClose.BorderColor = System.Drawing.Color.Yellow;
            this.btClose.BorderColorDisabled = System.Drawing.Color.Gray;
            this.btClose.BorderColorFocused = System.Drawing.Color.Yellow;
            this.btClose.BorderColorPressed = System.Drawing.Color.Red;
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btClose.DisabledBackColor = System.Drawing.Color.Empty;
            this.btClose.DisabledColor = System.Drawing.Color.Empty;
            this.btClose.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.btClose.ForeColor = System.Drawing.Color.White;
            this.btClose.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btClose.GradientBackground.Color2 = System.Drawing.Color.Gray;
            this.btClose.GradientBackground.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btClose.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.btClose.GradientBackgroundFocused.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btClose.GradientBackgroundFocused.Color2 = System.Drawing.Color.Gray;
            this.btClose.GradientBackgroundFocused.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btClose.GradientBackgroundFocused.Color4 = System.Drawing.Color.Black;
            this.btClose.GradientBackgroundPressed.Color1 = System.Drawing.Color.Black;
            this.btClose.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btClose.GradientBackgroundPressed.Color3 = System.Drawing.Color.Gray;
            this.btClose.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btClose.Location = new System.Drawing.Point(632, 422);
            this.btClose.Name = "tButtonClose";
            this.btClose.Size = new System.Drawing.Size(120, 46);
            this.btClose.TabIndex = 6;
            this.btClose.Text = "CLOSE";
            this.btClose.Click += new System.EventHandler(this.tButtonClose_Click);
            // 
            // txtRightValue
            // 
            this.txtRightValue.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.txtRightValue.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.txtRightValue.BackColorOpacity = ((byte)(200));
            this.txtRightValue.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.txtRightValue.Location = new System.Drawing.Point(452, 34);
            this.txtRightValue.MarginTopBottom = 0;
            this.txtRightValue.Name = "txtRightValue";
            this.txtRightValue.Size = new System.Drawing.Size(300, 36);
            this.txtRightValue.Text = "000.00 PPB";
            this.txtRightValue.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.txtRightValue.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // plot
            // 
            this.plot.BackgroundDrawEnable = true;
            this.plot.DoubleBufferEnable = true;
            this.plot.DrawEnable = true;
            this.plot.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.plot.Location = new System.Drawing.Point(8, 76);
            this.plot.Name = "plot";
            this.plot.PreRenderingMode = AmcLib.Graph.RTDataGraph.PreRenderingModes.All;
            this.plot.RenderingMode = AmcLib.Graph.RTDataGraph.RenderingModes.Frequently;
            this.plot.ResizeMode = AmcLib.Graph.RTDataGraph.ResizeModes.OptimizeQuality;
            this.plot.ShowYAxisLabels = true;
            this.plot.Size = new System.Drawing.Size(784, 343);
            this.plot.TabIndex = 3;
            this.plot.ZOrderSortEnable = true;
            // 
            // txtLeftValue
            // 
            this.txtLeftValue.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.txtLeftValue.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.txtLeftValue.BackColorOpacity = ((byte)(200));
            this.txtLeftValue.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.txtLeftValue.Location = new System.Drawing.Point(48, 34);
            this.txtLeftValue.MarginTopBottom = 0;
            this.txtLeftValue.Name = "txtLeftValue";
            this.txtLeftValue.Size = new System.Drawing.Size(300, 36);
            this.txtLeftValue.Text = "0.000 degC";
            this.txtLeftValue.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.txtLeftValue.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // RTChartViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.cbAutoScale);
            this.Controls.Add(this.lbRight);
            this.Controls.Add(this.lbLeft);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.txtRightValue);
            this.Controls.Add(this.plot);
            this.Controls.Add(this.txtLeftValue);
            this.Name = "RTChartViewer";
            this.Size = new System.Drawing.Size(800, 480);
            this.ResumeLayout(false);

        }
        #endregion
        private HmiLabel lbLeft;
        private HmiLabel lbRight;
        private HmiCheckbox cbAutoScale;
    }
}
