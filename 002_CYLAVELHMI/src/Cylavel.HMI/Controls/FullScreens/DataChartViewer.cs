/*
 * PlotDatasets stores the texts, the time stamps and the non-null datasets, then requests a
 * repaint; OnPaint does all the drawing. It takes one value range shared by all datasets and maps
 * time to x and value to y inside a fixed plot area. It then draws a 5-by-5 grid with labels,
 * followed by one coloured line and legend entry per dataset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Library;

namespace Cylavel.HMI.Controls.FullScreens
{
    /// <summary>
    /// Full screen plot of up to four stored datasets (a datalog's values) against their time stamps.
    /// </summary>
    public class DataChartViewer : UserControl, IHmiFullScreenControl
    {
        #region Public Data Member

        public event EventHandler OnClose;

        #endregion /* Public Data Member. */

        #region Public Method

        public DataChartViewer(IHmiShell shell)
        {
            _shell = shell;

            InitializeComponent();

            btClose.Text = Localizer.GetRequiredString("Close");

            BackColor = _shell.SkinV2.Screen.Chart.Background;
            lbTitle.ForeColor = _shell.SkinV2.Screen.Chart.Title;
            lbDetails.ForeColor = _shell.SkinV2.Screen.Chart.Text;
            HmiSkinner.Apply(btClose, SkinType.Dark);
        }

        public void PlotDatasets(string title, string details, DateTime[] time,
            TagDataset<double> ds1, TagDataset<double> ds2, TagDataset<double> ds3, TagDataset<double> ds4)
        {
            lbTitle.Text = title;
            lbDetails.Text = details;
            _time = time;
            _datasets.Clear();
            // Null arguments are skipped, and the kept datasets stay in order, which decides their
            // colours and legend positions.
            foreach (TagDataset<double> ds in new TagDataset<double>[] { ds1, ds2, ds3, ds4 })
            {
                if (ds != null)
                    _datasets.Add(ds);
            }
            Invalidate();
        }

        #endregion /* Public Method. */

        #region Private Data Member

        private IHmiShell _shell;
        private DateTime[] _time = new DateTime[0];
        private List<TagDataset<double>> _datasets = new List<TagDataset<double>>();

        private HmiLabel lbTitle;
        private HmiLabel lbDetails;
        private HmiButton btClose;

        #endregion /* Private Data Member. */

        #region Private Method

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            IHmiChartSkin skin = _shell.SkinV2.Screen.Chart;
            // The margins are 90 pixels left and 90 pixels below. On 800×480 this gives a 680×310
            // area at (90, 80).
            Rectangle area = new Rectangle(90, 80, Width - 120, Height - 170);

            using (Pen grid = new Pen(skin.Grid))
            using (Brush text = new SolidBrush(skin.Text))
            {
                g.DrawRectangle(grid, area);

                int n = _time.Length;
                double lo = double.MaxValue, hi = double.MinValue;
                foreach (TagDataset<double> ds in _datasets)
                {
                    // Only indexes that have both a time stamp and a value count, so the shorter
                    // of the two arrays sets the number of points.
                    for (int i = 0; i < Math.Min(n, ds.Data.Length); i++)
                    {
                        // NaN and infinite samples are left out of the range here and out of the
                        // line below.
                        if (double.IsNaN(ds.Data[i]) || double.IsInfinity(ds.Data[i])) continue;
                        lo = Math.Min(lo, ds.Data[i]);
                        hi = Math.Max(hi, ds.Data[i]);
                    }
                }
                // Nothing is plotted when there are no time stamps or no finite value at all; in
                // the second case lo stays above hi. The frame is still drawn.
                if (n == 0 || lo > hi)
                    return;
                // A flat series would make hi − lo zero. Widening by 0.5 each way means a constant
                // 3 is plotted on a 2.5 to 3.5 scale.
                if (hi == lo)
                {
                    hi += 0.5;
                    lo -= 0.5;
                }
                // The first and last stamps set the time scale, and t1 is at least t0 + 1 tick. A
                // single stamp, or equal first and last stamps, therefore still gives a non-zero
                // divisor.
                double t0 = _time[0].Ticks, t1 = Math.Max(_time[n - 1].Ticks, t0 + 1);
                // The maps are linear: t0 lands on area.Left and t1 on area.Right, while y puts lo
                // at the bottom and hi at the top.
                Func<DateTime, float> x = t => (float)(area.Left + (t.Ticks - t0) * area.Width / (t1 - t0));
                Func<double, float> y = v => (float)(area.Bottom - (v - lo) * area.Height / (hi - lo));

                // axes: 5 values, 5 times
                string timeFormat = (_time[n - 1] - _time[0]).TotalDays > 1 ? "MM/dd HH:mm" : "HH:mm:ss";
                for (int i = 0; i <= 4; i++)
                {
                    // Grid lines fall at quarters of the range. With lo 0 and hi 100 they are 0,
                    // 25, 50, 75 and 100, each labelled with up to five significant digits.
                    double v = lo + (hi - lo) * i / 4;
                    g.DrawLine(grid, area.Left, y(v), area.Right, y(v));
                    g.DrawString(v.ToString("G5"), Font, text, 2, y(v) - Font.Height / 2);

                    DateTime t = new DateTime((long)(t0 + (t1 - t0) * i / 4));
                    g.DrawLine(grid, x(t), area.Top, x(t), area.Bottom);
                    g.DrawString(t.ToString(timeFormat), Font, text, x(t) - 40, area.Bottom + 4);
                }

                // one line and one legend entry per dataset
                for (int k = 0; k < _datasets.Count; k++)
                {
                    TagDataset<double> ds = _datasets[k];
                    // Colours come from the skin's list in turn and wrap around when there are
                    // more datasets than colours.
                    Color color = skin.Sets[k % skin.Sets.Count];
                    List<PointF> points = new List<PointF>();
                    for (int i = 0; i < Math.Min(n, ds.Data.Length); i++)
                    {
                        if (!double.IsNaN(ds.Data[i]) && !double.IsInfinity(ds.Data[i]))
                            points.Add(new PointF(x(_time[i]), y(ds.Data[i])));
                    }
                    using (Pen pen = new Pen(color, 2))
                    using (Brush legend = new SolidBrush(color))
                    {
                        // DrawLines needs at least two points, so a single valid sample is drawn
                        // as a 6-pixel dot instead.
                        if (points.Count > 1)
                            g.DrawLines(pen, points.ToArray());
                        else if (points.Count == 1)
                            g.FillEllipse(legend, points[0].X - 3, points[0].Y - 3, 6, 6);
                        string label = ds.Tag != null ? string.Format("{0} {1}", ds.Tag.HmiLabel, ds.Tag.Units) : string.Empty;
                        // Legend entries sit in 150-pixel columns near the bottom edge. A dataset
                        // without a tag gets an empty label.
                        g.DrawString(label, Font, legend, 20 + k * 150, Height - 60);
                    }
                }
            }
            base.OnPaint(e);
        }

        private void InitializeComponent()
        {
            this.lbTitle = new HmiLabel();
            this.lbDetails = new HmiLabel();
            this.btClose = new HmiButton();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.Font = new Font("Tahoma", 18F, FontStyle.Bold);
            this.lbTitle.Location = new Point(8, 4);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new Size(784, 34);
            this.lbTitle.TextAlignHorizontal = StringAlignment.Center;
            // 
            // lbDetails
            // 
            this.lbDetails.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lbDetails.Location = new Point(8, 40);
            this.lbDetails.Name = "lbDetails";
            this.lbDetails.Size = new Size(784, 28);
            this.lbDetails.TextAlignHorizontal = StringAlignment.Center;
            // 
            // btClose
            // 
            this.btClose.Font = new Font("Tahoma", 16F, FontStyle.Bold);
            this.btClose.Location = new Point(672, 428);
            this.btClose.Name = "btClose";
            this.btClose.Size = new Size(120, 46);
            this.btClose.Text = "CLOSE";
            this.btClose.Click += new EventHandler(this.btClose_Click);
            // 
            // DataChartViewer
            // 
            this.DoubleBuffered = true;
            this.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.lbDetails);
            this.Controls.Add(this.btClose);
            this.Name = "DataChartViewer";
            this.Size = new Size(800, 480);
            this.ResumeLayout(false);
        }

        #endregion /* Private Method. */

        #region Events Response

        private void btClose_Click(object sender, EventArgs e)
        {
            EventsHelper.FireEvent(OnClose, this, EventArgs.Empty);
        }

        #endregion /* Events Response. */
    }
}
