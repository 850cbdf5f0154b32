/*
 * Shows a tag's label, current value and units in a panel whose colour changes while it is
 * touched, and reports a touch as OnUserSelect. Setting Tag fills in the name and units at once.
 * The value label is refreshed only by UpdateValue, which marshals itself onto the UI thread.
 * Mouse events from the widget and from its three labels all feed the same pressed state and click
 * handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;

namespace Cylavel.HMI.Controls.Widgets
{
    /// <summary>
    /// Meter box of the home screens: label, value and units of the tag a HOME_METERn names.
    /// Touching it raises OnUserSelect (the screens then open the tag's real-time plot).
    /// </summary>
    public class MeterWidget : HmiWidget
    {
        ITag m_Tag;
        bool m_Pressed;
        Color m_PanelColor = Color.Black;
        Color m_PressedColor = Color.LightGray;

        private HmiLabel lblName;
        private HmiLabel lblValue;
        private HmiLabel lblUnits;

        public event EventHandler OnUserSelect;

        public MeterWidget()
            : base()
        {
            InitializeComponent();

            // The labels cover most of the widget, so each one is wired too; otherwise touches on
            // the text would neither highlight the panel nor select it.
            foreach (Control c in new Control[] { this, lblName, lblValue, lblUnits })
            {
                c.Click += control_Click;
                c.MouseDown += delegate { setPressed(true); };
                c.MouseUp += delegate { setPressed(false); };
            }
        }

        #region Visual properties

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { this.lblValue.ForeColor = this.lblUnits.ForeColor = base.ForeColor = value; }
        }

        public Color PanelColor
        {
            get { return m_PanelColor; }
            // Invalidate(true) also repaints the transparent child labels, so they redraw over the
            // new panel colour.
            set { m_PanelColor = value; Invalidate(true); }
        }

        public Color PressedColor
        {
            get { return m_PressedColor; }
            // This does not repaint; the new colour shows on the next press.
            set { m_PressedColor = value; }
        }

        public Color NameColor
        {
            get { return lblName.ForeColor; }
            set { lblName.ForeColor = value; }
        }

        #endregion

        /// <summary>
        /// The tag the meter shows
        /// </summary>
        public new ITag Tag
        {
            get { return m_Tag; }
            set
            {
                // Hides Control.Tag. A null tag blanks the name and units and shows dashes for the
                // value.
                m_Tag = value;
                lblName.Text = m_Tag != null ? m_Tag.HmiLabel : string.Empty;
                lblUnits.Text = m_Tag != null ? m_Tag.Units : string.Empty;
                UpdateValue();
            }
        }

        public bool IsTagPlottable
        {
            get { return m_Tag != null && Shell.IsTagPlottable(m_Tag); }
        }

        public void UpdateValue()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(UpdateValue));
                return;
            }

            lblValue.Text = m_Tag != null ? m_Tag.HmiValueStr : "-----";
        }

        void setPressed(bool pressed)
        {
            m_Pressed = pressed;
            Invalidate(true);
        }

        void control_Click(object sender, EventArgs e)
        {
            // Touches on a meter with no tag are ignored.
            if (m_Tag != null)
            {
                try
                {
                    Shell.Access.RestartTimeout();
                }
                finally
                {
                    // Placed in finally so the selection is still raised if restarting the access
                    // timeout throws.
                    EventsHelper.FireEvent(OnUserSelect, this, EventArgs.Empty);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(m_Pressed ? m_PressedColor : m_PanelColor))
            {
                // The fill is inset by 3 px on each side, so a ring of BackColor stays visible
                // around the panel.
                e.Graphics.FillRectangle(brush, Rectangle.Inflate(ClientRectangle, -3, -3));
            }
            base.OnPaint(e);
        }

        private void InitializeComponent()
        {
            this.lblName = new HmiLabel();
            this.lblValue = new HmiLabel();
            this.lblUnits = new HmiLabel();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.BackColor = Color.Transparent;
            this.lblName.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.lblName.ForeColor = Color.White;
            this.lblName.Location = new Point(5, 4);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(160, 22);
            this.lblName.TextAlignHorizontal = StringAlignment.Center;
            this.lblName.TextAlignVertical = StringAlignment.Center;
            // 
            // lblValue
            // 
            this.lblValue.BackColor = Color.Transparent;
            this.lblValue.Font = new Font("Arial", 20F, FontStyle.Regular);
            this.lblValue.ForeColor = Color.Lime;
            this.lblValue.Location = new Point(5, 26);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new Size(105, 40);
            this.lblValue.TextAlignHorizontal = StringAlignment.Far;
            this.lblValue.TextAlignVertical = StringAlignment.Center;
            // 
            // lblUnits
            // 
            this.lblUnits.BackColor = Color.Transparent;
            this.lblUnits.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lblUnits.ForeColor = Color.Lime;
            this.lblUnits.Location = new Point(112, 30);
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.Size = new Size(53, 34);
            this.lblUnits.TextAlignVertical = StringAlignment.Center;
            // 
            // MeterWidget
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.DimGray;
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblUnits);
            this.Name = "MeterWidget";
            this.Size = new Size(170, 70);
            this.ResumeLayout(false);
        }
    }
}
