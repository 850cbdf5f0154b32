/*
 * Panel for the HMI that holds HMI controls stacked in one centered spot, showing at most one of
 * them at a time and keeping the shown one in Tag. ZStackHmiControl adds a control hidden, clamped
 * to the panel and centered. ShowHmiControl and HideAllHmiControls switch the visible one and
 * leave other kinds of child controls alone. OnPaint draws a border inset by the line width plus
 * the line spacing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls
{
    public class HmiPanel : BeeMobile.TransparentControls.TPanel, IHmiControl
    {
        #region Constants

        private static class Default
        {
            public const int BorderLineWidth = 1;
            public const int BorderLineSpace = 0;
            public const int HorizontalSpacing = 25;
            public static Color TitleColor = Color.White;
        }
        #endregion

        private int borderLineWidth = Default.BorderLineWidth;
        private int borderLineSpace = Default.BorderLineSpace;

        public int BorderLineWidth
        {
            get { return borderLineWidth; }
            // A change repaints the panel so the border moves or resizes at once; setting the same
            // value does nothing.
            set { if (borderLineWidth != value) { borderLineWidth = value; Invalidate(); } }
        }

        public int BorderLineSpace
        {
            get { return borderLineSpace; }
            set { if (borderLineSpace != value) { borderLineSpace = value; Invalidate(); } }
        }

        public void ShowHmiControl(IHmiControl targetHmiCtl)
        {
            SuspendLayout();
            foreach (Control ctl in Controls)
            {
                if (ctl is IHmiControl)
                {
                    // The matching control is shown, enabled, brought to the front and stored in
                    // Tag; every other HMI child is hidden and disabled. If the target is not a
                    // child, every HMI child ends up hidden and Tag is not changed.
                    if (ctl == (Control)targetHmiCtl)
                    {
                        ctl.Visible = ctl.Enabled = true;
                        ctl.BringToFront();
                        Tag = ctl;
                    }
                    else
                        ctl.Visible = ctl.Enabled = false;
                }
            }
            ResumeLayout();
        }

        public void HideAllHmiControls()
        {
            SuspendLayout();
            foreach (Control ctl in Controls)
            {
                if (ctl is IHmiControl)
                    ctl.Visible = ctl.Enabled = false;
            }
            // Clearing Tag shows that no stacked control is visible now.
            Tag = null;
            ResumeLayout();
        }

        public void ZStackHmiControl(IHmiControl hmiCtl)
        {
            Control ctl = (Control)hmiCtl;
            Controls.Add(ctl);
            // For example, in a 400×300 panel with the default border (space 1), a 500×200 control
            // is clamped to 399×200 and placed at (0, 50).
            int space = BorderLineWidth + BorderLineSpace;
            int width = ctl.Width;
            if (ctl.Width > (Width - space))
                width = (Width - space);
            int height = ctl.Height;
            if (ctl.Height > (Height - space))
                height = (Height - space);
            ctl.Size = new Size(width, height);
            ctl.Location = new Point((Width - ctl.Width) / 2, (Height - ctl.Height) / 2);
            // Newly added controls start hidden and disabled until ShowHmiControl selects them.
            ctl.Visible = ctl.Enabled = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                if (borderLineWidth > 0)
                {
                    using (var pen = new Pen(this.ForeColor, borderLineWidth))
                    {
                        int space = borderLineWidth + borderLineSpace;
                        // With the default width of 1 and spacing of 0, the rectangle starts at
                        // (1,1) and is two pixels smaller than the panel in each direction.
                        e.Graphics.DrawRectangle(pen, space, space, Width - 2 * space, Height - 2 * space);
                    }
                }
            }
            finally
            {
                // Base painting runs in finally, so the rest of the panel is still drawn if the
                // border drawing throws.
                base.OnPaint(e);
            }
        }
    }
}
