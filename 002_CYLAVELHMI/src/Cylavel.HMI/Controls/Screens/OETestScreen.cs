/*
 * Operator screen for starting and stopping an instrument's electrical or optical test and
 * watching live concentration and detector readings while it runs. OnInitialize looks up the tags:
 * test limits, test command and state, two detector tags chosen by instrument family, and up to
 * two PRIGAS concentration tags. It then sets up the labels and chart axes. OnGotFocus starts the
 * real-time chart and subscribes to tag changes, and OnLostFocus unsubscribes, always writes
 * CANCEL and stops the chart. OnInitialize must have run first, because every focus handler
 * dereferences the tags it found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Concentration;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.Common.Instrument;
using Localizer = Cylavel.Common.Localizer;
using MethodInvoker = Cylavel.Common.MethodInvoker;

//! Cylavel.HMI namespace.
namespace Cylavel.HMI.Controls.Screens
{

    public class OETestScreen : HmiScreen
    {
        #region Constructor

        /// <summary>
        /// Skinning comes after InitializeComponent because applySkin colors the panels, labels and
        /// buttons that InitializeComponent creates.
        /// </summary>
        public OETestScreen(string title)
            : base(title)
        {
            InitializeComponent();
            applySkin();

            // Update screen context help here -- the few lines here can be
            // cut and pasted into all HmiScreens.
            HelpTitle = Localizer.GetRequiredString("OETestHelpTitle");
            HelpText = Localizer.GetRequiredString("OETestHelp");
        }

        #endregion

        #region OnInitialize

        // Perform one-time resource intensive operations here, such as displaying off-screen graphics.
        // If the screen is known to be instaniated at startup, also initialize anything here that
        // might impact startup time, so that it doesn't get held up in OnGotFocus.  Screens that are
        // constructed on demand can initialize in OnGotFocus instead.
        public override void OnInitialize()
        {
            // Guarantee that we're on the UI thread
            if (InvokeRequired)
            {
                // Invoke runs the whole method again on the UI thread; the return stops this
                // off-thread call from doing the work a second time.
                Invoke(new MethodInvoker(this.OnInitialize));
                return;
            }

            // This try swallows every exception, so a missing limit tag leaves the field defaults
            // (2000/2100 and 1800/2200) in place without blocking the tag lookups below.
            try
            {
                // Grab any tags we need, they should exist

                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                btETest.Text = Localizer.GetRequiredString("RunETest");
                btOTest.Text = Localizer.GetRequiredString("RunOTest");
                btStop.Text = Localizer.GetRequiredString("StopTest");

                // The Cal button starts hidden; updateTestStatus shows it only while an electrical
                // test is running on family 300.
                btn_cal.Visible = false;


                // The limit values are read once here; later changes to these tags are not picked
                // up by this screen.
                eTestMin = Shell.TagsManager.FindByName<TagDouble>("ETEST_MIN").Value;
                eTestMax = Shell.TagsManager.FindByName<TagDouble>("ETEST_MAX").Value;
                oTestMin = Shell.TagsManager.FindByName<TagDouble>("OTEST_MIN").Value;
                oTestMax = Shell.TagsManager.FindByName<TagDouble>("OTEST_MAX").Value;
            }
            catch
            {
            }

            try
            {
                // Grab the tags used for instrument control and display
                testCmd = Shell.TagsManager.FindByName<TagEnum>("OE_TEST_CONTROL");
                testState = Shell.TagsManager.FindByName<TagEnum>("OE_TEST_STATE");

                // On family "300" the optical test button is hidden, measurement/reference
                // detector tags replace the PMT/HVPS tags, and the cal command and state tags are
                // fetched. On other families calCmd and calState stay null, which is why each
                // later use of them repeats this family check.
                if (Configuration.Instance.InstrumentFamily == "300")
                {
                    btOTest.Visible = false;

                    pmtTag = Shell.TagsManager.FindByName<TagDouble>("AI_MEAS_DETECTOR");
                    lbPmtName.Text = "Meas Detector";

                    hvpsTag = Shell.TagsManager.FindByName<TagDouble>("AI_REF_DETECTOR");
                    lbHvpsName.Text = "REF Detector";

                    calCmd = Shell.TagsManager.FindByName<TagEnum>("E_TEST_CAL_CONTROL");
                    calState = Shell.TagsManager.FindByName<TagEnum>("E_TEST_CAL_STATE");
                }
                else
                {
                    pmtTag = Shell.TagsManager.FindByName<TagDouble>("AI_PMT_SIGNAL");
                    hvpsTag = Shell.TagsManager.FindByName<TagDouble>("AI_HVPS_VOLTAGE");
                }

                // See how many gas concentrations we have (up to the max handled here, within HMI sloppio, or instrument configuration)
                var concs = Shell.TagsManager.Where(t => t.Groups.Contains("PRIGAS") && t is TagDouble);
                // concs is a deferred LINQ query, so Count and each ElementAt below enumerate the
                // tag list again; which tag becomes concTag1 depends on the manager's enumeration
                // order.
                var n = concs.Count();
                // With no PRIGAS tag the throw lands in the catch below, which only logs it.
                // concTag1 then stays null, initGasConc and initGraph are skipped, and
                // base.OnInitialize still runs from the finally block.
                if (n < 1)
                {
                    throw new ApplicationException("Failed to find a PRIGAS tag");
                }
                else if (n > maxNumPriGases)
                {
                    // Too many tags is only logged; initialization goes on and any tags past the
                    // second are ignored.
                    Shell.Log.Error(string.Format("{0} Screen: Found {1} PRIGAS tags, the maximum handled by the HMI is {2}", Title, n, maxNumPriGases));
                }

                // Take up to as many as we can handle, but not more
                concTag1 = concs.ElementAt(0) as TagDouble;
                // With a single gas concTag2 stays null, and every later use of it checks for
                // null.
                if (n > 1)
                {
                    concTag2 = concs.ElementAt(1) as TagDouble;
                }

                // See if bigger instrument configuration wants more PRIGAS tags
                // than the maximum number we can display on this screen
                int numPriGasesExpected = Instrument.NumPrimaryGases;
                // Only a surplus over the instrument's expected count is logged; fewer tags than
                // expected passes silently, and neither case stops initialization.
                if (n > numPriGasesExpected)
                {
                    Shell.Log.Error(string.Format("{0} Screen: Found {1} PRIGAS tag(s), expected {2} for {3} instrument", Title, n, numPriGasesExpected, Configuration.Instance.InstrumentModel));
                }

                // Now init screen
                initGasConc(n);

                // initGraph reads concTag1 and pmtTag, so it must follow the tag lookups above.
                initGraph();
                Invalidate();
            }
            catch (Exception ex)
            {
                    Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                // The base call sits in finally so it runs even when a tag lookup failed.
                base.OnInitialize();
            }
         }
        #endregion

        #region OnGotFocus

        public override void OnGotFocus()
        {
            // Guarantee that we're on the UI thread
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.OnGotFocus));
                return;
            }

            try
            {
                // Buttons and status text are brought up to date before any subscription, so the
                // screen is correct even if the state tag never changes while focused.
                updateTestStatus();

                // Prepare to Display Real Time (RT) values of PRIGAS and Detector Signal
                // Show Real Time Chart (new style)
                List<RealTimePlot.RTPlotTag> lftTags = new List<RealTimePlot.RTPlotTag>();
                // Conc Tags
                RealTimePlot.RTPlotTag tag = new RealTimePlot.RTPlotTag(concTag1,
                                                                        concTag1.EU.ConvertNativeToEu(0),
                                                                        0.10 * getConcRange(), // default if tag doesn't have EU values yet
                                                                        true,
                                                                        true);
                // Each concentration series defaults to a scale from the EU value of native 0 up
                // to 10% of getConcRange. For example, one valid gas reading 50 gives a range of
                // 60 and a default top of 6.
                lftTags.Add(tag);
                if (concTag2 != null)
                {
                    tag = new RealTimePlot.RTPlotTag(concTag2,
                                                     concTag2.EU.ConvertNativeToEu(0),
                                                     0.10 * getConcRange(), // default if tag doesn't have EU values yet
                                                     true,
                                                     true);
                    lftTags.Add(tag);
                }

                List<RealTimePlot.RTPlotTag> rgtTags = new List<RealTimePlot.RTPlotTag>();
                // Only the detector tag held in pmtTag goes on the right axis, defaulting to
                // 1500–2500. The tag in hvpsTag is shown in its label but is not plotted.
                tag = new RealTimePlot.RTPlotTag(pmtTag,
                                                 plotRightYMin, // default if tag doesn't have EU values yet
                                                 plotRightYMax, // default if tag doesn't have EU values yet
                                                 false,
                                                 false);
                rgtTags.Add(tag);

                rtPlot.StartChart(lftTags, rgtTags, Shell);

                // Labels are filled once here so they are not stale until the first tag change
                // arrives.
                updateValues();

                // Subscribe for real-time tag updates
                testState.OnTagValueChange += OnOETestStateChange;

                concTag1.OnTagValueChange += _conc1_OnTagValueChange;
                if (concTag2 != null)
                {
                    concTag2.OnTagValueChange += _conc2_OnTagValueChange;
                }

                pmtTag.OnTagValueChange += _pmt_OnTagValueChange;
                hvpsTag.OnTagValueChange += _hvps_OnTagValueChange;
                // calState is subscribed only on family 300, matching where it was fetched; on
                // other families it is null.
                if (Configuration.Instance.InstrumentFamily == "300")
                    calState.OnTagValueChange += OnECalStateChange;
            }
            catch (Exception ex)
            {
                    Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        #endregion

        #region OnLostFocus

        public override void OnLostFocus()
        {
            // Guarantee that we're on the UI thread
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.OnLostFocus));
                return;
            }

            try
            {
                // Stop listening for tag updates.
                testState.OnTagValueChange -= OnOETestStateChange;

                // The running/pending check must come before stopTest, because stopTest writes
                // CANCEL and isCmdRun would then be false. The message appears when a test is
                // running or a RUN command is still pending.
                if (isStateRunning() || isCmdRun())
                {
                    Shell.ShowMessageBox(Localizer.GetRequiredString("LeavingOETest"), Localizer.GetRequiredString("OETestStopped"), MessageBoxButtons.OK);
                }
                // CANCEL is written on every focus loss, even when idle. The state handler is
                // already unsubscribed, so the CANCEL→NONE reset in updateTestStatus happens only
                // when the screen next gains focus.
                stopTest();

                concTag1.OnTagValueChange -= _conc1_OnTagValueChange;
                if (concTag2 != null)
                {
                    concTag2.OnTagValueChange -= _conc2_OnTagValueChange;
                }
                pmtTag.OnTagValueChange -= _pmt_OnTagValueChange;
                hvpsTag.OnTagValueChange -= _hvps_OnTagValueChange;
                if (Configuration.Instance.InstrumentFamily == "300")
                    calState.OnTagValueChange -= OnECalStateChange;

                rtPlot.StopChart();
            }
            catch (Exception ex)
            {
                    Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }
        #endregion

        #region applySkin

        /// <summary>
        /// Label colors come from the chart palette, indexed in the order OnGotFocus adds series.
        /// Left sets 0 and 1 go to the two concentrations and right sets 0 and 1 to the two
        /// detector labels, so each label matches its plot line.
        /// </summary>
        private void applySkin()
        {
            // Skip during design-time because the HmiShell is not available.
            if (Shell == null)
                return;

            // Apply general settings
            HmiSkinner.Apply(this);

            // Apply 'panelMain'
            HmiSkinner.Apply(panelMain, SkinType.Light);

            // Apply 'panelMulti'
            HmiSkinner.Apply(panelMulti, SkinType.Light);
            // This is set after HmiSkinner.Apply so it overrides whatever border color the skin
            // gave panelMulti.
            panelMulti.BorderColor = Color.Transparent;

            // Apply 'Concentration' labels
            lbConcName1.ForeColor =
                lbConc1.ForeColor = Shell.SkinV2.Screen.Chart.Sets[0];
            lbConcName2.ForeColor =
                lbConc2.ForeColor = Shell.SkinV2.Screen.Chart.Sets[1];

            lbConcName1.BackColor =
                lbConc1.BackColor = Color.Transparent;
            lbConcName2.BackColor =
                lbConc2.BackColor = Color.Transparent;

            // Apply 'PMT and HVPS' labels
            lbPmtName.ForeColor =
                lbPmt.ForeColor = Shell.SkinV2.Screen.Chart.RightSets[0];
            lbHvpsName.ForeColor =
                lbHvps.ForeColor = Shell.SkinV2.Screen.Chart.RightSets[1];

            lbPmtName.BackColor =
                lbPmt.BackColor = Color.Transparent;
            lbHvpsName.BackColor =
                lbHvps.BackColor = Color.Transparent;

            // Apply 'panelControl'
            HmiSkinner.Apply(panelControl, SkinType.Light);
            HmiSkinner.Apply(btStop, SkinType.Light);
            HmiSkinner.Apply(btETest, SkinType.Light);
            HmiSkinner.Apply(btOTest, SkinType.Light);
            HmiSkinner.Apply(btn_cal, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
        }

        #endregion

        #region Private Methods

        private bool isStateRunning()
        {
            // A null state string returns false. The prefix matches RUNNING_ETEST and
            // RUNNING_OTEST.
            var state = testState.ValueStr;
            // Compare with underscore because other words start with RUNNING, like RUNNING_BUT_IDLE_INSTR
            return (state != null && state.StartsWith("RUNNING_")) ;
        }

        #region initGraph

        /// <summary>
        /// Both axes are given starting bounds with auto-scale enabled. The reference lines stay
        /// hidden until updateTestStatus turns them on for a running test. For example,
        /// concentrations of 100 and 150 give a range of 180, so the left axis spans EU(0) to 18.
        /// </summary>
        private void initGraph()
        {
            if(InvokeRequired) {
                Invoke(new MethodInvoker(initGraph));
                return;
            }

            // setup left Y Axis
            rtPlot.LeftYAxis.AutoScale(true, true);
            rtPlot.LeftYAxis.MinScale(concTag1.EU.ConvertNativeToEu(0)); // apply EU, no offset
            rtPlot.LeftYAxis.MaxScale(0.10 * getConcRange()); // we'll pick the 10% test point range
            rtPlot.LeftYAxis.ShowLine1(false);
            rtPlot.LeftYAxis.ShowLine2(false);

            // setup right Y Axis
            rtPlot.RightYAxis.AutoScale(true, true);
            rtPlot.RightYAxis.MinScale(pmtTag.EuMin);
            rtPlot.RightYAxis.MaxScale(pmtTag.EuMax);
            rtPlot.RightYAxis.ShowLine1(false);
            rtPlot.RightYAxis.ShowLine2(false);
        }

        #endregion

        /// <summary>
        /// Going through SetCmdWithChange ensures CANCEL is actually rewritten even when the
        /// command tag already holds CANCEL.
        /// </summary>
        private void stopTest()
        {
            SetCmdWithChange("CANCEL");
        }

        /// <summary>
        /// Return the gas concentration range that the HMI will set the graph's limits at
        /// while the test is going.
        /// @note: Going forwards, we should consider how a test where we are going up off zero
        /// vs. a test where we are going back downward to zero makes a difference.  Based on the
        /// comment dated 4/5/17 in CORE-1062 it may not, but we can reconsider this going forwards.
        /// </summary>
        /// <returns></returns>
        private double getConcRange()
        {
            // Start at a value we should never really be using in practice.
            double uppermostConcValue = 1.0;

            // Find the biggest value
            if (concTag1.IsValueValid)
            {
                uppermostConcValue = concTag1.EU.Value;
            }
            // The larger valid reading wins, and 1.0 is used only when neither reading is valid.
            // For example, concTag1 invalid and concTag2 valid at 40 gives 40 × 1.2 = 48; both
            // invalid gives 1.2.
            if (concTag2 != null && concTag2.IsValueValid && concTag2.EU.Value > uppermostConcValue)
            {
                uppermostConcValue = concTag2.EU.Value;
            }

            // Extend it a bit so we get see the concentration begin to move up off zero at the beginning of test,
            // or not hit the upper roof with the concentration line at the end of the test.
            return uppermostConcValue * 1.2;
        }

        private void initGasConc(int numConc)
        {
            if (InvokeRequired)
            {
                // The generic invoker carries numConc across to the UI thread call.
                Invoke(new MethodInvoker<int>(initGasConc), new object[] { numConc });
                return;
            }

            // With zero gases nothing changes and the designer texts remain. With one gas the
            // second name and value labels are hidden. With two or more, the second name is taken
            // from concTag2's HMI label.
            if (numConc > 0)
            {
                lbConcName1.Text = Conc.GasNameFromTagHmiLabel(concTag1.HmiLabel);
                if (numConc == 1)
                {
                    lbConcName2.Hide();
                    lbConc2.Hide();
                }
                else
                {
                    lbConcName2.Text = Conc.GasNameFromTagHmiLabel(concTag2.HmiLabel);
                }
            }
        }

        /// <summary>
        /// Each update method marshals itself to the UI thread, so this can be called from any
        /// thread; concTag2 is skipped when only one gas exists.
        /// </summary>
        private void updateValues()
        {
            updateConcValue1();

            if (concTag2 != null)
            {
                updateConcValue2();
            }

            updatePmtValue();
            updateHvpsValue();
        }

        private void updateConcValue1()
        {
            // Tag change events can arrive off the UI thread, so each label update re-invokes
            // itself before touching the control.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.updateConcValue1));
                return;
            }

            lbConc1.Text = FormatValue(concTag1);
        }

        private void updateConcValue2()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.updateConcValue2));
                return;
            }

            lbConc2.Text = FormatValue(concTag2);
        }

        private void updatePmtValue()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.updatePmtValue));
                return;
            }

            lbPmt.Text = FormatValue(pmtTag);
        }

        private void updateHvpsValue()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.updateHvpsValue));
                return;
            }

            lbHvps.Text = FormatValue(hvpsTag);
        }

        private string FormatValue(TagDouble tag)
        {
            // A null tag yields an empty label, which is how a missing tag shows on screen.
            // Otherwise the label shows the tag's EU display value and units separated by a space.
            if (tag != null)
            {
                return string.Format("{0} {1}", tag.EU.HmiValueStr, tag.EU.HmiUnitsStr);
            }
            return "";
        }

        #region IsCmdRun

        private bool isCmdRun()
        {
            // True for a pending RUN_ETEST or RUN_OTEST command; a null command string gives
            // false.
            var cmd = testCmd.ValueStr;
            return (cmd != null && cmd.StartsWith("RUN_"));
        }
        #endregion

        #region updateTestStatus
        /// <summary>
        /// Maps the instrument's test state to button enablement, status text and the right-axis
        /// reference lines. In the idle states a leftover CANCEL command is reset to NONE. In the
        /// running states the matching RUN command is reset to NONE, so each command is a one-shot
        /// request.
        /// </summary>
        private void updateTestStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.updateTestStatus));
                return;
            }

            bool ecalNeeded = false;

            // Update displayed status and enable/disable buttons as required
            var state = testState.ValueStr;
            switch (state)
            {
                case "NEITHER_ALLOWED":
                // The default branch also covers a null or unrecognized state string, since a
                // switch on a string with no matching case goes to default; everything is then
                // disabled and the status shows Idle.
                default:
                    {
                        btETest.Enabled = false;
                        btOTest.Enabled = false;
                        btStop.Enabled = false;
                        lbStatusVal.Text = Localizer.GetRequiredString("Idle");
                        rtPlot.RightYAxis.ShowLine1(false);
                        rtPlot.RightYAxis.ShowLine2(false);
                        if (testCmd.ValueStr.Equals("CANCEL"))
                        {
                            testCmd.ValueStr = "NONE";
                        }
                        break;
                    }
                case "ETEST_ALLOWED":
                    {
                        btETest.Enabled = true;
                        btOTest.Enabled = false;
                        btStop.Enabled = false;
                        lbStatusVal.Text = Localizer.GetRequiredString("Idle");
                        rtPlot.RightYAxis.ShowLine1(false);
                        rtPlot.RightYAxis.ShowLine2(false);
                        if (testCmd.ValueStr.Equals("CANCEL"))
                        {
                            testCmd.ValueStr = "NONE";
                        }
                        break;
                    }
                case "OTEST_ALLOWED":
                    {
                        btETest.Enabled = false;
                        btOTest.Enabled = true;
                        btStop.Enabled = false;
                        lbStatusVal.Text = Localizer.GetRequiredString("Idle");
                        rtPlot.RightYAxis.ShowLine1(false);
                        rtPlot.RightYAxis.ShowLine2(false);
                        if (testCmd.ValueStr.Equals("CANCEL"))
                        {
                            testCmd.ValueStr = "NONE";
                        }
                        break;
                    }
                case "BOTH_ALLOWED":
                    {
                        btETest.Enabled = true;
                        btOTest.Enabled = true;
                        btStop.Enabled = false;
                        lbStatusVal.Text = Localizer.GetRequiredString("Idle");
                        rtPlot.RightYAxis.ShowLine1(false);
                        rtPlot.RightYAxis.ShowLine2(false);
                        if (testCmd.ValueStr.Equals("CANCEL"))
                        {
                            testCmd.ValueStr = "NONE";
                        }
                        break;
                    }
                case "RUNNING_ETEST":
                    {
                        btETest.Enabled = false;
                        btOTest.Enabled = false;
                        btStop.Enabled = true;
                        lbStatusVal.Text = Localizer.GetRequiredString("ElectricalTestRunning");
                        // During an electrical test, fixed reference lines at 1950 and 2050 are
                        // drawn on the right (detector) axis.
                        rtPlot.RightYAxis.SetLine1(1950.0);
                        rtPlot.RightYAxis.SetLine2(2050.0);
                        rtPlot.RightYAxis.ShowLine1(true);
                        rtPlot.RightYAxis.ShowLine2(true);
                        // The instrument has acknowledged the run, so the command is cleared; a
                        // later RUN_ETEST will then be seen as a change.
                        if (testCmd.ValueStr.Equals("RUN_ETEST"))
                        {
                            testCmd.ValueStr = "NONE";
                        }
                        // Conditionally enable Cal button
                        if (Configuration.Instance.InstrumentFamily == "300")
                            ecalNeeded = true;
                        break;
                    }
                case "RUNNING_OTEST":
                    {
                        btETest.Enabled = false;
                        btOTest.Enabled = false;
                        btStop.Enabled = true;
                        // During an optical test the reference lines are wider, at 1900 and 2100.
                        rtPlot.RightYAxis.SetLine1(1900.0);
                        rtPlot.RightYAxis.SetLine2(2100.0);
                        rtPlot.RightYAxis.ShowLine1(true);
                        rtPlot.RightYAxis.ShowLine2(true);
                        lbStatusVal.Text = Localizer.GetRequiredString("OpticalTestRunning");
                        if (testCmd.ValueStr.Equals("RUN_OTEST"))
                        {
                            testCmd.ValueStr = "NONE";
                        }
                        break;
                    }
            }

            // Update Cal Bnt Visibility; either display based on the above condition
            // or do not display
            btn_cal.Visible = ecalNeeded;
        }

        #endregion

        #region SetCmdWithChange
        // This method is required to set the same command twice. (e.g. zero -> zero, span -> span)
        private void SetCmdWithChange(string cmd)
        {
            // For example, a stop pressed while the tag already reads CANCEL writes NONE and then
            // CANCEL, so the tag sees two changes instead of none.
            if (testCmd.ValueStr == cmd)
            {
                // Let the cmd change to something else first.
                testCmd.ValueStr = "NONE";
            }

            // Now it's allowed to set the previous cmd again.
            testCmd.ValueStr = cmd;
        }
        #endregion

        #endregion

        #region Event handlers
        /// <summary>
        /// The button only writes the command; enabling and status change later, when the
        /// instrument updates the state tag and OnOETestStateChange runs.
        /// </summary>
        private void btStartETest_Click(object sender, EventArgs e)
        {
            SetCmdWithChange("RUN_ETEST");
        }

        private void btStartOTest_Click(object sender, EventArgs e)
        {
            SetCmdWithChange("RUN_OTEST");
        }

        private void btStop_Click(object sender, EventArgs e)
        {
            stopTest();
        }

        /// <summary>
        /// Subscribed in OnGotFocus and removed first thing in OnLostFocus.
        /// </summary>
        private void OnOETestStateChange(object sender, TagEventArgs e)
        {
            updateTestStatus();
        }

        private void _conc1_OnTagValueChange(object sender, TagEventArgs e)
        {
            updateConcValue1();
        }

        private void _conc2_OnTagValueChange(object sender, TagEventArgs e)
        {
            updateConcValue2();
        }

        private void _pmt_OnTagValueChange(object sender, TagEventArgs e)
        {
            updatePmtValue();
        }

        private void _hvps_OnTagValueChange(object sender, TagEventArgs e)
        {
            updateHvpsValue();
        }

        #endregion

        #region on Cal Handler
        void btn_cal_Click(object sender, EventArgs e)
        {
            // The family check is repeated because calCmd exists only on family 300. Writing NONE
            // then RUN_CAL makes the second write a change even when the tag already holds
            // RUN_CAL.
            DialogResult result = Shell.ShowMessageBox("Proceed with Auto Cal?", "",
                                                      MessageBoxButtons.OKCancel);

            if (result == DialogResult.OK)
            {
                if (Configuration.Instance.InstrumentFamily == "300")
                {
                    calCmd.ValueStr = "NONE";
                    calCmd.ValueStr = "RUN_CAL";
                }
            }
        }

        void OnECalStateChange(object sender, TagEventArgs e)
        {
            // Only CAL_OK and CAL_FAIL produce a message; every other cal state value is ignored.
            if (e.ValueStr == "CAL_OK")
            {
                Shell.ShowMessageBox("Auto Cal Succeded.", "", MessageBoxButtons.OK);
            }
            else if (e.ValueStr == "CAL_FAIL")
            {
                Shell.ShowMessageBox("Auto Cal Failed.", "", MessageBoxButtons.OK);
            }

        }

        #endregion

        #region Tags

        // Electrical test range
        double eTestMin = 2000.0, eTestMax = 2100.0;

        // Optical test range
        double oTestMin = 1800.0, oTestMax = 2200.0;

        /// <summary>
        /// Caps the concentrations this screen shows to its two label rows and two left-axis
        /// series.
        /// </summary>
        private const int maxNumPriGases = 2;
        /// <summary>
        /// These right-axis bounds are the defaults handed to the detector series in OnGotFocus.
        /// </summary>
        private const double plotRightYMin = 1500.0;
        private const double plotRightYMax = 2500.0;
        /// <summary>
        /// concTag1, pmtTag, hvpsTag, testCmd and testState are assigned in OnInitialize and are
        /// null until then. concTag2 stays null for a single gas, and calCmd and calState stay null
        /// unless the family is 300.
        /// </summary>
        private TagDouble concTag1;
        private TagDouble concTag2;
        private TagDouble pmtTag;
        private TagDouble hvpsTag;
        private TagEnum testCmd;
        private TagEnum testState;
        private TagEnum calCmd;
        private TagEnum calState;
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container when it exists, then defers to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: a black chart panel with a two-row value strip above the plot,
        /// and a gray control panel below. The Run/Stop button texts, the status text and the gas
        /// value labels set here are overwritten at runtime by localized strings and tag values.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMain = new HmiRoundPanel();
            this.panelMulti = new HmiRoundPanel();
            this.lbConcName2 = new HmiLabel();
            this.lbConcName1 = new HmiLabel();
            this.lbPmt = new HmiLabel();
            this.lbHvps = new HmiLabel();
            this.lbPmtName = new HmiLabel();
            this.lbHvpsName = new HmiLabel();
            this.lbConc1 = new HmiLabel();
            this.lbConc2 = new HmiLabel();
            this.rtPlot = new RealTimePlot();
            this.panelControl = new HmiRoundPanel();
            this.btn_cal = new HmiButton();
            this.lbStatusVal = new HmiLabel();
            this.lbStatus = new HmiLabel();
            this.btOTest = new HmiButton();
            this.btStop = new HmiButton();
            this.btETest = new HmiButton();
            this.panelMain.SuspendLayout();
            this.panelMulti.SuspendLayout();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelMulti);
            this.panelMain.Controls.Add(this.rtPlot);
            this.panelMain.GradientBackground.Color1 = Color.Black;
            this.panelMain.GradientBackground.Color4 = Color.Black;
            this.panelMain.Location = new Point(7, 3);
            this.panelMain.Name = "panelMain";
            this.panelMain.Radius = 15;
            this.panelMain.Size = new Size(582, 257);
            // 
            // panelMulti
            // 
            this.panelMulti.Controls.Add(this.lbConcName2);
            this.panelMulti.Controls.Add(this.lbConcName1);
            this.panelMulti.Controls.Add(this.lbPmt);
            this.panelMulti.Controls.Add(this.lbHvps);
            this.panelMulti.Controls.Add(this.lbPmtName);
            this.panelMulti.Controls.Add(this.lbHvpsName);
            this.panelMulti.Controls.Add(this.lbConc1);
            this.panelMulti.Controls.Add(this.lbConc2);
            this.panelMulti.GradientBackground.Color1 = Color.Black;
            this.panelMulti.GradientBackground.Color4 = Color.Black;
            this.panelMulti.Location = new Point(2, 3);
            this.panelMulti.Name = "panelMulti";
            this.panelMulti.Radius = 15;
            this.panelMulti.Size = new Size(578, 50);
            // 
            // lbConcName2
            // 
            this.lbConcName2.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbConcName2.BackColor = Color.Transparent;
            this.lbConcName2.BackColorOpacity = 200;
            this.lbConcName2.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lbConcName2.ForeColor = Color.White;
            this.lbConcName2.Location = new Point(55, 34);
            this.lbConcName2.MarginLeftRight = 2;
            this.lbConcName2.MarginTopBottom = 1;
            this.lbConcName2.Name = "lbConcName2";
            this.lbConcName2.Size = new Size(50, 15);
            this.lbConcName2.Text = "G2";
            this.lbConcName2.TextAlignHorizontal = StringAlignment.Far;
            this.lbConcName2.TextAlignVertical = StringAlignment.Center;
            // 
            // lbConcName1
            // 
            this.lbConcName1.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbConcName1.BackColor = Color.Transparent;
            this.lbConcName1.BackColorOpacity = 200;
            this.lbConcName1.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lbConcName1.ForeColor = Color.White;
            this.lbConcName1.Location = new Point(55, 17);
            this.lbConcName1.MarginLeftRight = 2;
            this.lbConcName1.MarginTopBottom = 0;
            this.lbConcName1.Name = "lbConcName1";
            this.lbConcName1.Size = new Size(50, 15);
            this.lbConcName1.Text = "G1";
            this.lbConcName1.TextAlignHorizontal = StringAlignment.Far;
            this.lbConcName1.TextAlignVertical = StringAlignment.Center;
            // 
            // lbPmt
            // 
            this.lbPmt.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbPmt.BackColor = Color.Transparent;
            this.lbPmt.BackColorOpacity = 200;
            this.lbPmt.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lbPmt.ForeColor = Color.White;
            this.lbPmt.Location = new Point(407, 17);
            this.lbPmt.MarginLeftRight = 2;
            this.lbPmt.MarginTopBottom = 0;
            this.lbPmt.Name = "lbPmt";
            this.lbPmt.Size = new Size(110, 15);
            this.lbPmt.Text = "1,800.0 mV";
            this.lbPmt.TextAlignVertical = StringAlignment.Center;
            // 
            // lbHvps
            // 
            this.lbHvps.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbHvps.BackColor = Color.Transparent;
            this.lbHvps.BackColorOpacity = 200;
            this.lbHvps.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lbHvps.ForeColor = Color.White;
            this.lbHvps.Location = new Point(407, 34);
            this.lbHvps.MarginLeftRight = 2;
            this.lbHvps.MarginTopBottom = 0;
            this.lbHvps.Name = "lbHvps";
            this.lbHvps.Size = new Size(110, 15);
            this.lbHvps.Text = "700.0 V";
            this.lbHvps.TextAlignVertical = StringAlignment.Center;
            // 
            // lbPmtName
            // 
            this.lbPmtName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbPmtName.BackColor = Color.Transparent;
            this.lbPmtName.BackColorOpacity = 200;
            this.lbPmtName.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lbPmtName.ForeColor = Color.White;
            this.lbPmtName.Location = new Point(265, 17);
            this.lbPmtName.MarginLeftRight = 2;
            this.lbPmtName.MarginTopBottom = 0;
            this.lbPmtName.Name = "lbPmtName";
            this.lbPmtName.Size = new Size(110, 15);
            this.lbPmtName.Text = "PMT";
            this.lbPmtName.TextAlignHorizontal = StringAlignment.Far;
            this.lbPmtName.TextAlignVertical = StringAlignment.Center;
            // 
            // lbHvpsName
            // 
            this.lbHvpsName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbHvpsName.BackColor = Color.Transparent;
            this.lbHvpsName.BackColorOpacity = 200;
            this.lbHvpsName.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lbHvpsName.ForeColor = Color.White;
            this.lbHvpsName.Location = new Point(265, 34);
            this.lbHvpsName.MarginLeftRight = 2;
            this.lbHvpsName.MarginTopBottom = 0;
            this.lbHvpsName.Name = "lbHvpsName";
            this.lbHvpsName.Size = new Size(110, 15);
            this.lbHvpsName.Text = "HVPS";
            this.lbHvpsName.TextAlignHorizontal = StringAlignment.Far;
            this.lbHvpsName.TextAlignVertical = StringAlignment.Center;
            // 
            // lbConc1
            // 
            this.lbConc1.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbConc1.BackColor = Color.Transparent;
            this.lbConc1.BackColorOpacity = 200;
            this.lbConc1.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lbConc1.ForeColor = Color.White;
            this.lbConc1.Location = new Point(132, 17);
            this.lbConc1.MarginLeftRight = 2;
            this.lbConc1.MarginTopBottom = 0;
            this.lbConc1.Name = "lbConc1";
            this.lbConc1.Size = new Size(110, 15);
            this.lbConc1.Text = "20.000 PPM";
            this.lbConc1.TextAlignVertical = StringAlignment.Center;
            // 
            // lbConc2
            // 
            this.lbConc2.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbConc2.BackColor = Color.Transparent;
            this.lbConc2.BackColorOpacity = 200;
            this.lbConc2.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lbConc2.ForeColor = Color.White;
            this.lbConc2.Location = new Point(132, 34);
            this.lbConc2.MarginLeftRight = 2;
            this.lbConc2.MarginTopBottom = 0;
            this.lbConc2.Name = "lbConc2";
            this.lbConc2.Size = new Size(110, 15);
            this.lbConc2.Text = "20.000 PPM";
            this.lbConc2.TextAlignVertical = StringAlignment.Center;
            // 
            // rtPlot
            // 
            this.rtPlot.BackColor = Color.Black;
            this.rtPlot.BackgroundDrawEnable = true;
            this.rtPlot.DoubleBufferEnable = true;
            this.rtPlot.DrawEnable = true;
            this.rtPlot.Location = new Point(6, 53);
            this.rtPlot.Name = "rtPlot";
            this.rtPlot.PreRenderingMode = AmcLib.Graph.RTDataGraph.PreRenderingModes.All;
            this.rtPlot.RenderingMode = 0;
            this.rtPlot.ResizeMode = AmcLib.Graph.RTDataGraph.ResizeModes.OptimizeQuality;
            this.rtPlot.ShowYAxisLabels = true;
            this.rtPlot.Size = new Size(569, 199);
            this.rtPlot.TabIndex = 0;
            this.rtPlot.ZOrderSortEnable = true;
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.btn_cal);
            this.panelControl.Controls.Add(this.lbStatusVal);
            this.panelControl.Controls.Add(this.lbStatus);
            this.panelControl.Controls.Add(this.btOTest);
            this.panelControl.Controls.Add(this.btStop);
            this.panelControl.Controls.Add(this.btETest);
            this.panelControl.GradientBackground.Color1 = Color.LightGray;
            this.panelControl.GradientBackground.Color4 = Color.DarkGray;
            this.panelControl.Location = new Point(7, 265);
            this.panelControl.Name = "panelControl";
            this.panelControl.Radius = 15;
            this.panelControl.Size = new Size(582, 125);
            // 
            // btn_cal
            // 
            this.btn_cal.DialogResult = DialogResult.None;
            this.btn_cal.DisabledBackColor = Color.Empty;
            this.btn_cal.DisabledColor = Color.Empty;
            this.btn_cal.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btn_cal.Location = new Point(450, 60);
            this.btn_cal.Name = "btn_cal";
            this.btn_cal.Size = new Size(125, 50);
            this.btn_cal.TabIndex = 6;
            this.btn_cal.Text = "Cal";
            this.btn_cal.Visible = false;
            this.btn_cal.Click += new EventHandler(this.btn_cal_Click);
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = Color.Transparent;
            this.lbStatusVal.BackColorOpacity = 200;
            this.lbStatusVal.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbStatusVal.Location = new Point(236, 4);
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new Size(285, 44);
            this.lbStatusVal.Text = "Electrical Test Running";
            this.lbStatusVal.TextAlignVertical = StringAlignment.Center;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = Color.Transparent;
            this.lbStatus.BackColorOpacity = 200;
            this.lbStatus.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbStatus.Location = new Point(137, 3);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new Size(93, 44);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = StringAlignment.Far;
            this.lbStatus.TextAlignVertical = StringAlignment.Center;
            // 
            // btOTest
            // 
            this.btOTest.DialogResult = DialogResult.None;
            this.btOTest.DisabledBackColor = Color.Empty;
            this.btOTest.DisabledColor = Color.Empty;
            this.btOTest.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btOTest.Location = new Point(152, 60);
            this.btOTest.Name = "btOTest";
            this.btOTest.Size = new Size(125, 50);
            this.btOTest.TabIndex = 0;
            this.btOTest.Text = "Run OTest";
            this.btOTest.Click += new EventHandler(this.btStartOTest_Click);
            // 
            // btStop
            // 
            this.btStop.DialogResult = DialogResult.None;
            this.btStop.DisabledBackColor = Color.Empty;
            this.btStop.DisabledColor = Color.Empty;
            this.btStop.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btStop.Location = new Point(319, 60);
            this.btStop.Name = "btStop";
            this.btStop.Size = new Size(125, 50);
            this.btStop.TabIndex = 1;
            this.btStop.Text = "Stop Test";
            this.btStop.Click += new EventHandler(this.btStop_Click);
            // 
            // btETest
            // 
            this.btETest.DialogResult = DialogResult.None;
            this.btETest.DisabledBackColor = Color.Empty;
            this.btETest.DisabledColor = Color.Empty;
            this.btETest.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btETest.Location = new Point(21, 60);
            this.btETest.Name = "btETest";
            this.btETest.Size = new Size(125, 50);
            this.btETest.TabIndex = 0;
            this.btETest.Text = "Run ETest";
            this.btETest.Click += new EventHandler(this.btStartETest_Click);
            // 
            // OETestScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.panelMain);
            this.Name = "OETestScreen";
            this.Size = new Size(597, 393);
            this.panelMain.ResumeLayout(false);
            this.panelMulti.ResumeLayout(false);
            this.panelControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private HmiRoundPanel panelMain;
        /// <summary>
        /// Its axes are configured in initGraph, its series are supplied in OnGotFocus, and its
        /// reference lines are toggled by updateTestStatus.
        /// </summary>
        private RealTimePlot rtPlot;
        private HmiRoundPanel panelControl;
        private HmiButton btETest;
        private HmiButton btOTest;
        private HmiButton btStop;
        private HmiRoundPanel panelMulti;
        private HmiLabel lbConc1;
        private HmiLabel lbConc2;
        private HmiLabel lbConcName2;
        private HmiLabel lbConcName1;
        private HmiLabel lbPmt;
        private HmiLabel lbHvps;
        private HmiLabel lbPmtName;
        private HmiLabel lbHvpsName;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatus;
        private HmiButton btn_cal;

        #endregion
    }

}
