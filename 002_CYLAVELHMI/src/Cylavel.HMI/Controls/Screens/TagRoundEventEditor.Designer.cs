namespace Cylavel.HMI.Controls.Screens
{
    partial class TagRoundEventEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TagRoundEventEditor));
            this.panelInfo = new HmiRoundPanel();
            this.lbLowUnits = new HmiLabel();
            this.lbHighUnits = new HmiLabel();
            this.chkVisible = new HmiCheckbox();
            this.lbVisible = new HmiLabel();
            this.chkEnabled = new HmiCheckbox();
            this.lbEnabled = new HmiLabel();
            this.lbLatching = new HmiLabel();
            this.chkLatching = new HmiCheckbox();
            this.lbName = new HmiLabel();
            this.textName = new HmiRoundTextBox();
            this.lbDescription = new HmiLabel();
            this.textDescription = new HmiRoundMultilineTextBox();
            this.lbTriggerTag = new HmiLabel();
            this.textTriggerTag = new HmiRoundTextBox();
            this.lbCondition = new HmiLabel();
            this.textCondition = new HmiRoundTextBox();
            this.lbThresholdLow = new HmiLabel();
            this.textThresholdLow = new HmiRoundTextBox();
            this.lbThresholdHigh = new HmiLabel();
            this.textThresholdHigh = new HmiRoundTextBox();
            this.buttonEditDone = new HmiButton();
            this.buttonEditCancel = new HmiButton();
            this.panelInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelInfo
            // 
            this.panelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelInfo.Controls.Add(this.lbLowUnits);
            this.panelInfo.Controls.Add(this.lbHighUnits);
            this.panelInfo.Controls.Add(this.chkVisible);
            this.panelInfo.Controls.Add(this.lbVisible);
            this.panelInfo.Controls.Add(this.chkEnabled);
            this.panelInfo.Controls.Add(this.lbEnabled);
            this.panelInfo.Controls.Add(this.lbLatching);
            this.panelInfo.Controls.Add(this.chkLatching);
            this.panelInfo.Controls.Add(this.lbName);
            this.panelInfo.Controls.Add(this.textName);
            this.panelInfo.Controls.Add(this.lbDescription);
            this.panelInfo.Controls.Add(this.textDescription);
            this.panelInfo.Controls.Add(this.lbTriggerTag);
            this.panelInfo.Controls.Add(this.textTriggerTag);
            this.panelInfo.Controls.Add(this.lbCondition);
            this.panelInfo.Controls.Add(this.textCondition);
            this.panelInfo.Controls.Add(this.lbThresholdLow);
            this.panelInfo.Controls.Add(this.textThresholdLow);
            this.panelInfo.Controls.Add(this.lbThresholdHigh);
            this.panelInfo.Controls.Add(this.textThresholdHigh);
            this.panelInfo.Location = new System.Drawing.Point(12, 17);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(572, 312);
            // 
            // lbLowUnits
            // 
            this.lbLowUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbLowUnits.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbLowUnits.Location = new System.Drawing.Point(230, 262);
            this.lbLowUnits.Name = "lbLowUnits";
            this.lbLowUnits.Size = new System.Drawing.Size(75, 35);
            this.lbLowUnits.Text = "";
            this.lbLowUnits.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // lbHighUnits
            // 
            this.lbHighUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbHighUnits.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbHighUnits.Location = new System.Drawing.Point(494, 262);
            this.lbHighUnits.Name = "lbHighUnits";
            this.lbHighUnits.Size = new System.Drawing.Size(75, 35);
            this.lbHighUnits.Text = "";
            this.lbHighUnits.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // chkVisible
            // 
            this.chkVisible.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkVisible.DisabledColor = System.Drawing.Color.Empty;
            this.chkVisible.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkVisible.ForeColor = System.Drawing.Color.White;
            this.chkVisible.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkVisible.ImageCheckedDesignerOnly")));
            this.chkVisible.ImageFileChecked = "Icons\\checked.png";
            this.chkVisible.ImageFileCheckedDisabled = "Icons\\checked.png";
            this.chkVisible.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkVisible.ImageFileUncheckedDisabled = "Icons\\unchecked.png";
            this.chkVisible.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkVisible.ImageUncheckedDesignerOnly")));
            this.chkVisible.Location = new System.Drawing.Point(323, 140);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(37, 35);
            this.chkVisible.TabIndex = 59;
            this.chkVisible.Text = "";
            this.chkVisible.CheckStateChanged += new System.EventHandler(this.chkVisible_CheckStateChanged);
            // 
            // lbVisible
            // 
            this.lbVisible.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbVisible.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbVisible.Location = new System.Drawing.Point(219, 141);
            this.lbVisible.Name = "lbVisible";
            this.lbVisible.Size = new System.Drawing.Size(98, 35);
            this.lbVisible.Text = "Visible";
            this.lbVisible.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbVisible.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // chkEnabled
            // 
            this.chkEnabled.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkEnabled.DisabledColor = System.Drawing.Color.Empty;
            this.chkEnabled.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkEnabled.ForeColor = System.Drawing.Color.White;
            this.chkEnabled.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkEnabled.ImageCheckedDesignerOnly")));
            this.chkEnabled.ImageFileChecked = "Icons\\checked.png";
            this.chkEnabled.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkEnabled.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkEnabled.ImageUncheckedDesignerOnly")));
            this.chkEnabled.Location = new System.Drawing.Point(127, 140);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(37, 35);
            this.chkEnabled.TabIndex = 56;
            this.chkEnabled.Text = "";
            this.chkEnabled.CheckStateChanged += new System.EventHandler(this.chkEnabled_CheckStateChanged);
            // 
            // lbEnabled
            // 
            this.lbEnabled.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbEnabled.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbEnabled.Location = new System.Drawing.Point(-5, 140);
            this.lbEnabled.Name = "lbEnabled";
            this.lbEnabled.Size = new System.Drawing.Size(126, 35);
            this.lbEnabled.Text = "Enabled";
            this.lbEnabled.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbEnabled.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // lbLatching
            // 
            this.lbLatching.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbLatching.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbLatching.Location = new System.Drawing.Point(412, 140);
            this.lbLatching.Name = "lbLatching";
            this.lbLatching.Size = new System.Drawing.Size(98, 35);
            this.lbLatching.Text = "Latching";
            this.lbLatching.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbLatching.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // chkLatching
            // 
            this.chkLatching.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkLatching.DisabledColor = System.Drawing.Color.Empty;
            this.chkLatching.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkLatching.ForeColor = System.Drawing.Color.White;
            this.chkLatching.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkLatching.ImageCheckedDesignerOnly")));
            this.chkLatching.ImageFileChecked = "Icons\\checked.png";
            this.chkLatching.ImageFileCheckedDisabled = "Icons\\checked.png";
            this.chkLatching.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkLatching.ImageFileUncheckedDisabled = "Icons\\unchecked.png";
            this.chkLatching.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkLatching.ImageUncheckedDesignerOnly")));
            this.chkLatching.Location = new System.Drawing.Point(516, 140);
            this.chkLatching.Name = "chkLatching";
            this.chkLatching.Size = new System.Drawing.Size(37, 35);
            this.chkLatching.TabIndex = 47;
            this.chkLatching.Text = "";
            this.chkLatching.CheckStateChanged += new System.EventHandler(this.chkLatching_CheckStateChanged);
            // 
            // lbName
            // 
            this.lbName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbName.Location = new System.Drawing.Point(-5, 15);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(126, 35);
            this.lbName.Text = "Name";
            this.lbName.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbName.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // textName
            // 
            this.textName.BackColor = System.Drawing.Color.White;
            this.textName.DisabledBackColor = System.Drawing.Color.Empty;
            this.textName.DisabledColor = System.Drawing.Color.Empty;
            this.textName.Enabled = true;
            this.textName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textName.Location = new System.Drawing.Point(127, 15);
            this.textName.Name = "textName";
            this.textName.ShadowText = "Enter name...";
            this.textName.Size = new System.Drawing.Size(400, 35);
            this.textName.TabIndex = 29;
            this.textName.Click += new System.EventHandler(this.textName_OnTouch);
            // 
            // lbDescription
            // 
            this.lbDescription.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDescription.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbDescription.Location = new System.Drawing.Point(-5, 56);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(126, 35);
            this.lbDescription.Text = "Description";
            this.lbDescription.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDescription.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // textDescription
            // 
            this.textDescription.BackColor = System.Drawing.Color.White;
            this.textDescription.BorderColor = System.Drawing.Color.FromArgb(140, 134, 132);
            this.textDescription.DisabledBackColor = System.Drawing.Color.Empty;
            this.textDescription.DisabledColor = System.Drawing.Color.Empty;
            this.textDescription.Enabled = true;
            this.textDescription.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textDescription.GradientBackground.Color4 = System.Drawing.Color.White;
            this.textDescription.Location = new System.Drawing.Point(127, 55);
            this.textDescription.Name = "textDescription";
            this.textDescription.OpacityPercent = ((byte)(80));
            this.textDescription.Radius = 12;
            this.textDescription.Size = new System.Drawing.Size(400, 80);
            this.textDescription.TabIndex = 30;
            this.textDescription.Click += new System.EventHandler(this.textDescription_OnTouch);
            // 
            // lbTriggerTag
            // 
            this.lbTriggerTag.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTriggerTag.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbTriggerTag.Location = new System.Drawing.Point(3, 181);
            this.lbTriggerTag.Name = "lbTriggerTag";
            this.lbTriggerTag.Size = new System.Drawing.Size(118, 35);
            this.lbTriggerTag.Text = "Trigger Tag";
            this.lbTriggerTag.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbTriggerTag.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // textTriggerTag
            // 
            this.textTriggerTag.BackColor = System.Drawing.Color.White;
            this.textTriggerTag.DisabledBackColor = System.Drawing.Color.Empty;
            this.textTriggerTag.DisabledColor = System.Drawing.Color.Empty;
            this.textTriggerTag.Enabled = true;
            this.textTriggerTag.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textTriggerTag.Location = new System.Drawing.Point(127, 182);
            this.textTriggerTag.Name = "textTrigger";
            this.textTriggerTag.ShadowText = "Select tag...";
            this.textTriggerTag.Size = new System.Drawing.Size(400, 35);
            this.textTriggerTag.TabIndex = 31;
            this.textTriggerTag.Click += new System.EventHandler(this.textTrigger_OnTouch);
            // 
            // lbCondition
            // 
            this.lbCondition.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbCondition.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbCondition.Location = new System.Drawing.Point(-5, 221);
            this.lbCondition.Name = "lbCondition";
            this.lbCondition.Size = new System.Drawing.Size(126, 35);
            this.lbCondition.Text = "Condition";
            this.lbCondition.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbCondition.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // textCondition
            // 
            this.textCondition.BackColor = System.Drawing.Color.White;
            this.textCondition.DisabledBackColor = System.Drawing.Color.Empty;
            this.textCondition.DisabledColor = System.Drawing.Color.Empty;
            this.textCondition.Enabled = true;
            this.textCondition.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textCondition.Location = new System.Drawing.Point(127, 222);
            this.textCondition.Name = "textCondition";
            this.textCondition.ShadowText = "Select condition...";
            this.textCondition.Size = new System.Drawing.Size(400, 35);
            this.textCondition.TabIndex = 44;
            this.textCondition.Click += new System.EventHandler(this.textCondition_OnTouch);
            // 
            // lbThresholdLow
            // 
            this.lbThresholdLow.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbThresholdLow.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbThresholdLow.Location = new System.Drawing.Point(-5, 262);
            this.lbThresholdLow.Name = "lbThresholdLow";
            this.lbThresholdLow.Size = new System.Drawing.Size(126, 35);
            this.lbThresholdLow.Text = "Low";
            this.lbThresholdLow.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbThresholdLow.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // textThresholdLow
            // 
            this.textThresholdLow.BackColor = System.Drawing.Color.White;
            this.textThresholdLow.DisabledBackColor = System.Drawing.Color.Empty;
            this.textThresholdLow.DisabledColor = System.Drawing.Color.Empty;
            this.textThresholdLow.Enabled = true;
            this.textThresholdLow.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textThresholdLow.Location = new System.Drawing.Point(127, 262);
            this.textThresholdLow.Name = "textThreshold";
            this.textThresholdLow.ShadowText = "Value...";
            this.textThresholdLow.Size = new System.Drawing.Size(100, 35);
            this.textThresholdLow.TabIndex = 38;
            this.textThresholdLow.Click += new System.EventHandler(this.textThresholdLow_OnTouch);
            // 
            // lbThresholdHigh
            // 
            this.lbThresholdHigh.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbThresholdHigh.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbThresholdHigh.Location = new System.Drawing.Point(311, 262);
            this.lbThresholdHigh.Name = "lbThresholdHigh";
            this.lbThresholdHigh.Size = new System.Drawing.Size(66, 35);
            this.lbThresholdHigh.Text = "High";
            this.lbThresholdHigh.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbThresholdHigh.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // textThresholdHigh
            // 
            this.textThresholdHigh.BackColor = System.Drawing.Color.White;
            this.textThresholdHigh.DisabledBackColor = System.Drawing.Color.Empty;
            this.textThresholdHigh.DisabledColor = System.Drawing.Color.Empty;
            this.textThresholdHigh.Enabled = true;
            this.textThresholdHigh.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textThresholdHigh.Location = new System.Drawing.Point(385, 262);
            this.textThresholdHigh.Name = "textThreshold";
            this.textThresholdHigh.ShadowText = "Value...";
            this.textThresholdHigh.Size = new System.Drawing.Size(100, 35);
            this.textThresholdHigh.TabIndex = 38;
            this.textThresholdHigh.Click += new System.EventHandler(this.textThresholdHigh_OnTouch);
            // 
            // buttonEditDone
            // 
            this.buttonEditDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonEditDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonEditDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.buttonEditDone.DisabledColor = System.Drawing.Color.Empty;
            this.buttonEditDone.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.buttonEditDone.Location = new System.Drawing.Point(242, 348);
            this.buttonEditDone.Name = "buttonEditDone";
            this.buttonEditDone.Size = new System.Drawing.Size(111, 39);
            this.buttonEditDone.TabIndex = 5;
            this.buttonEditDone.Text = "DONE";
            this.buttonEditDone.Click += new System.EventHandler(this.buttonEditDone_Click);
            // 
            // buttonEditCancel
            // 
            this.buttonEditCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonEditCancel.DisabledBackColor = System.Drawing.Color.Empty;
            this.buttonEditCancel.DisabledColor = System.Drawing.Color.Empty;
            this.buttonEditCancel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.buttonEditCancel.Location = new System.Drawing.Point(473, 346);
            this.buttonEditCancel.Name = "buttonEditCancel";
            this.buttonEditCancel.Size = new System.Drawing.Size(111, 39);
            this.buttonEditCancel.TabIndex = 4;
            this.buttonEditCancel.Text = "CANCEL";
            this.buttonEditCancel.Click += new System.EventHandler(this.buttonEditCancel_Click);
            // 
            // TagRoundEventEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.buttonEditDone);
            this.Controls.Add(this.buttonEditCancel);
            this.Controls.Add(this.panelInfo);
            this.Name = "TagRoundEventEditor";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private HmiRoundPanel panelInfo;
        private HmiLabel lbName;
        private HmiRoundTextBox textName;
        private HmiLabel lbDescription;
        private HmiRoundMultilineTextBox textDescription;
        private HmiLabel lbTriggerTag;
        private HmiRoundTextBox textTriggerTag;
        private HmiLabel lbCondition;
        private HmiRoundTextBox textCondition;
        private HmiLabel lbThresholdLow;
        private HmiRoundTextBox textThresholdLow;
        private HmiLabel lbThresholdHigh;
        private HmiRoundTextBox textThresholdHigh;
        private HmiButton buttonEditDone;
        private HmiButton buttonEditCancel;
        private HmiCheckbox chkLatching;
        private HmiLabel lbLatching;
        private HmiLabel lbEnabled;
        private HmiCheckbox chkEnabled;
        private HmiCheckbox chkVisible;
        private HmiLabel lbVisible;
        private HmiLabel lbLowUnits;
        private HmiLabel lbHighUnits;
    }
}
