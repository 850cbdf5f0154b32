/*
 * Shows a tag's value, name and units stacked in a black panel, read-only. Setting Tag copies all
 * three texts once. Later only the value changes, and only when a caller invokes UpdateValue,
 * because no tag events are subscribed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Cylavel.Common;
using System.ComponentModel;

namespace Cylavel.HMI.Controls.Widgets
{
    public class TagValueWidget : HmiWidget
    {
        #region Members
        private ITag m_Tag;
        private System.ComponentModel.IContainer components;
        private Cylavel.HMI.Controls.Widgets.Controls.LabelTag labelValue;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Panel panelCenter;
        private System.Windows.Forms.Label labelUnit;
        #endregion

        #region Constructor
        public TagValueWidget()
        {
            // The placeholder texts set by InitializeComponent are cleared, so a widget with no
            // tag shows blank.
            InitializeComponent();

            labelName.Text = string.Empty;
            labelValue.Text = string.Empty;
            labelUnit.Text = string.Empty;
        }

        #endregion

        #region Properties
        public ITag Tag
        {
            get { return m_Tag; }
            // Assigning null stores it but keeps the texts of the previous tag on screen.
            set
            {
                m_Tag = value;

                if (m_Tag != null)
                {
                    labelUnit.Text = m_Tag.Units;
                    labelName.Text = m_Tag.HmiLabel;
                    labelValue.Text = m_Tag.HmiValueStr;
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Only the value text is refreshed; name and units stay as they were at the last Tag set.
        /// </summary>
        public void UpdateValue()
        {
            if (m_Tag != null)
                labelValue.Text = m_Tag.HmiValueStr;
        }
        #endregion

        #region Other Methods
        /// <summary>
        /// Capitalises each underscore-separated section and joins them with spaces, e.g.
        /// "BOX_TEMP" becomes "Box Temp". An empty section, as in "A__B" or an empty string, makes
        /// Substring(0, 1) throw.
        /// </summary>
        private string cleanName(string n) {
            string[] sections=   n.Split('_');
            for (int i = 0; i < sections.Length; i++) {
                sections[i] = sections[i].Substring(0, 1).ToUpper() + sections[i].Substring(1).ToLower();
            }
            return string.Join(" ", sections);
        }
        #endregion


        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.labelValue = new Cylavel.HMI.Controls.Widgets.Controls.LabelTag();
            this.labelName = new System.Windows.Forms.Label();
            this.panelCenter = new System.Windows.Forms.Panel();
            this.labelUnit = new System.Windows.Forms.Label();
            this.panelCenter.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelValue
            // 
            this.labelValue.BackColor = System.Drawing.Color.Black;
            this.labelValue.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Regular);
            this.labelValue.ForeColor = System.Drawing.Color.Lime;
            this.labelValue.Location = new System.Drawing.Point(0, 0);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(160, 32);
            this.labelValue.Text = "0.0000";
            this.labelValue.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelName
            // 
            this.labelName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelName.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.labelName.ForeColor = System.Drawing.Color.White;
            this.labelName.Location = new System.Drawing.Point(0, 32);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(163, 27);
            this.labelName.Text = "Box Temp";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelCenter
            // 
            this.panelCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelCenter.BackColor = System.Drawing.Color.Black;
            this.panelCenter.Controls.Add(this.labelName);
            this.panelCenter.Controls.Add(this.labelUnit);
            this.panelCenter.Controls.Add(this.labelValue);
            this.panelCenter.Location = new System.Drawing.Point(4, 3);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Size = new System.Drawing.Size(163, 87);
            // 
            // labelUnit
            // 
            this.labelUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelUnit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelUnit.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.labelUnit.ForeColor = System.Drawing.Color.White;
            this.labelUnit.Location = new System.Drawing.Point(0, 59);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(163, 30);
            this.labelUnit.Text = "(DDDD)";
            this.labelUnit.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // TagValueWidget
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.DimGray;
            this.Controls.Add(this.panelCenter);
            this.Name = "TagValueWidget";
            this.Size = new System.Drawing.Size(170, 93);
            this.panelCenter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
