using System;
using System.Windows.Forms;

using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class LevelScreen : HmiSubScreen
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support 
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LevelScreen));
            this.btDone = new Cylavel.HMI.Controls.HmiButton();
            this.btStepType = new Cylavel.HMI.Controls.HmiButton();
            this.pnlStep = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbAction = new Cylavel.HMI.Controls.HmiLabel();
            this.pnlStatusBlock1 = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbStatusBlock1 = new Cylavel.HMI.Controls.HmiLabel();
            this.chkStatusBlock1 = new Cylavel.HMI.Controls.HmiCheckbox();
            this.btStatusBlock1 = new Cylavel.HMI.Controls.HmiButton();
            this.lbStatusBlock1Enable = new Cylavel.HMI.Controls.HmiLabel();
            this.pnlStatusBlock2 = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbStatusBlock2 = new Cylavel.HMI.Controls.HmiLabel();
            this.chkStatusBlock2 = new Cylavel.HMI.Controls.HmiCheckbox();
            this.btStatusBlock2 = new Cylavel.HMI.Controls.HmiButton();
            this.lbStatusBlock2Enable = new Cylavel.HMI.Controls.HmiLabel();
            this.pnlName = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbNumber = new Cylavel.HMI.Controls.HmiLabel();
            this.btNumber = new Cylavel.HMI.Controls.HmiButton();
            this.pnlStep.SuspendLayout();
            this.pnlStatusBlock1.SuspendLayout();
            this.pnlStatusBlock2.SuspendLayout();
            this.pnlName.SuspendLayout();
            this.SuspendLayout();
            // 
            // btDone
            // 
            this.btDone.DialogResult = new System.Windows.Forms.DialogResult();
            this.btDone.DisabledBackColor = new System.Drawing.Color();
            this.btDone.DisabledColor = new System.Drawing.Color();
            this.btDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDone.Location = new System.Drawing.Point(450, 337);
            this.btDone.Name = "btDone";
            this.btDone.Size = new System.Drawing.Size(120, 50);
            this.btDone.TabIndex = 3;
            this.btDone.Text = "Done";
            this.btDone.Click += new System.EventHandler(this.btDone_Click);
            // 
            // btStepType
            // 
            this.btStepType.DialogResult = new System.Windows.Forms.DialogResult();
            this.btStepType.DisabledBackColor = new System.Drawing.Color();
            this.btStepType.DisabledColor = new System.Drawing.Color();
            this.btStepType.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStepType.ForeColor = System.Drawing.Color.White;
            this.btStepType.Location = new System.Drawing.Point(155, 25);
            this.btStepType.Name = "btStepType";
            this.btStepType.Size = new System.Drawing.Size(287, 50);
            this.btStepType.TabIndex = 49;
            this.btStepType.Text = "Generate";
            this.btStepType.Click += new System.EventHandler(this.btStepType_Click);
            // 
            // pnlStep
            // 
            this.pnlStep.BorderColor = System.Drawing.Color.Black;
            this.pnlStep.Controls.Add(this.lbAction);
            this.pnlStep.Controls.Add(this.btStepType);
            this.pnlStep.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStep.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStep.Location = new System.Drawing.Point(10, 90);
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.Radius = 24;
            this.pnlStep.Size = new System.Drawing.Size(560, 98);
            // 
            // lbAction
            // 
            this.lbAction.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbAction.BackColor = System.Drawing.Color.Transparent;
            this.lbAction.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbAction.Location = new System.Drawing.Point(13, 28);
            this.lbAction.Name = "lbAction";
            this.lbAction.Size = new System.Drawing.Size(136, 43);
            this.lbAction.Text = "Action";
            this.lbAction.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbAction.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlStatusBlock1
            // 
            this.pnlStatusBlock1.BorderColor = System.Drawing.Color.Black;
            this.pnlStatusBlock1.Controls.Add(this.lbStatusBlock1);
            this.pnlStatusBlock1.Controls.Add(this.chkStatusBlock1);
            this.pnlStatusBlock1.Controls.Add(this.btStatusBlock1);
            this.pnlStatusBlock1.Controls.Add(this.lbStatusBlock1Enable);
            this.pnlStatusBlock1.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStatusBlock1.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStatusBlock1.Location = new System.Drawing.Point(10, 210);
            this.pnlStatusBlock1.Name = "pnlStatusBlock1";
            this.pnlStatusBlock1.Radius = 24;
            this.pnlStatusBlock1.Size = new System.Drawing.Size(268, 116);
            // 
            // lbStatusBlock1
            // 
            this.lbStatusBlock1.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatusBlock1.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusBlock1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusBlock1.Location = new System.Drawing.Point(3, 7);
            this.lbStatusBlock1.Name = "lbStatusBlock1";
            this.lbStatusBlock1.Size = new System.Drawing.Size(260, 43);
            this.lbStatusBlock1.Text = "Status Block1";
            this.lbStatusBlock1.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbStatusBlock1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // chkStatusBlock1
            // 
            this.chkStatusBlock1.DisabledBackColor = new System.Drawing.Color();
            this.chkStatusBlock1.DisabledColor = new System.Drawing.Color();
            this.chkStatusBlock1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkStatusBlock1.ForeColor = System.Drawing.Color.Transparent;
            this.chkStatusBlock1.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkStatusBlock1.ImageCheckedDesignerOnly")));
            this.chkStatusBlock1.ImageFileChecked = "Icons\\checked.png";
            this.chkStatusBlock1.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkStatusBlock1.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkStatusBlock1.ImageUncheckedDesignerOnly")));
            this.chkStatusBlock1.Location = new System.Drawing.Point(13, 64);
            this.chkStatusBlock1.Name = "chkStatusBlock1";
            this.chkStatusBlock1.Size = new System.Drawing.Size(37, 37);
            this.chkStatusBlock1.TabIndex = 51;
            this.chkStatusBlock1.Text = "";
            this.chkStatusBlock1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkStatusBlock1_MouseDown);
            // 
            // btStatusBlock1
            // 
            this.btStatusBlock1.DialogResult = new System.Windows.Forms.DialogResult();
            this.btStatusBlock1.DisabledBackColor = new System.Drawing.Color();
            this.btStatusBlock1.DisabledColor = new System.Drawing.Color();
            this.btStatusBlock1.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStatusBlock1.ForeColor = System.Drawing.Color.White;
            this.btStatusBlock1.Location = new System.Drawing.Point(155, 57);
            this.btStatusBlock1.Name = "btStatusBlock1";
            this.btStatusBlock1.Size = new System.Drawing.Size(100, 50);
            this.btStatusBlock1.TabIndex = 49;
            this.btStatusBlock1.Text = "Edit";
            this.btStatusBlock1.Click += new System.EventHandler(this.btStatusBlock1_Click);
            // 
            // lbStatusBlock1Enable
            // 
            this.lbStatusBlock1Enable.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatusBlock1Enable.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusBlock1Enable.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbStatusBlock1Enable.Location = new System.Drawing.Point(50, 61);
            this.lbStatusBlock1Enable.Name = "lbStatusBlock1Enable";
            this.lbStatusBlock1Enable.Size = new System.Drawing.Size(100, 43);
            this.lbStatusBlock1Enable.Text = "Enable";
            this.lbStatusBlock1Enable.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbStatusBlock1Enable.OnTouch += new System.EventHandler(this.lbStatusBlock1_OnTouch);
            // 
            // pnlStatusBlock2
            // 
            this.pnlStatusBlock2.BorderColor = System.Drawing.Color.Black;
            this.pnlStatusBlock2.Controls.Add(this.lbStatusBlock2);
            this.pnlStatusBlock2.Controls.Add(this.chkStatusBlock2);
            this.pnlStatusBlock2.Controls.Add(this.btStatusBlock2);
            this.pnlStatusBlock2.Controls.Add(this.lbStatusBlock2Enable);
            this.pnlStatusBlock2.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStatusBlock2.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStatusBlock2.Location = new System.Drawing.Point(302, 210);
            this.pnlStatusBlock2.Name = "pnlStatusBlock2";
            this.pnlStatusBlock2.Radius = 24;
            this.pnlStatusBlock2.Size = new System.Drawing.Size(268, 116);
            // 
            // lbStatusBlock2
            // 
            this.lbStatusBlock2.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatusBlock2.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusBlock2.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusBlock2.Location = new System.Drawing.Point(3, 7);
            this.lbStatusBlock2.Name = "lbStatusBlock2";
            this.lbStatusBlock2.Size = new System.Drawing.Size(260, 43);
            this.lbStatusBlock2.Text = "Status Block2";
            this.lbStatusBlock2.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbStatusBlock2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // chkStatusBlock2
            // 
            this.chkStatusBlock2.DisabledBackColor = new System.Drawing.Color();
            this.chkStatusBlock2.DisabledColor = new System.Drawing.Color();
            this.chkStatusBlock2.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkStatusBlock2.ForeColor = System.Drawing.Color.Transparent;
            this.chkStatusBlock2.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkStatusBlock2.ImageCheckedDesignerOnly")));
            this.chkStatusBlock2.ImageFileChecked = "Icons\\checked.png";
            this.chkStatusBlock2.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkStatusBlock2.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkStatusBlock2.ImageUncheckedDesignerOnly")));
            this.chkStatusBlock2.Location = new System.Drawing.Point(13, 64);
            this.chkStatusBlock2.Name = "chkStatusBlock2";
            this.chkStatusBlock2.Size = new System.Drawing.Size(37, 37);
            this.chkStatusBlock2.TabIndex = 51;
            this.chkStatusBlock2.Text = "";
            this.chkStatusBlock2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkStatusBlock2_MouseDown);
            // 
            // btStatusBlock2
            // 
            this.btStatusBlock2.DialogResult = new System.Windows.Forms.DialogResult();
            this.btStatusBlock2.DisabledBackColor = new System.Drawing.Color();
            this.btStatusBlock2.DisabledColor = new System.Drawing.Color();
            this.btStatusBlock2.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStatusBlock2.ForeColor = System.Drawing.Color.White;
            this.btStatusBlock2.Location = new System.Drawing.Point(155, 57);
            this.btStatusBlock2.Name = "btStatusBlock2";
            this.btStatusBlock2.Size = new System.Drawing.Size(100, 50);
            this.btStatusBlock2.TabIndex = 49;
            this.btStatusBlock2.Text = "Edit";
            this.btStatusBlock2.Click += new System.EventHandler(this.btStatusBlock2_Click);
            // 
            // lbStatusBlock2Enable
            // 
            this.lbStatusBlock2Enable.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatusBlock2Enable.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusBlock2Enable.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbStatusBlock2Enable.Location = new System.Drawing.Point(50, 61);
            this.lbStatusBlock2Enable.Name = "lbStatusBlock2Enable";
            this.lbStatusBlock2Enable.Size = new System.Drawing.Size(100, 43);
            this.lbStatusBlock2Enable.Text = "Enable";
            this.lbStatusBlock2Enable.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbStatusBlock2Enable.OnTouch += new System.EventHandler(this.lbStatusBlock2_OnTouch);
            // 
            // pnlName
            // 
            this.pnlName.BorderColor = System.Drawing.Color.Black;
            this.pnlName.Controls.Add(this.lbNumber);
            this.pnlName.Controls.Add(this.btNumber);
            this.pnlName.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlName.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlName.Location = new System.Drawing.Point(13, 3);
            this.pnlName.Name = "pnlName";
            this.pnlName.Radius = 24;
            this.pnlName.Size = new System.Drawing.Size(557, 73);
            // 
            // lbNumber
            // 
            this.lbNumber.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbNumber.BackColor = System.Drawing.Color.Transparent;
            this.lbNumber.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbNumber.Location = new System.Drawing.Point(10, 12);
            this.lbNumber.Name = "lbNumber";
            this.lbNumber.Size = new System.Drawing.Size(136, 50);
            this.lbNumber.Text = "Number";
            this.lbNumber.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbNumber.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btNumber
            // 
            this.btNumber.DialogResult = new System.Windows.Forms.DialogResult();
            this.btNumber.DisabledBackColor = new System.Drawing.Color();
            this.btNumber.DisabledColor = new System.Drawing.Color();
            this.btNumber.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btNumber.ForeColor = System.Drawing.Color.White;
            this.btNumber.Location = new System.Drawing.Point(152, 12);
            this.btNumber.Name = "btNumber";
            this.btNumber.Size = new System.Drawing.Size(287, 50);
            this.btNumber.TabIndex = 49;
            this.btNumber.Text = "00";
            this.btNumber.Click += new System.EventHandler(this.btNumber_Click);
            // 
            // LevelScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlName);
            this.Controls.Add(this.pnlStatusBlock2);
            this.Controls.Add(this.pnlStatusBlock1);
            this.Controls.Add(this.pnlStep);
            this.Controls.Add(this.btDone);
            this.Name = "LevelScreen";
            this.Size = new System.Drawing.Size(582, 390);
            this.pnlStep.ResumeLayout(false);
            this.pnlStatusBlock1.ResumeLayout(false);
            this.pnlStatusBlock2.ResumeLayout(false);
            this.pnlName.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region Controls

        private HmiButton btDone;

        private HmiButton btStepType;
        private HmiRoundPanel pnlStep;

        private HmiRoundPanel pnlStatusBlock1;
        private HmiButton btStatusBlock1;
        private HmiLabel lbStatusBlock1Enable;

        private HmiRoundPanel pnlStatusBlock2;
        private HmiButton btStatusBlock2;
        private HmiLabel lbStatusBlock2Enable;


        private HmiCheckbox chkStatusBlock1;
        private HmiCheckbox chkStatusBlock2;

        private HmiLabel lbAction;
        private HmiLabel lbStatusBlock1;
        private HmiLabel lbStatusBlock2;

        private HmiRoundPanel pnlName;
        private HmiLabel lbNumber;
        private HmiButton btNumber;



        private System.ComponentModel.IContainer components = null;

        #endregion

    }
}
