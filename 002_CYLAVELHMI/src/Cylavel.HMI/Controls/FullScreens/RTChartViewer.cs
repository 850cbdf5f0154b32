/*
 * Shows a full-screen real-time chart of up to two tags, one on the left and one on the right,
 * with each tag's name and current value in text above the plot. The constructor stores the shell,
 * builds the designer layout, localizes the button and checkbox captions and applies the skin, so
 * the shell must be ready before construction. The PlotTag overloads all lead to the five-argument
 * one, which builds a plot series for each usable tag, subscribes to its value updates and starts
 * the chart. The update handlers move to the UI thread and refresh the value text. Closing stops
 * the chart, unsubscribes both handlers and raises OnClose.
 */
using System;
using System.Windows.Forms;
using Cylavel.Tags.EU;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.HMI.Controls.Widgets;

namespace Cylavel.HMI.Controls.FullScreens
{
    public partial class RTChartViewer : UserControl, IHmiFullScreenControl
    {
        /* Public Data */

        #region Public Data Member

        public event EventHandler OnClose;

        #endregion /* Public Data Member. */

        /* Public Methods */

        #region Public Method

        public RTChartViewer(IHmiShell shell)
        {
            _shell = shell;
            _service = shell.Service;

            InitializeComponent();

            btClose.Text = Localizer.GetRequiredString("Close");
            cbAutoScale.Text = Localizer.GetRequiredString("AutoScale");

            applySkin();
        }


        public void PlotTag(ITag tag)
        {
            // Only a TagDouble is plotted here; any other tag type, including TagInt, is ignored.
            // NaN asks the main overload to derive the range from the tag.
            if (tag is TagDouble)
                PlotTag(tag, double.NaN, null);
        }


        public void PlotTag(ITag tag1, double range, ITag tag2)
        {
            string hmiLabel2 = string.Empty;
            if (tag2 != null)
                hmiLabel2 = tag2.HmiLabel;

            // A null tag1 gets an empty name, so the main overload can still plot tag2 alone.
            PlotTag(tag1, tag1 != null ? tag1.HmiLabel : string.Empty, range, tag2, hmiLabel2);
        }
        public void PlotTag(ITag tag1, string name1, double range, ITag tag2, string name2)
        {
            // With both tags null nothing changes, and the chart is not started.
            if (tag1 == null && tag2 == null)
                return;

            if (this.InvokeRequired)
            {
                // Off the UI thread the call is re-run through the three-argument overload, so
                // name1 and name2 are not passed on and each tag's HmiLabel is used as its name
                // instead.
                Invoke(new MethodInvoker<ITag, double, ITag>(this.PlotTag), new object[] { tag1, range, tag2 });
                return;
            }

            RealTimePlot.RTPlotTag plot1 = null;
            if (tag1 != null && (tag1 is TagDouble || tag1 is TagInt))
            {
                // A NaN range becomes the tag's engineering value plus 10 percent; for example, an
                // EU value of 50 gives a top of 55.
                if (double.IsNaN(range))
                {
                    if (tag1 is TagDouble)
                        range = ((TagDouble)tag1).EU.Value;
                    else
                        range = ((TagInt)tag1).EU.Value;
                    range *= 1.1;
                }

                // A zero range, whether passed in or derived from an EU value of 0, is replaced by
                // 1 so the axis runs from 0 to 1.
                if (range == 0)
                    range = 1;

                plot1 = new RealTimePlot.RTPlotTag(tag1, 0, range, true, false);

                _tag1 = tag1;
                // The handler stays attached until the close button detaches it from the tag
                // stored here.
                _tag1.OnTagValueUpdate += tag1_OnTagValueUpdate;

                lbLeft.Text = name1;

                txtLeftValue.Visible = lbLeft.Visible = true;

                // If this changes the check state, autoScale_CheckStateChanged turns on
                // auto-scaling for the left Y axis. The box is then hidden, so the user cannot
                // turn it off.
                cbAutoScale.Checked = true;
                cbAutoScale.Visible = false;
            }
            else
                txtLeftValue.Visible = lbLeft.Visible = false;

            RealTimePlot.RTPlotTag plot2 = null;
            if (tag2 != null && (tag2 is TagDouble || tag2 is TagInt))
            {
                double eu;
                // The right axis top is taken from a raw value of 40 for instrument family "300"
                // and 20 for any other family, before conversion to PPB.
                if (Configuration.Instance.InstrumentFamily == "300")
                    eu = 40;
                else
                    eu = 20;

                IEuConverter euConverter;
                if (tag2 is TagDouble)
                    euConverter = EuConverterFactory<double>.CreateConverter("PPB", (TagDouble)tag2);
                else
                    euConverter = EuConverterFactory<int>.CreateConverter("PPB", (TagInt)tag2);

                // The right axis runs from the PPB value of raw 0 up to the PPB value of the raw
                // top chosen above.
                double min = euConverter.ToEu(0);
                double max = euConverter.ToEu(eu);

                // The converter is only needed for these two conversions, so it is released here.
                euConverter.Dispose();

                plot2 = new RealTimePlot.RTPlotTag(tag2, min, max, false, false);

                _tag2 = tag2;
                _tag2.OnTagValueUpdate += tag2_OnTagValueUpdate;

                lbRight.Text = name2;

                txtRightValue.Visible = lbRight.Visible = true;
            }
            else
                txtRightValue.Visible = lbRight.Visible = false;

            // Filling both value texts now means the designer placeholder text is not shown while
            // waiting for the first update.
            updateValues(tag1, tag2);

            // Either series may be null when its tag was missing or was not a TagDouble or TagInt.
            plot.StartChart(plot1, plot2, _shell);
        }


        #endregion /* Public Method. */

        /* Private Data */

        #region Private Data Member

        private ITag _tag1;
        private ITag _tag2;

        private IHmiShell _shell;
        private ICylavelService _service;

        #endregion /* Private Data Member. */

        /* Private Methods */

        #region Private Method

        private void applySkin()
        {
            // The value labels share the chart background. Their text colors come from the first
            // entry of the left and right color sets.
            BackColor = _shell.SkinV2.Screen.Chart.Background;

            txtLeftValue.ForeColor = lbLeft.ForeColor = _shell.SkinV2.Screen.Chart.Sets[0];
            txtRightValue.ForeColor = lbRight.ForeColor = _shell.SkinV2.Screen.Chart.RightSets[0];

            txtLeftValue.BackColor = lbLeft.BackColor = txtRightValue.BackColor = lbRight.BackColor = _shell.SkinV2.Screen.Chart.Background;

            HmiSkinner.Apply(btClose, SkinType.Dark);
        }


        /// <summary>
        /// A null side is left unchanged, which lets each update handler refresh only its own
        /// label. A tag with no units shows its plain HmiValueStr. A TagDouble or TagInt shows its
        /// EU value and EU units. Any other tag shows its value followed by its raw units.
        /// </summary>
        private void updateValues(ITag left, ITag right)
        {
            if (left != null)
            {
                if (string.IsNullOrEmpty(left.Units))
                    txtLeftValue.Text = left.HmiValueStr;
                else if (left is TagDouble)
                    txtLeftValue.Text = string.Format("{0} {1}", ((TagDouble)left).EU.HmiValueStr, ((TagDouble)left).EU.HmiUnitsStr);
                else if (left is TagInt)
                    txtLeftValue.Text = string.Format("{0} {1}", ((TagInt)left).EU.HmiValueStr, ((TagInt)left).EU.HmiUnitsStr);
                else
                    txtLeftValue.Text = string.Format("{0} {1}", left.HmiValueStr, left.Units);
            }

            if (right != null)
            {
                if (string.IsNullOrEmpty(right.Units))
                    txtRightValue.Text = right.HmiValueStr;
                else if (right is TagDouble)
                    txtRightValue.Text = string.Format("{0} {1}", ((TagDouble)right).EU.HmiValueStr, ((TagDouble)right).EU.HmiUnitsStr);
                else if (right is TagInt)
                    txtRightValue.Text = string.Format("{0} {1}", ((TagInt)right).EU.HmiValueStr, ((TagInt)right).EU.HmiUnitsStr);
                else
                    txtRightValue.Text = string.Format("{0} {1}", right.HmiValueStr, right.Units);
            }
        }
        #endregion /* Private Method. */

        /* Events Response */

        #region Events Response

        private void tag2_OnTagValueUpdate(object sender, TagEventArgs e)
        {
            // Tag events may arrive on another thread, so the handler re-runs itself on the UI
            // thread before it touches any labels.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, TagEventArgs>(tag2_OnTagValueUpdate), new object[] { sender, e });
                return;
            }

            updateValues(null, e.Tag);
        }

        private void tag1_OnTagValueUpdate(object sender, TagEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, TagEventArgs>(tag1_OnTagValueUpdate), new object[] { sender, e });
                return;
            }

            updateValues(e.Tag, null);
        }

        private void autoScale_CheckStateChanged(object sender, EventArgs e)
        {
            plot.LeftYAxis.AutoScale(cbAutoScale.Checked, false);
        }
        /// <summary>
        /// The chart is stopped before the handlers are detached and before OnClose is raised.
        /// </summary>
        private void tButtonClose_Click(object sender, EventArgs e)
        {
            plot.StopChart();

            if (_tag2 != null)
                _tag2.OnTagValueUpdate -= tag2_OnTagValueUpdate;

            if (_tag1 != null)
                _tag1.OnTagValueUpdate -= tag1_OnTagValueUpdate;

            EventsHelper.FireEvent(OnClose, this, EventArgs.Empty);
        }

        #endregion /* Events Response. */
    }
}
