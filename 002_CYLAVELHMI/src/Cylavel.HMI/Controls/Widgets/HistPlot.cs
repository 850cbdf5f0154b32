/*
 * Draws a bar chart of a slice of an integer list tag. CreateChart stores the HistPlotTag and the
 * shell's chart skin, and UpdateChart copies channels Start..End from the tag's current value into
 * m_Values. OnPaint draws only from that copy, so the chart changes only when UpdateChart is
 * called again; ClearChart drops both and leaves a plain background. The Y axis always has four
 * intervals from StartYAxis, optionally rounded to a tidy step. The X axis gets a tick every
 * MinorXTickSpace channels and a numbered tick every MinorXTicksPerMajor of those.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Tags;
using QCChart2D;

namespace Cylavel.HMI.Controls.Widgets
{
    /// <summary>
    /// Histogram of a span of channels of a TagListInt (the dust sensor's histogram), drawn with GDI+:
    /// one bar per channel, the X axis numbered from StartXVal. The rendering settings of the chart
    /// library it was built on are kept as plain properties.
    /// </summary>
    public class HistPlot : HmiWidget
    {
        /// <summary>
        /// The list tag to plot, the channels start..end it shows and how its axes are laid out.
        /// </summary>
        public class HistPlotTag
        {
            public readonly TagListInt Tag;
            public readonly int Start;
            public readonly int End;
            /// <summary>
            /// The number printed under channel Start; channel i of the slice is labelled StartXVal
            /// + i.
            /// </summary>
            public int StartXVal;
            public int MinorXTickSpace = 1;
            public int MinorXTicksPerMajor = 5;
            public bool FixedYTicks;
            /// <summary>
            /// Bottom of the Y axis. Bars whose value is at or below it get no height.
            /// </summary>
            public double StartYAxis;

            public HistPlotTag(TagListInt tag, int start, int end)
            {
                Tag = tag;
                Start = start;
                End = end;
            }
        }

        HistPlotTag m_Plot;
        int[] m_Values = new int[0];
        IHmiChartSkin m_Skin;

        public HistPlot()
            : base()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// These hold the chart library's rendering settings only; nothing in this class reads
        /// them.
        /// </summary>
        public bool BackgroundDrawEnable { get; set; }
        public bool DoubleBufferEnable { get; set; }
        public bool DrawEnable { get; set; }
        public bool ZOrderSortEnable { get; set; }
        public PreRenderingMode PreRenderingMode { get; set; }
        public RenderingModes RenderingMode { get; set; }
        public PreRenderingMode ResizeMode { get; set; }

        public void CreateChart(HistPlotTag plot, IHmiShell shell)
        {
            m_Plot = plot;
            m_Skin = shell.SkinV2.Screen.Chart;
            UpdateChart();
        }

        /// <summary>
        /// Takes the plotted channels from the tag's current value
        /// </summary>
        public void UpdateChart()
        {
            if (m_Plot != null)
            {
                int[] all = m_Plot.Tag.Value;
                // The requested span is clamped to the array. With 64 channels, Start 2 and End
                // 100 gives end 63 and 62 values. An End before Start yields an empty copy, which
                // OnPaint draws as background only.
                int start = Math.Max(0, m_Plot.Start);
                int end = Math.Min(all.Length - 1, m_Plot.End);
                m_Values = new int[Math.Max(0, end - start + 1)];
                if (m_Values.Length > 0)
                    Array.Copy(all, start, m_Values, 0, m_Values.Length);
            }
            Invalidate();
        }

        public void ClearChart()
        {
            m_Plot = null;
            m_Values = new int[0];
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(m_Skin != null ? m_Skin.Background : BackColor);
            if (m_Plot == null || m_Skin == null || m_Values.Length == 0)
                return;

            // Margins are 44 px on the left for Y labels, 8 px at the top and right, and 22 px
            // below for the X ticks and numbers.
            Rectangle area = new Rectangle(44, 8, Width - 52, Height - 30);
            double lo = m_Plot.StartYAxis;
            double hi = lo;
            foreach (int v in m_Values)
                hi = Math.Max(hi, v);
            // The scale has four equal steps from lo up to the largest value. If no value exceeds
            // lo, the step is 0.25 so the scale never collapses to zero.
            double step = (hi > lo ? hi - lo : 1) / 4;
            if (m_Plot.FixedYTicks)
            {
                // Rounds the step up to a whole multiple of its power of ten. For example, a
                // largest value of 37 over lo 0 gives a step of 9.25, magnitude 1, rounded step 10
                // and an axis top of 40.
                double mag = Math.Pow(10, Math.Floor(Math.Log10(step)));
                step = Math.Ceiling(step / mag) * mag;
            }
            // hi is recomputed so the top grid line matches the possibly rounded step.
            hi = lo + 4 * step;
            float barWidth = (float)area.Width / m_Values.Length;

            using (Pen grid = new Pen(m_Skin.Grid))
            using (Brush text = new SolidBrush(m_Skin.Text))
            using (Brush bar = new SolidBrush(m_Skin.Sets[0]))
            using (Font font = new Font("Tahoma", 8F, FontStyle.Regular))
            using (StringFormat right = new StringFormat())
            using (StringFormat center = new StringFormat())
            {
                right.Alignment = StringAlignment.Far;
                right.LineAlignment = StringAlignment.Center;
                center.Alignment = StringAlignment.Center;
                for (int i = 0; i <= 4; i++)
                {
                    float y = area.Bottom - area.Height * i / 4f;
                    g.DrawLine(grid, area.Left, y, area.Right, y);
                    g.DrawString((lo + step * i).ToString("G4"), font, text, area.Left - 3, y, right);
                }
                for (int i = 0; i < m_Values.Length; i++)
                {
                    // Values above the top are cut to full height. Values below lo give a negative
                    // h and are skipped.
                    float h = (float)((Math.Min(hi, m_Values[i]) - lo) * area.Height / (hi - lo));
                    if (h > 0)
                        g.FillRectangle(bar, area.Left + i * barWidth + 1, area.Bottom - h, Math.Max(1, barWidth - 2), h);
                    if (m_Plot.MinorXTickSpace > 0 && i % m_Plot.MinorXTickSpace == 0)
                    {
                        float x = area.Left + (i + 0.5f) * barWidth;
                        // With the defaults (space 1, five per major), every channel gets a short
                        // tick and channels 0, 5, 10 and so on get a long numbered one. A
                        // MinorXTicksPerMajor below 1 counts as 1.
                        bool major = (i / m_Plot.MinorXTickSpace) % Math.Max(1, m_Plot.MinorXTicksPerMajor) == 0;
                        g.DrawLine(grid, x, area.Bottom, x, area.Bottom + (major ? 6 : 3));
                        if (major)
                            g.DrawString((m_Plot.StartXVal + i).ToString(), font, text, x, area.Bottom + 6, center);
                    }
                }
            }
            base.OnPaint(e);
        }
    }
}
