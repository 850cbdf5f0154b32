/*
 * Plots tag values over time as lines against a left and a right Y axis. StartChart assigns the
 * tags and colours to the two YAxis objects, takes one sample at once and starts a one-second
 * timer. Each tick appends every tag's current value to that tag's own Samples list, capped at
 * MaxSamples, and repaints. OnPaint draws the grid, and then each axis works out its range from
 * its scale and samples and draws its labels, reference lines and traces. StopChart only halts
 * sampling; samples stay in the RTPlotTag objects, so reusing one in a later StartChart continues
 * its history.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using AmcLib.Graph.RTDataGraph;

namespace Cylavel.HMI.Controls.Widgets
{
    /// <summary>
    /// Real-time chart of the values of tags, sampled once a second, against a left and a right Y axis.
    /// Drawn with GDI+; the rendering settings of the chart library it was built on are kept as plain properties.
    /// </summary>
    public class RealTimePlot : Control
    {
        /// <summary>
        /// A tag to plot, with the scale its axis starts with and whether the axis' top / bottom follow the data.
        /// </summary>
        public class RTPlotTag
        {
            public readonly ITag Tag;
            public readonly double Min;
            public readonly double Max;
            public readonly bool AutoScaleMax;
            public readonly bool AutoScaleMin;
            /// <summary>
            /// Rolling history, oldest first. NaN marks a second when the tag's value was not
            /// valid.
            /// </summary>
            internal readonly List<double> Samples = new List<double>();

            public RTPlotTag(ITag tag, double min, double max, bool autoScaleMax, bool autoScaleMin)
            {
                Tag = tag;
                Min = min;
                Max = max;
                AutoScaleMax = autoScaleMax;
                AutoScaleMin = autoScaleMin;
            }
        }

        /// <summary>
        /// One Y axis: its scale, its two reference lines and the tags plotted against it.
        /// </summary>
        public class YAxis
        {
            internal readonly List<RTPlotTag> Tags = new List<RTPlotTag>();
            /// <summary>
            /// Line colours cycle by tag index, and the first colour also colours the axis labels.
            /// </summary>
            internal IList<Color> Colors = new Color[] { Color.Lime };
            private double m_Min;
            /// <summary>
            /// The scale defaults to 0..1 until setAxis copies the first tag's Min and Max.
            /// </summary>
            private double m_Max = 1;
            private bool m_AutoMax;
            private bool m_AutoMin;
            /// <summary>
            /// Two optional horizontal reference lines. A line that is NaN or not shown is not
            /// drawn.
            /// </summary>
            internal double[] Lines = { double.NaN, double.NaN };
            internal bool[] LinesShown = { false, false };

            public void AutoScale(bool max, bool min) { m_AutoMax = max; m_AutoMin = min; }
            public void MinScale(double min) { m_Min = min; }
            public void MaxScale(double max) { m_Max = max; }
            public void ShowLine1(bool show) { LinesShown[0] = show; }
            public void ShowLine2(bool show) { LinesShown[1] = show; }
            public void SetLine1(double value) { Lines[0] = value; }
            public void SetLine2(double value) { Lines[1] = value; }

            /// <summary>
            /// Starts from the fixed scale and, where auto-scaling is on, replaces that end with
            /// the data extreme plus a 5% margin. For example, scale 0..100 with auto max and
            /// samples of 20..40 gives a margin of 1 and a range of 0..41. A flat series at 5 uses
            /// a margin of max(0.25, 0.5) = 0.5.
            /// </summary>
            internal void GetRange(out double lo, out double hi)
            {
                lo = m_Min;
                hi = m_Max;
                double dmin = double.MaxValue, dmax = double.MinValue;
                foreach (RTPlotTag t in Tags)
                {
                    foreach (double v in t.Samples)
                    {
                        if (double.IsNaN(v)) continue;
                        dmin = Math.Min(dmin, v);
                        dmax = Math.Max(dmax, v);
                    }
                }
                // Skipped when there are no valid samples, because dmin then stays above dmax.
                if (dmin <= dmax)
                {
                    double margin = dmax > dmin ? (dmax - dmin) * 0.05 : Math.Max(Math.Abs(dmax) * 0.05, 0.5);
                    if (m_AutoMax) hi = dmax + margin;
                    if (m_AutoMin) lo = dmin - margin;
                }
                // Keeps the span positive so the Y mapping in drawAxis never divides by zero or
                // turns upside down.
                if (!(hi > lo)) hi = lo + 1;
            }
        }

        /// <summary>
        /// At one sample a second this holds five minutes of history, and traces are scaled so this
        /// many samples span the full width.
        /// </summary>
        public const int MaxSamples = 300;

        private Timer m_Timer = new Timer();
        private IHmiChartSkin m_Skin;

        public RealTimePlot() : base()
        {
            LeftYAxis = new YAxis();
            RightYAxis = new YAxis();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            m_Timer.Interval = 1000;
            m_Timer.Tick += m_Timer_Tick;
        }

        public YAxis LeftYAxis { get; private set; }
        public YAxis RightYAxis { get; private set; }

        public bool ShowYAxisLabels { get; set; }
        /// <summary>
        /// These hold the chart library's rendering settings only; nothing in this class reads
        /// them.
        /// </summary>
        public bool BackgroundDrawEnable { get; set; }
        public bool DoubleBufferEnable { get; set; }
        public bool DrawEnable { get; set; }
        public bool ZOrderSortEnable { get; set; }
        public PreRenderingModes PreRenderingMode { get; set; }
        public RenderingModes RenderingMode { get; set; }
        public ResizeModes ResizeMode { get; set; }

        public void StartChart(RTPlotTag left, RTPlotTag right, IHmiShell shell)
        {
            List<RTPlotTag> lefts = new List<RTPlotTag>();
            List<RTPlotTag> rights = new List<RTPlotTag>();
            if (left != null) lefts.Add(left);
            if (right != null) rights.Add(right);
            // A null tag leaves that axis empty, and drawAxis then skips it.
            StartChart(lefts, rights, shell);
        }

        public void StartChart(List<RTPlotTag> left, List<RTPlotTag> right, IHmiShell shell)
        {
            m_Skin = shell.SkinV2.Screen.Chart;
            setAxis(LeftYAxis, left, m_Skin.Sets);
            setAxis(RightYAxis, right, m_Skin.RightSets);
            // Sampling once straight away starts the data before the first tick. A trace needs two
            // points, so lines first appear after the first tick.
            sample();
            m_Timer.Enabled = true;
        }

        public void StopChart()
        {
            m_Timer.Enabled = false;
        }

        private static void setAxis(YAxis axis, List<RTPlotTag> tags, IList<Color> colors)
        {
            axis.Tags.Clear();
            axis.Tags.AddRange(tags);
            axis.Colors = colors;
            // The first tag's scale and auto-scale flags decide the whole axis; any later tags on
            // it share that scale. An empty list keeps the previous scale.
            if (tags.Count > 0)
            {
                axis.MinScale(tags[0].Min);
                axis.MaxScale(tags[0].Max);
                axis.AutoScale(tags[0].AutoScaleMax, tags[0].AutoScaleMin);
            }
        }

        private void sample()
        {
            foreach (YAxis axis in new YAxis[] { LeftYAxis, RightYAxis })
            {
                foreach (RTPlotTag t in axis.Tags)
                {
                    double v;
                    // Double and int tags are read in engineering units; other tags fall back to
                    // ValueAsDouble.
                    if (t.Tag is TagDouble) v = ((TagDouble)t.Tag).EU.Value;
                    else if (t.Tag is TagInt) v = ((TagInt)t.Tag).EU.Value;
                    else v = t.Tag.ValueAsDouble;
                    t.Samples.Add(t.Tag.IsValueValid ? v : double.NaN);
                    // Drops the oldest sample once over the cap, so the list never holds more than
                    // MaxSamples values.
                    if (t.Samples.Count > MaxSamples) t.Samples.RemoveAt(0);
                }
            }
            Invalidate();
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            sample();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            if (m_Skin != null)
            {
                // With labels shown, 80 px is reserved on each side for the left and right axis
                // numbers; otherwise the margin is 4 px.
                int labelWidth = ShowYAxisLabels ? 80 : 4;
                Rectangle area = new Rectangle(labelWidth, 10, Width - 2 * labelWidth, Height - 20);
                using (Pen grid = new Pen(m_Skin.Grid))
                {
                    g.DrawRectangle(grid, area);
                    // Three inner horizontal lines and five inner vertical lines split the area
                    // into a 4 by 6 grid.
                    for (int i = 1; i < 4; i++)
                    {
                        g.DrawLine(grid, area.Left, area.Top + area.Height * i / 4, area.Right, area.Top + area.Height * i / 4);
                    }
                    for (int i = 1; i < 6; i++)
                    {
                        g.DrawLine(grid, area.Left + area.Width * i / 6, area.Top, area.Left + area.Width * i / 6, area.Bottom);
                    }
                }
                drawAxis(g, LeftYAxis, area, true);
                drawAxis(g, RightYAxis, area, false);
            }
            base.OnPaint(e);
        }

        private void drawAxis(Graphics g, YAxis axis, Rectangle area, bool left)
        {
            // An axis with no tags draws nothing, not even its labels.
            if (axis.Tags.Count == 0) return;
            double lo, hi;
            axis.GetRange(out lo, out hi);
            // Maps lo to the bottom of the area and hi to its top.
            Func<double, float> y = v => (float)(area.Bottom - (v - lo) * area.Height / (hi - lo));

            if (ShowYAxisLabels)
            {
                using (Brush text = new SolidBrush(axis.Colors[0]))
                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = left ? StringAlignment.Far : StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    for (int i = 0; i <= 4; i++)
                    {
                        double v = lo + (hi - lo) * i / 4;
                        g.DrawString(v.ToString("G4"), Font, text, left ? area.Left - 4 : area.Right + 4, y(v), sf);
                    }
                }
            }

            // Labels are drawn before clipping because they sit outside the area. The clip cuts
            // reference lines and traces that fall outside the range, and ResetClip lets the other
            // axis draw its labels.
            g.SetClip(area);
            using (Pen line = new Pen(m_Skin.Marker))
            {
                line.DashStyle = DashStyle.Dash;
                for (int i = 0; i < 2; i++)
                {
                    if (axis.LinesShown[i] && !double.IsNaN(axis.Lines[i]))
                    {
                        g.DrawLine(line, area.Left, y(axis.Lines[i]), area.Right, y(axis.Lines[i]));
                    }
                }
            }
            for (int k = 0; k < axis.Tags.Count; k++)
            {
                List<double> samples = axis.Tags[k].Samples;
                List<PointF> points = new List<PointF>();
                for (int j = 0; j < samples.Count; j++)
                {
                    if (double.IsNaN(samples[j])) continue;
                    // The newest sample sits at the right edge, and each older one is area.Width /
                    // 299 further left, so a part-filled history occupies only the right side. NaN
                    // samples are left out, and the line joins the points on either side of them.
                    points.Add(new PointF(area.Right - (float)(samples.Count - 1 - j) * area.Width / (MaxSamples - 1), y(samples[j])));
                }
                // A single point cannot form a line, so such a trace is not drawn.
                if (points.Count < 2) continue;
                using (Pen pen = new Pen(axis.Colors[k % axis.Colors.Count], 2))
                {
                    g.DrawLines(pen, points.ToArray());
                }
            }
            g.ResetClip();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stops and frees the sampling timer along with the control.
                m_Timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
