/*
 * Shows one MFC's name together with the target and actual flow, read from two tags looked up by
 * name, plus the actual tag's units. SetMfc resolves both tags and refreshes the row; later
 * refreshes come only from UpdateValue. Both methods re-run themselves on the UI thread when
 * called from another thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;

namespace Cylavel.HMI.Controls.Widgets
{
    /// <summary>
    /// Calibrator MFC row: the MFC's name, its target flow, its actual flow and the flow units.
    /// </summary>
    public class MfcDisplayWidget : HmiWidget
    {
        ITag m_Target;
        ITag m_Actual;

        private HmiLabel lblName;
        private HmiLabel lblTarget;
        private HmiLabel lblActual;
        private HmiLabel lblUnits;

        public MfcDisplayWidget()
            : base()
        {
            InitializeComponent();
        }

        #region Visual properties

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            // The values and units follow ForeColor; the name keeps its own MfcNameColor.
            set { this.lblTarget.ForeColor = this.lblActual.ForeColor = this.lblUnits.ForeColor = base.ForeColor = value; }
        }

        public Color MfcNameColor
        {
            get { return lblName.ForeColor; }
            set { lblName.ForeColor = value; }
        }

        public Color MfcNameBackColor
        {
            get { return lblName.BackColor; }
            set { lblName.BackColor = value; }
        }

        #endregion

        /// <summary>
        /// Sets the MFC shown
        /// </summary>
        /// <param name="name">name shown</param>
        /// <param name="targetFlow">name of the target flow tag</param>
        /// <param name="actualFlow">name of the actual flow tag</param>
        public void SetMfc(string name, string targetFlow, string actualFlow)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<string, string, string>(SetMfc), new object[] { name, targetFlow, actualFlow });
                return;
            }

            lblName.Text = name;
            // If a lookup throws, neither tag is kept, so the row falls back to dashes instead of
            // showing one flow alone. The failure is logged.
            try
            {
                m_Target = Shell.TagsManager.FindByName(targetFlow);
                m_Actual = Shell.TagsManager.FindByName(actualFlow);
            }
            catch (Exception e)
            {
                m_Target = m_Actual = null;
                Shell.Log.Error(string.Format("Failed to set MfcDisplayWidget flows: {0}", e.Message));
            }
            UpdateValue();
        }

        public void UpdateValue()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(UpdateValue));
                return;
            }

            // Both tags must be found before any value is shown. The units come from the actual
            // flow tag only.
            if (m_Target != null && m_Actual != null)
            {
                lblTarget.Text = m_Target.HmiValueStr;
                lblActual.Text = m_Actual.HmiValueStr;
                lblUnits.Text = m_Actual.Units;
            }
            else
            {
                lblTarget.Text = lblActual.Text = "-----";
                lblUnits.Text = String.Empty;
            }
        }

        private void InitializeComponent()
        {
            this.lblName = new HmiLabel();
            this.lblTarget = new HmiLabel();
            this.lblActual = new HmiLabel();
            this.lblUnits = new HmiLabel();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.BackColor = Color.Transparent;
            this.lblName.Font = new Font("Tahoma", 18F, FontStyle.Regular);
            this.lblName.Location = new Point(5, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(180, 38);
            this.lblName.TextAlignVertical = StringAlignment.Center;
            // 
            // lblTarget
            // 
            this.lblTarget.BackColor = Color.Transparent;
            this.lblTarget.Font = new Font("Arial", 22F, FontStyle.Regular);
            this.lblTarget.Location = new Point(195, 2);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new Size(140, 38);
            this.lblTarget.TextAlignHorizontal = StringAlignment.Far;
            this.lblTarget.TextAlignVertical = StringAlignment.Center;
            // 
            // lblActual
            // 
            this.lblActual.BackColor = Color.Transparent;
            this.lblActual.Font = new Font("Arial", 22F, FontStyle.Regular);
            this.lblActual.Location = new Point(340, 2);
            this.lblActual.Name = "lblActual";
            this.lblActual.Size = new Size(140, 38);
            this.lblActual.TextAlignHorizontal = StringAlignment.Far;
            this.lblActual.TextAlignVertical = StringAlignment.Center;
            // 
            // lblUnits
            // 
            this.lblUnits.BackColor = Color.Transparent;
            this.lblUnits.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lblUnits.Location = new Point(486, 6);
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.Size = new Size(77, 30);
            this.lblUnits.TextAlignVertical = StringAlignment.Center;
            // 
            // MfcDisplayWidget
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.LightGray;
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblTarget);
            this.Controls.Add(this.lblActual);
            this.Controls.Add(this.lblUnits);
            this.Name = "MfcDisplayWidget";
            this.Size = new Size(569, 42);
            this.ResumeLayout(false);
        }
    }
}
