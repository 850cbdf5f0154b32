using System.Windows.Forms;
using Cylavel.HMI.Controls;

namespace Cylavel.HMI.Controls.Screens
{
    partial class AnalogOutputsScreen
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalogOutputsScreen));
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.btApply = new HmiButton();
            this.btMin = new HmiButton();
            this.panelEU = new HmiRoundPanel();
            this.hmiRoundPanel1 = new HmiRoundPanel();
            this.hmiButton1 = new HmiButton();
            this.hmiLabel3 = new HmiLabel();
            this.btMax = new HmiButton();
            this.lbMax = new HmiLabel();
            this.lbMin = new HmiLabel();
            this.btMapName = new HmiButton();
            this.lbMap = new HmiLabel();
            this.lbType = new HmiLabel();
            this.btType = new HmiButton();
            this.lbRange = new HmiLabel();
            this.lbOverrange = new HmiLabel();
            this.lbOffset = new HmiLabel();
            this.chkOverrange = new HmiCheckbox();
            this.btOffset = new HmiButton();
            this.btRange = new HmiButton();
            this.panelRange = new HmiRoundPanel();
            this.panelType = new HmiRoundPanel();
            this.panelMap = new HmiRoundPanel();
            this.panelEU.SuspendLayout();
            this.hmiRoundPanel1.SuspendLayout();
            this.panelRange.SuspendLayout();
            this.panelType.SuspendLayout();
            this.panelMap.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // btApply
            // 
            this.btApply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btApply.DisabledBackColor = System.Drawing.Color.Empty;
            this.btApply.DisabledColor = System.Drawing.Color.Empty;
            this.btApply.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btApply.Location = new System.Drawing.Point(487, 348);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(99, 40);
            this.btApply.TabIndex = 23;
            this.btApply.Text = "Apply";
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // btMin
            // 
            this.btMin.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btMin.DisabledBackColor = System.Drawing.Color.Empty;
            this.btMin.DisabledColor = System.Drawing.Color.Empty;
            this.btMin.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btMin.ForeColor = System.Drawing.Color.White;
            this.btMin.Location = new System.Drawing.Point(17, 29);
            this.btMin.Name = "btMin";
            this.btMin.Size = new System.Drawing.Size(242, 50);
            this.btMin.TabIndex = 3;
            this.btMin.Text = "Min";
            this.btMin.Click += new System.EventHandler(this.btMin_Click);
            // 
            // panelEU
            // 
            this.panelEU.BorderColor = System.Drawing.Color.Black;
            this.panelEU.Controls.Add(this.hmiRoundPanel1);
            this.panelEU.Controls.Add(this.btMax);
            this.panelEU.Controls.Add(this.lbMax);
            this.panelEU.Controls.Add(this.btMin);
            this.panelEU.Controls.Add(this.lbMin);
            this.panelEU.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panelEU.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelEU.Location = new System.Drawing.Point(12, 101);
            this.panelEU.Name = "panelEU";
            this.panelEU.Radius = 20;
            this.panelEU.Size = new System.Drawing.Size(278, 232);
            // 
            // hmiRoundPanel1
            // 
            this.hmiRoundPanel1.BorderColor = System.Drawing.Color.Black;
            this.hmiRoundPanel1.Controls.Add(this.hmiButton1);
            this.hmiRoundPanel1.Controls.Add(this.hmiLabel3);
            this.hmiRoundPanel1.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.hmiRoundPanel1.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.hmiRoundPanel1.Location = new System.Drawing.Point(242, 298);
            this.hmiRoundPanel1.Name = "hmiRoundPanel1";
            this.hmiRoundPanel1.Radius = 20;
            this.hmiRoundPanel1.Size = new System.Drawing.Size(278, 87);
            // 
            // hmiButton1
            // 
            this.hmiButton1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.hmiButton1.DisabledBackColor = System.Drawing.Color.Empty;
            this.hmiButton1.DisabledColor = System.Drawing.Color.Empty;
            this.hmiButton1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.hmiButton1.ForeColor = System.Drawing.Color.White;
            this.hmiButton1.Location = new System.Drawing.Point(17, 30);
            this.hmiButton1.Name = "hmiButton1";
            this.hmiButton1.Size = new System.Drawing.Size(239, 50);
            this.hmiButton1.TabIndex = 25;
            this.hmiButton1.Text = "Not Mapped";
            // 
            // hmiLabel3
            // 
            this.hmiLabel3.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.hmiLabel3.BackColor = System.Drawing.Color.Transparent;
            this.hmiLabel3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.hmiLabel3.Location = new System.Drawing.Point(17, 2);
            this.hmiLabel3.Name = "hmiLabel3";
            this.hmiLabel3.Size = new System.Drawing.Size(239, 30);
            this.hmiLabel3.Text = "Map";
            this.hmiLabel3.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.hmiLabel3.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btMax
            // 
            this.btMax.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btMax.DisabledBackColor = System.Drawing.Color.Empty;
            this.btMax.DisabledColor = System.Drawing.Color.Empty;
            this.btMax.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btMax.ForeColor = System.Drawing.Color.White;
            this.btMax.Location = new System.Drawing.Point(20, 121);
            this.btMax.Name = "btMax";
            this.btMax.Size = new System.Drawing.Size(239, 50);
            this.btMax.TabIndex = 7;
            this.btMax.Text = "Max";
            this.btMax.Click += new System.EventHandler(this.btMax_Click);
            // 
            // lbMax
            // 
            this.lbMax.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMax.BackColor = System.Drawing.Color.Transparent;
            this.lbMax.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbMax.Location = new System.Drawing.Point(20, 92);
            this.lbMax.Name = "lbMax";
            this.lbMax.Size = new System.Drawing.Size(239, 30);
            this.lbMax.Text = "Max";
            this.lbMax.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbMax.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMin
            // 
            this.lbMin.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMin.BackColor = System.Drawing.Color.Transparent;
            this.lbMin.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbMin.Location = new System.Drawing.Point(17, 1);
            this.lbMin.Name = "lbMin";
            this.lbMin.Size = new System.Drawing.Size(242, 30);
            this.lbMin.Text = "Min";
            this.lbMin.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbMin.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btMapName
            // 
            this.btMapName.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btMapName.DisabledBackColor = System.Drawing.Color.Empty;
            this.btMapName.DisabledColor = System.Drawing.Color.Empty;
            this.btMapName.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btMapName.ForeColor = System.Drawing.Color.White;
            this.btMapName.Location = new System.Drawing.Point(20, 29);
            this.btMapName.Name = "btMapName";
            this.btMapName.Size = new System.Drawing.Size(239, 50);
            this.btMapName.TabIndex = 25;
            this.btMapName.Text = "Not Mapped";
            this.btMapName.Click += new System.EventHandler(this.btMapName_Click);
            // 
            // lbMap
            // 
            this.lbMap.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMap.BackColor = System.Drawing.Color.Transparent;
            this.lbMap.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbMap.Location = new System.Drawing.Point(20, 1);
            this.lbMap.Name = "lbMap";
            this.lbMap.Size = new System.Drawing.Size(239, 30);
            this.lbMap.Text = "Signal Output";
            this.lbMap.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbMap.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbType
            // 
            this.lbType.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbType.BackColor = System.Drawing.Color.Transparent;
            this.lbType.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbType.Location = new System.Drawing.Point(20, 1);
            this.lbType.Name = "lbType";
            this.lbType.Size = new System.Drawing.Size(239, 30);
            this.lbType.Text = "Calibration Type";
            this.lbType.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbType.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btType
            // 
            this.btType.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btType.DisabledBackColor = System.Drawing.Color.Empty;
            this.btType.DisabledColor = System.Drawing.Color.Empty;
            this.btType.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btType.ForeColor = System.Drawing.Color.White;
            this.btType.Location = new System.Drawing.Point(20, 29);
            this.btType.Name = "btType";
            this.btType.Size = new System.Drawing.Size(239, 50);
            this.btType.TabIndex = 45;
            this.btType.Text = "Type";
            this.btType.Click += new System.EventHandler(this.btType_Click);
            // 
            // lbRange
            // 
            this.lbRange.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbRange.BackColor = System.Drawing.Color.Transparent;
            this.lbRange.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbRange.Location = new System.Drawing.Point(20, 1);
            this.lbRange.Name = "lbRange";
            this.lbRange.Size = new System.Drawing.Size(239, 30);
            this.lbRange.Text = "Range";
            this.lbRange.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbRange.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbOverrange
            // 
            this.lbOverrange.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbOverrange.BackColor = System.Drawing.Color.Transparent;
            this.lbOverrange.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbOverrange.Location = new System.Drawing.Point(63, 192);
            this.lbOverrange.Name = "lbOverrange";
            this.lbOverrange.Size = new System.Drawing.Size(165, 33);
            this.lbOverrange.Text = "Allow Overrange ";
            this.lbOverrange.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbOverrange.OnTouch += new System.EventHandler(this.lbOverrange_OnTouch);
            // 
            // lbOffset
            // 
            this.lbOffset.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbOffset.BackColor = System.Drawing.Color.Transparent;
            this.lbOffset.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbOffset.Location = new System.Drawing.Point(20, 92);
            this.lbOffset.Name = "lbOffset";
            this.lbOffset.Size = new System.Drawing.Size(239, 30);
            this.lbOffset.Text = "Recorder Offset";
            this.lbOffset.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbOffset.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // chkOverrange
            // 
            this.chkOverrange.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkOverrange.DisabledColor = System.Drawing.Color.Empty;
            this.chkOverrange.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkOverrange.ForeColor = System.Drawing.Color.Transparent;
            this.chkOverrange.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkOverrange.ImageCheckedDesignerOnly")));
            this.chkOverrange.ImageFileChecked = "Icons\\checked.png";
            this.chkOverrange.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkOverrange.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkOverrange.ImageUncheckedDesignerOnly")));
            this.chkOverrange.Location = new System.Drawing.Point(20, 192);
            this.chkOverrange.Name = "chkOverrange";
            this.chkOverrange.Size = new System.Drawing.Size(37, 37);
            this.chkOverrange.TabIndex = 36;
            this.chkOverrange.Text = "";
            this.chkOverrange.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkOverrange_MouseDown);
            // 
            // btOffset
            // 
            this.btOffset.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btOffset.DisabledBackColor = System.Drawing.Color.Empty;
            this.btOffset.DisabledColor = System.Drawing.Color.Empty;
            this.btOffset.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btOffset.ForeColor = System.Drawing.Color.White;
            this.btOffset.Location = new System.Drawing.Point(20, 121);
            this.btOffset.Name = "btOffset";
            this.btOffset.Size = new System.Drawing.Size(239, 50);
            this.btOffset.TabIndex = 30;
            this.btOffset.Text = "Offset";
            this.btOffset.Click += new System.EventHandler(this.btOffset_Click);
            // 
            // btRange
            // 
            this.btRange.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btRange.DisabledBackColor = System.Drawing.Color.Empty;
            this.btRange.DisabledColor = System.Drawing.Color.Empty;
            this.btRange.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btRange.ForeColor = System.Drawing.Color.White;
            this.btRange.Location = new System.Drawing.Point(20, 30);
            this.btRange.Name = "btRange";
            this.btRange.Size = new System.Drawing.Size(239, 50);
            this.btRange.TabIndex = 29;
            this.btRange.Text = "Range";
            this.btRange.Click += new System.EventHandler(this.btRange_Click);
            // 
            // panelRange
            // 
            this.panelRange.BorderColor = System.Drawing.Color.Black;
            this.panelRange.Controls.Add(this.lbOverrange);
            this.panelRange.Controls.Add(this.btOffset);
            this.panelRange.Controls.Add(this.btRange);
            this.panelRange.Controls.Add(this.lbRange);
            this.panelRange.Controls.Add(this.chkOverrange);
            this.panelRange.Controls.Add(this.lbOffset);
            this.panelRange.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panelRange.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelRange.Location = new System.Drawing.Point(307, 100);
            this.panelRange.Name = "panelRange";
            this.panelRange.Radius = 20;
            this.panelRange.Size = new System.Drawing.Size(278, 233);
            // 
            // panelType
            // 
            this.panelType.BorderColor = System.Drawing.Color.Black;
            this.panelType.Controls.Add(this.btType);
            this.panelType.Controls.Add(this.lbType);
            this.panelType.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panelType.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelType.Location = new System.Drawing.Point(307, 5);
            this.panelType.Name = "panelType";
            this.panelType.Radius = 20;
            this.panelType.Size = new System.Drawing.Size(278, 89);
            // 
            // panelMap
            // 
            this.panelMap.BorderColor = System.Drawing.Color.Black;
            this.panelMap.Controls.Add(this.btMapName);
            this.panelMap.Controls.Add(this.lbMap);
            this.panelMap.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panelMap.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelMap.Location = new System.Drawing.Point(12, 5);
            this.panelMap.Name = "panelMap";
            this.panelMap.Radius = 20;
            this.panelMap.Size = new System.Drawing.Size(278, 89);
            // 
            // AnalogOutputsScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelMap);
            this.Controls.Add(this.panelType);
            this.Controls.Add(this.panelRange);
            this.Controls.Add(this.panelEU);
            this.Controls.Add(this.btApply);
            this.Name = "AnalogOutputsScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelEU.ResumeLayout(false);
            this.hmiRoundPanel1.ResumeLayout(false);
            this.panelRange.ResumeLayout(false);
            this.panelType.ResumeLayout(false);
            this.panelMap.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelCanvas;
        private HmiButton btApply;
        private HmiButton btMin;
        private HmiRoundPanel panelEU;
        private HmiLabel lbMin;
        private HmiLabel lbMap;
        private HmiButton btMax;
        private HmiLabel lbMax;
        private HmiButton btMapName;
        private HmiButton btOffset;
        private HmiButton btRange;
        private HmiLabel lbRange;
        private HmiCheckbox chkOverrange;
        private HmiLabel lbOverrange;
        private HmiLabel lbOffset;
        private HmiLabel lbType;
        private HmiButton btType;
        private HmiRoundPanel panelRange;
        private HmiRoundPanel panelType;
        private HmiRoundPanel hmiRoundPanel1;
        private HmiButton hmiButton1;
        private HmiLabel hmiLabel3;
        private HmiRoundPanel panelMap;
    }
}
