/*
 * Shows a live dust histogram centred on the zero channel and lets the operator start or cancel a
 * calibration and step the PMT setting by one. OnInitialize looks up the tags, clears the command
 * tag, listens to the state tag, caches the PMT limits and binds three read-only widgets.
 * OnGotFocus builds the chart, turns on fast histogram updates and redraws on each histogram
 * change; OnLostFocus undoes all three. Start and Stop write commands to the control tag, and the
 * reported state then sets which buttons are enabled. Most methods that touch controls first
 * re-invoke themselves on the UI thread.
 */
using System;
using System.Windows.Forms;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.Tags;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class SensorDustCalScreen : HmiScreen
    {
        /// <summary>
        /// Minimum peak-channel count before either adjust button can be enabled; below 200 both
        /// stay disabled.
        /// </summary>
        private const int MIN_PEAK_COUNTS = 200;
        /// <summary>
        /// Number of channels plotted on each side of the zero channel, clamped to the 0..255
        /// channel range.
        /// </summary>
        private static readonly int histSpread = 30;
        /// <summary>
        /// X-axis value given to the zero channel, so the axis reads as an offset from it.
        /// </summary>
        private static readonly int histCenter = 0;

        private Tags.TagInt pmtSetting;
        private Tags.TagInt zeroChannel;
        private Tags.TagEnum calControl;
        private Tags.TagEnum calState;
        private Tags.TagBool fastHist;
        private Tags.TagListInt sensorData;

        /// <summary>
        /// Copied from the PMT tag's engineering limits in OnInitialize; UpdateAdjustControls uses
        /// them to stop the adjust buttons stepping past either end.
        /// </summary>
        private int PmtMaxSetting;
        private int PmtMinSetting;

        private System.ComponentModel.IContainer components = null;
        private HmiRoundPanel panelMain;
        private HistPlot histPlot;
        private HmiRoundPanel panelPMT;
        private TagModifyWidget tmwPeakChannelCounts;
        private TagModifyWidget tmwPmtSetting;
        private TagModifyWidget tmwPeakChannel;
        private HmiRoundPanel hmiRoundPanel1;
        private HmiButton btStart;
        private HmiButton btStop;
        private HmiButton btLeftAdj;
        private HmiButton btRightAdj;
        private HmiLabel lbPeakAdj;

        public SensorDustCalScreen(string title)
            : base(title)
        {
            InitializeComponent();
            // applySkin returns without doing anything while Shell is null.
            applySkin();

            HelpTitle = Localizer.GetString("SensorDustCalHelpTitle");
            HelpText = Localizer.GetString("SensorDustCalHelp");
        }

        public override void OnInitialize()
        {
            // Tag events can arrive off the UI thread, so the call is re-run through Invoke and
            // this pass returns.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }
            // Any exception here is only logged, and base.OnInitialize still runs from the finally
            // block, so later tag fields may stay null.
            try
            {
                // find tags
                pmtSetting = Shell.TagsManager.FindByName<TagInt>("OPC_SV_PMT_CAL_SETTING");
                zeroChannel = Shell.TagsManager.FindByName<TagInt>("OPC_ZERO_CHANNEL");
                fastHist = Shell.TagsManager.FindByName<TagBool>("OPC_FAST_HIST_UPDATE");
                sensorData = Shell.TagsManager.FindByName<TagListInt>("OPC_DUST_HISTOGRAM");
                calControl = Shell.TagsManager.FindByName<TagEnum>("DUST_CAL_CONTROL");
                // Starts the screen with no command pending on the control tag.
                calControl.ValueStr = "NONE";
                calState = Shell.TagsManager.FindByName<TagEnum>("DUST_CAL_STATE");

                // Subscribes to value updates rather than changes, so the handler can run again
                // when the same state is reported.
                calState.OnTagValueUpdate += new EventHandler<TagEventArgs>(OnStateTagChange);

                // Cached once here; a later change to the tag's limits is not picked up.
                PmtMaxSetting = pmtSetting.EuMax;
                PmtMinSetting = pmtSetting.EuMin;

                // setup widgets
                tmwPeakChannelCounts.assignTag("SENSOR_CHECK_CHANNEL_COUNTS");
                tmwPeakChannelCounts.ForceReadOnly = true;
                // Name, value and units widths total 100 percent of each widget.
                tmwPeakChannelCounts.NamePercentSpace = 70;
                tmwPeakChannelCounts.ValuePercentSpace = 20;
                tmwPeakChannelCounts.UnitsPercentSpace = 10;

                tmwPmtSetting.assignTag("OPC_SV_PMT_CAL_SETTING");
                tmwPmtSetting.ForceReadOnly = true;
                tmwPmtSetting.NamePercentSpace = 70;
                tmwPmtSetting.ValuePercentSpace = 20;
                tmwPmtSetting.UnitsPercentSpace = 10;

                tmwPeakChannel.assignTag("OPC_CAL_PEAK_CHANNEL");
                tmwPeakChannel.ForceReadOnly = true;
                tmwPeakChannel.NamePercentSpace = 70;
                tmwPeakChannel.ValuePercentSpace = 20;
                tmwPeakChannel.UnitsPercentSpace = 10;

                Invalidate();
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("Failed to initialize {0} screen: {1}",
                 Title, e.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }
            try
            {
                // The chart is rebuilt on every focus gain, so it uses the zero channel's value at
                // that moment.
                createGraph();

                if (fastHist != null)
                    fastHist.Value = true;

                // Subscribed only while the screen has focus, so the chart redraws only while
                // visible.
                sensorData.OnTagValueChange += new EventHandler<TagEventArgs>(OnSensorDataChange);
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, 
                    e.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }
            try
            {
                if (fastHist != null)
                    fastHist.Value = false;

                // A new delegate instance still removes the earlier handler, because delegate
                // equality compares target and method.
                sensorData.OnTagValueChange -= new EventHandler<TagEventArgs>(OnSensorDataChange);
                histPlot.ClearChart();
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, 
                    e.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        private void applySkin()
        {
            if (Shell == null) return;
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(panelMain, SkinType.Light);
            HmiSkinner.Apply(panelPMT, SkinType.Light);
            HmiSkinner.Apply(btRightAdj, SkinType.Light);
            HmiSkinner.Apply(btLeftAdj, SkinType.Light);
            HmiSkinner.Apply(btStart, SkinType.Regular);
            HmiSkinner.Apply(btStop, SkinType.Regular);
            tmwPeakChannelCounts.skinBright();
            tmwPmtSetting.skinBright();
            tmwPeakChannel.skinBright();
        }

        private void createGraph()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(createGraph));
                return;
            }

            if (zeroChannel != null)
            {
                // Example: zero channel tag 10 gives zchan 9, s = -21 clamped to 0, e = 39, and
                // StartXVal = 0 - (9 - 0) = -9, so channel 9 is drawn at x = 0.
                int zchan = zeroChannel.Value - 1;
                int s = zchan - histSpread;
                int e = zchan + histSpread;
                if (s < 0) s = 0;
                if (e > 255) e = 255;

                HistPlot.HistPlotTag tag = new HistPlot.HistPlotTag(sensorData,
                    s, e);
                // Offsets the first plotted channel so that histCenter falls on zchan even after s
                // was clamped.
                tag.StartXVal = histCenter - (zchan - s);
                tag.MinorXTickSpace = 1;
                tag.MinorXTicksPerMajor = 5;
                tag.FixedYTicks = true;
                tag.StartYAxis = 0;

                histPlot.CreateChart(tag, Shell);
            }
        }

        private void updateGraph()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateGraph));
                return;
            }

            // Redraws from the HistPlotTag given to CreateChart, which holds sensorData.
            histPlot.UpdateChart();
        }

        private void OnZeroChannelChange(object sender, TagEventArgs e)
        {
            createGraph();
        }

        private void OnSensorDataChange(object sender, TagEventArgs e)
        {
            updateGraph();
        }

        /// <summary>
        /// Raised by the PMT-setting and peak-count tags while a calibration runs, so the adjust
        /// buttons follow the live values.
        /// </summary>
        private void OnAdjustDataChanged(object sender, TagEventArgs e)
        {
            UpdateAdjustControls();
        }

        private void OnStateTagChange(object sender, TagEventArgs e)
        {
            // Only CALIBRATING and CANCELED change the controls; any other state leaves them as
            // they are. Both reset the command tag to NONE once the state shows it.
            switch (calState.ValueStr)
            {
                case "CALIBRATING":
                    SetControlsCalStarted();
                    calControl.ValueStr = "NONE";
                    break;
                case "CANCELED":
                    SetControlsCalStopped();
                    calControl.ValueStr = "NONE";
                    break;
            }
        }

        /// <summary>
        /// Leaves only Start enabled and detaches the live-value handlers so the adjust buttons are
        /// no longer re-evaluated.
        /// </summary>
        private void SetControlsCalStopped()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(SetControlsCalStopped));
                return;
            }
            btStart.Enabled = true;
            btStop.Enabled = false;
            btRightAdj.Enabled = false;
            btLeftAdj.Enabled = false;
            tmwPmtSetting.myTag.OnTagValueChange -= OnAdjustDataChanged;
            tmwPeakChannelCounts.myTag.OnTagValueChange -= OnAdjustDataChanged;
        }

        /// <summary>
        /// Enables only Stop, attaches handlers to the PMT and peak-count tags, then evaluates the
        /// adjust buttons once with the current values.
        /// </summary>
        private void SetControlsCalStarted()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(SetControlsCalStarted));
                return;
            }
            btStart.Enabled = false;
            btStop.Enabled = true;
            btRightAdj.Enabled = false;
            btLeftAdj.Enabled = false;
            tmwPmtSetting.myTag.OnTagValueChange += new EventHandler<TagEventArgs>(OnAdjustDataChanged);
            tmwPeakChannelCounts.myTag.OnTagValueChange += new EventHandler<TagEventArgs>(OnAdjustDataChanged);
            UpdateAdjustControls();
        }

        private void UpdateAdjustControls()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateAdjustControls));
                return;
            }
            // Example: counts 250 with setting equal to PmtMaxSetting disables the right button,
            // while left stays enabled as long as the setting is above PmtMinSetting.
            if (tmwPeakChannelCounts.myTag.ValueAsDouble >= MIN_PEAK_COUNTS)
            {
                if (tmwPmtSetting.myTag.ValueAsDouble < PmtMaxSetting)
                    btRightAdj.Enabled = true;
                else
                    btRightAdj.Enabled = false;

                if (tmwPmtSetting.myTag.ValueAsDouble > PmtMinSetting)
                    btLeftAdj.Enabled = true;
                else
                    btLeftAdj.Enabled = false;
            }
            else
            {
                // Too few counts: neither direction may be stepped.
                btRightAdj.Enabled = false;
                btLeftAdj.Enabled = false;
            }
        }

        private void btStart_Click(object sender, EventArgs e)
        {
            // Only writes the command; the buttons change when the state tag reports CALIBRATING.
            calControl.ValueStr = "CALIBRATE";
        }

        private void btStop_Click(object sender, EventArgs e)
        {
            // Controls change only when the state tag reports CANCELED.
            calControl.ValueStr = "CANCEL";
        }

        private void btRightAdj_Click(object sender, EventArgs e)
        {
            // The resulting tag change reaches OnAdjustDataChanged during calibration, which
            // disables this button once the maximum is reached.
            pmtSetting.Value += 1;
        }

        private void btLeftAdj_Click(object sender, EventArgs e)
        {
            // Mirrors the right button, bounded below by PmtMinSetting.
            pmtSetting.Value -= 1;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer component container is disposed here; the chart and tag
            // subscriptions are left to base.Dispose and OnLostFocus.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMain = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbPeakAdj = new Cylavel.HMI.Controls.HmiLabel();
            this.btLeftAdj = new Cylavel.HMI.Controls.HmiButton();
            this.btRightAdj = new Cylavel.HMI.Controls.HmiButton();
            this.histPlot = new Cylavel.HMI.Controls.Widgets.HistPlot();
            this.panelPMT = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.tmwPeakChannel = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.tmwPmtSetting = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.tmwPeakChannelCounts = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
            this.hmiRoundPanel1 = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.btStart = new Cylavel.HMI.Controls.HmiButton();
            this.btStop = new Cylavel.HMI.Controls.HmiButton();
            this.panelMain.SuspendLayout();
            this.panelPMT.SuspendLayout();
            this.hmiRoundPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.lbPeakAdj);
            this.panelMain.Controls.Add(this.btLeftAdj);
            this.panelMain.Controls.Add(this.btRightAdj);
            this.panelMain.Controls.Add(this.histPlot);
            this.panelMain.GradientBackground.Color1 = System.Drawing.Color.Black;
            this.panelMain.GradientBackground.Color4 = System.Drawing.Color.Black;
            this.panelMain.Location = new System.Drawing.Point(7, 9);
            this.panelMain.Name = "panelMain";
            this.panelMain.Radius = 15;
            this.panelMain.Size = new System.Drawing.Size(582, 196);
            // 
            // lbPeakAdj
            // 
            this.lbPeakAdj.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbPeakAdj.BackColor = System.Drawing.Color.Transparent;
            this.lbPeakAdj.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbPeakAdj.Location = new System.Drawing.Point(447, 3);
            this.lbPeakAdj.Name = "lbPeakAdj";
            this.lbPeakAdj.Size = new System.Drawing.Size(128, 63);
            this.lbPeakAdj.Text = "Peak Adjust";
            this.lbPeakAdj.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbPeakAdj.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btLeftAdj
            // 
            this.btLeftAdj.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btLeftAdj.DisabledBackColor = System.Drawing.Color.Empty;
            this.btLeftAdj.DisabledColor = System.Drawing.Color.Empty;
            this.btLeftAdj.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btLeftAdj.ForeColor = System.Drawing.Color.White;
            this.btLeftAdj.Location = new System.Drawing.Point(451, 135);
            this.btLeftAdj.Name = "btLeftAdj";
            this.btLeftAdj.Size = new System.Drawing.Size(121, 50);
            this.btLeftAdj.TabIndex = 7;
            this.btLeftAdj.Text = "<<";
            this.btLeftAdj.Click += new System.EventHandler(this.btLeftAdj_Click);
            // 
            // btRightAdj
            // 
            this.btRightAdj.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btRightAdj.DisabledBackColor = System.Drawing.Color.Empty;
            this.btRightAdj.DisabledColor = System.Drawing.Color.Empty;
            this.btRightAdj.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btRightAdj.ForeColor = System.Drawing.Color.White;
            this.btRightAdj.Location = new System.Drawing.Point(450, 72);
            this.btRightAdj.Name = "btRightAdj";
            this.btRightAdj.Size = new System.Drawing.Size(121, 50);
            this.btRightAdj.TabIndex = 6;
            this.btRightAdj.Text = ">>";
            this.btRightAdj.Click += new System.EventHandler(this.btRightAdj_Click);
            // 
            // histPlot
            // 
            this.histPlot.BackColor = System.Drawing.Color.Black;
            this.histPlot.BackgroundDrawEnable = true;
            this.histPlot.DoubleBufferEnable = true;
            this.histPlot.DrawEnable = true;
            this.histPlot.Location = new System.Drawing.Point(6, 7);
            this.histPlot.Name = "histPlot";
            this.histPlot.PreRenderingMode = QCChart2D.PreRenderingMode.ChartAndGraphic;
            this.histPlot.RenderingMode = QCChart2D.RenderingModes.Async;
            this.histPlot.ResizeMode = QCChart2D.PreRenderingMode.Graphic;
            this.histPlot.Size = new System.Drawing.Size(439, 182);
            this.histPlot.TabIndex = 0;
            this.histPlot.ZOrderSortEnable = true;
            // 
            // panelPMT
            // 
            this.panelPMT.BorderColor = System.Drawing.Color.Black;
            this.panelPMT.Controls.Add(this.tmwPeakChannel);
            this.panelPMT.Controls.Add(this.tmwPmtSetting);
            this.panelPMT.Controls.Add(this.tmwPeakChannelCounts);
            this.panelPMT.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelPMT.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelPMT.Location = new System.Drawing.Point(180, 211);
            this.panelPMT.Name = "panelPMT";
            this.panelPMT.Radius = 24;
            this.panelPMT.Size = new System.Drawing.Size(409, 178);
            // 
            // tmwPeakChannel
            // 
            this.tmwPeakChannel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tmwPeakChannel.Location = new System.Drawing.Point(15, 11);
            this.tmwPeakChannel.Name = "tmwPeakChannel";
            this.tmwPeakChannel.Size = new System.Drawing.Size(385, 50);
            this.tmwPeakChannel.TabIndex = 12;
            this.tmwPeakChannel.Tag = "";
            // 
            // tmwPmtSetting
            // 
            this.tmwPmtSetting.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tmwPmtSetting.Location = new System.Drawing.Point(15, 66);
            this.tmwPmtSetting.Name = "tmwPmtSetting";
            this.tmwPmtSetting.Size = new System.Drawing.Size(385, 50);
            this.tmwPmtSetting.TabIndex = 9;
            this.tmwPmtSetting.Tag = "";
            // 
            // tmwPeakChannelCounts
            // 
            this.tmwPeakChannelCounts.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tmwPeakChannelCounts.Location = new System.Drawing.Point(15, 121);
            this.tmwPeakChannelCounts.Name = "tmwPeakChannelCounts";
            this.tmwPeakChannelCounts.Size = new System.Drawing.Size(385, 50);
            this.tmwPeakChannelCounts.TabIndex = 5;
            this.tmwPeakChannelCounts.Tag = "";
            // 
            // hmiRoundPanel1
            // 
            this.hmiRoundPanel1.BorderColor = System.Drawing.Color.Black;
            this.hmiRoundPanel1.Controls.Add(this.btStart);
            this.hmiRoundPanel1.Controls.Add(this.btStop);
            this.hmiRoundPanel1.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.hmiRoundPanel1.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.hmiRoundPanel1.Location = new System.Drawing.Point(7, 211);
            this.hmiRoundPanel1.Name = "hmiRoundPanel1";
            this.hmiRoundPanel1.Radius = 24;
            this.hmiRoundPanel1.Size = new System.Drawing.Size(167, 178);
            // 
            // btStart
            // 
            this.btStart.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStart.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStart.DisabledColor = System.Drawing.Color.Empty;
            this.btStart.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btStart.ForeColor = System.Drawing.Color.White;
            this.btStart.Location = new System.Drawing.Point(22, 29);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(121, 50);
            this.btStart.TabIndex = 5;
            this.btStart.Text = "Start";
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // btStop
            // 
            this.btStop.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStop.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStop.DisabledColor = System.Drawing.Color.Empty;
            this.btStop.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btStop.ForeColor = System.Drawing.Color.White;
            this.btStop.Location = new System.Drawing.Point(22, 103);
            this.btStop.Name = "btStop";
            this.btStop.Size = new System.Drawing.Size(121, 50);
            this.btStop.TabIndex = 4;
            this.btStop.Text = "Stop";
            this.btStop.Click += new System.EventHandler(this.btStop_Click);
            // 
            // SensorDustCalScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.hmiRoundPanel1);
            this.Controls.Add(this.panelPMT);
            this.Controls.Add(this.panelMain);
            this.Name = "SensorDustCalScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelMain.ResumeLayout(false);
            this.panelPMT.ResumeLayout(false);
            this.hmiRoundPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
