/*
 * Drives the concentration calibration, target and test screens through the menu. The flow is to
 * open a screen, arrange keypad and dialog answers, and click. The test then reads the control,
 * range and target tags the screen writes and writes state tags in the instrument's place. Several
 * tests also check the command each screen writes when it is left while running, and which screens
 * the menu lists for a family and its options. Each test gets its own TagsManager, because xUnit
 * makes a new instance per test.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.HMI.Menu;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>
    /// The concentration calibration, target and test screens in the shell, on the NullDriver's tag set; the test plays
    /// the instrument by setting its state tags.
    /// </summary>
    [Collection("HMI")]
    public class ConcCalScreenTests
    {
        /// <summary>
        /// Screen ids of the concentration calibration menu group given to WithCalibrationGroup.
        /// </summary>
        static readonly string[] Ids = { "benchcal", "pmtcal", "cecal", "cecal2", "multizerocal", "multispancal", "oetest", "sensordustcal", "t640leakcheck" };

        /// <summary>
        /// Per-test tag set read by Value and written by Answer.
        /// </summary>
        TagsManager tags = new TagsManager();

        /// <summary>
        /// Runs the body in a shell for the named family, for example "201" or "300", where a test
        /// depends on the family's screens.
        /// </summary>
        void With(string family, Action<HmiShellv2> test) { ShellHost.WithCalibrationGroup(tags, Ids, family, test); }

        void With(Action<HmiShellv2> test) { With(Configuration.Instance.InstrumentFamily, test); }

        /// <summary>
        /// Screens are reached through their menu entries.
        /// </summary>
        static HmiScreen Open(HmiShellv2 shell, string id) { return ShellHost.OpenFromMenu(shell, id); }

        static T Get<T>(Control screen, string name) where T : Control { return ShellHost.Find<T>(screen, name); }

        /// <summary>
        /// Shorthand that finds an HmiButton by name on a screen or sub-screen and clicks it.
        /// </summary>
        static void Click(Control screen, string button) { ShellHost.Click(Get<HmiButton>(screen, button)); }

        string Value(string name) { return tags.FindByName(name).ValueStr; }

        /// <summary>
        /// Plays the instrument by writing a state or measurement tag.
        /// </summary>
        void Answer(string name, string value)
        {
            // Cast to Tag to reach IsValueValid and ValueStr.
            var tag = (Tag)tags.FindByName(name);
            // Validity is set before the value, so the change arrives as a valid reading.
            tag.IsValueValid = true;
            tag.ValueStr = value;
        }

        /// <summary>
        /// Covers benchcal. Zero writes CHECK_ZERO and confirmed calibration writes CAL, and after
        /// SUCCESS the screen goes back to checking zero.
        /// </summary>
        [Fact]
        public void BenchCalChecksZeroCalibratesAndGoesBackToTheCheck()
        {
            With(shell =>
            {
                var screen = Open(shell, "benchcal");
                Click(screen, "btZero");
                Assert.Equal("CHECK_ZERO", Value("BENCH_CAL_CONTROL"));
                Answer("BENCH_CAL_STATE", "CHECKING_ZERO");
                Assert.Equal("Checking zero", Get<HmiLabel>(screen, "lbStatusVal").Text);
                // The actual concentration button is disabled while checking zero; the next test
                // enables it under CHECKING_SPAN.
                Assert.False(Get<HmiButton>(screen, "btActualConc").Enabled);

                // YES is arranged for the confirmation raised by btCalibrate.
                ShellHost.PressOnDialog("YES");
                Click(screen, "btCalibrate");
                Assert.Equal("CAL", Value("BENCH_CAL_CONTROL"));
                Answer("BENCH_CAL_STATE", "CALIBRATING");
                // The CALIBRATING answer comes first, then SUCCESS, which shows in lbResult and
                // restarts the zero check.
                Answer("BENCH_CAL_STATE", "SUCCESS");
                Assert.Equal("Success", Get<HmiLabel>(screen, "lbResult").Text);
                Assert.Equal("CHECK_ZERO", Value("BENCH_CAL_CONTROL"));
            });
        }

        /// <summary>
        /// Covers the span check, during which the actual concentration can be entered; leaving the
        /// screen cancels the check.
        /// </summary>
        [Fact]
        public void BenchCalTakesTheActualConcentrationWhileCheckingSpan()
        {
            With(shell =>
            {
                var screen = Open(shell, "benchcal");
                Answer("BENCH_CAL_STATE", "CHECKING_SPAN");
                // Keypad entry of 450 for the actual concentration.
                ShellHost.PressOnDialog("CLR", "4", "5", "0", "ENTER");
                Click(screen, "btActualConc");
                Assert.Equal("450", Value("O3_SPAN_CAL_CONC"));
                // The tag holds "450" and the button shows it with one decimal, "450.0".
                Assert.Equal("450.0", Get<HmiButton>(screen, "btActualConc").Text);

                Open(shell, "pmtcal");
                Assert.Equal("CANCEL", Value("BENCH_CAL_CONTROL"));   // leaving stops the check
            });
        }

        /// <summary>
        /// Covers pmtcal. It writes the target and, on a dual-range instrument, the range choice,
        /// then starts the calibration after confirmation.
        /// </summary>
        [Fact]
        public void PmtCalWritesTargetAndRangeAndStartsTheCalibration()
        {
            With(shell =>
            {
                var screen = Open(shell, "pmtcal");
                // Keypad entry of 800 for the PMT target.
                ShellHost.PressOnDialog("CLR", "8", "0", "0", "ENTER");
                Click(screen, "btTargetValue");
                Assert.Equal("800", Value("SV_PMT_TARGET_CONC"));

                // Range 2 can only be chosen in DUAL range mode, so the mode is set before the
                // checkbox is ticked.
                Answer("SV_RANGE_MODE", "DUAL");
                Get<HmiCheckbox>(screen, "checkRangeSelection").Checked = true;
                Assert.Equal("RANGE2", Value("CAL_RANGE"));
                // With range 2 chosen, the measured value follows SO2_CONC_2, shown as "36.1 PPB".
                Answer("SO2_CONC_2", "36.1");
                Assert.Equal("36.1 PPB", Get<HmiLabel>(screen, "lbMeasuredValueVal").Text);

                ShellHost.PressOnDialog("YES");
                Click(screen, "btCalibrate");
                Assert.Equal("CALIBRATE", Value("PMT_CAL_CONTROL"));
                Answer("PMT_CAL_STATE", "CALIBRATING");
                // The CALIBRATING answer clears the command and shows the state.
                Assert.Equal(new[] { "NONE", "Calibrating" }, new[] { Value("PMT_CAL_CONTROL"), Get<HmiLabel>(screen, "lbStatusVal").Text });
            });
        }

        /// <summary>
        /// On a single-range instrument the range checkbox cannot be ticked, and an empty target
        /// entry leaves the target alone.
        /// </summary>
        [Fact]
        public void PmtCalKeepsRangeOneOnASingleRangeInstrumentAndTheTargetOnAnEmptyEntry()
        {
            With(shell =>
            {
                var screen = Open(shell, "pmtcal");
                var range = Get<HmiCheckbox>(screen, "checkRangeSelection");
                // Ticking is undone at once, and CAL_RANGE stays at RANGE1.
                range.Checked = true;
                Assert.False(range.Checked);
                Assert.Equal("RANGE1", Value("CAL_RANGE"));

                Answer("SV_PMT_TARGET_CONC", "500");
                // CLR then ENTER submits an empty entry, so the target of 500 must survive.
                ShellHost.PressOnDialog("CLR", "ENTER");
                Click(screen, "btTargetValue");
                Assert.Equal("500", Value("SV_PMT_TARGET_CONC"));
            });
        }

        /// <summary>
        /// Covers cecal. Start asks on range 1 whether NH3 calibration is allowed, the target
        /// sub-screen writes the NH3 span target, and after a result the screen goes back to
        /// asking.
        /// </summary>
        [Fact]
        public void CeCalStartsTheCheckOnItsRangeAndItsTargetSubScreenWritesTheNh3Target()
        {
            With(shell =>
            {
                var screen = Open(shell, "cecal");
                Click(screen, "btStart");
                // Start writes the range and the CHECK_NH3_ALLOWED command.
                Assert.Equal(new[] { "RANGE1", "CHECK_NH3_ALLOWED" }, new[] { Value("CAL_RANGE"), Value("CONV_CAL_CONTROL") });
                Answer("CONV_CAL_STATE", "CE_ALLOWED");
                // CE_ALLOWED clears the command and enables the btCalB button.
                Assert.Equal("NONE", Value("CONV_CAL_CONTROL"));
                Assert.True(Get<HmiButton>(screen, "btCalB").Enabled);

                Click(screen, "btTargetB");
                // The target sub-screen lists one gas here, NH3, in lbGas1.
                var target = Get<HmiSubScreen>(screen, "TargetScreen");
                Assert.True(target.Visible);
                Assert.Equal("NH3", Get<HmiLabel>(target, "lbGas1").Text);
                ShellHost.PressOnDialog("CLR", "5", "0", "0", "ENTER");
                Click(target, "btTarget1");
                Assert.Equal("500", Value("NH3_TARGET_SPAN_CONC_1"));
                // Done closes the sub-screen.
                Click(target, "btDone");
                Assert.False(target.Visible);

                Click(screen, "btCalB");
                Assert.Equal("CE_CAL", Value("CONV_CAL_CONTROL"));
                // OK is arranged for the result box that the SUCCESS answer raises.
                ShellHost.PressOnDialog("OK");
                Answer("CONV_CAL_STATE", "SUCCESS");
                Assert.Equal("CHECK_NH3_ALLOWED", Value("CONV_CAL_CONTROL"));   // back to checking after the result
            });
        }

        /// <summary>
        /// Covers cecal2, the range 2 screen. Its target sub-screen reads and writes the range 2
        /// NH3 target and leaves range 1's alone.
        /// </summary>
        [Fact]
        public void CeCalRangeTwoTargetSubScreenWritesTheRangeTwoTarget()
        {
            With(shell =>
            {
                var screen = Open(shell, "cecal2");
                Answer("NH3_TARGET_SPAN_CONC_2", "800");
                Answer("CONV_CAL_STATE", "CE_ALLOWED");
                Click(screen, "btTargetB");
                var target = Get<HmiSubScreen>(screen, "TargetScreen");
                // The stored range 2 target of 800 is shown as "800.0".
                Assert.Equal("800.0", Get<HmiButton>(target, "btTarget1").Text);
                ShellHost.PressOnDialog("CLR", "3", "0", "0", "0", "ENTER");
                Click(target, "btTarget1");
                // Entering 3000 writes only the range 2 tag, and the range 1 tag keeps its 400.
                Assert.Equal(new[] { "3000", "400" }, new[] { Value("NH3_TARGET_SPAN_CONC_2"), Value("NH3_TARGET_SPAN_CONC_1") });
            });
        }

        /// <summary>
        /// Covers the menu rules on family 201. cecal2 appears only in DUAL range mode and drops
        /// out again when range 1 is chosen while calibration is allowed, while cecal stays listed.
        /// </summary>
        [Fact]
        public void CeCalRangeTwoIsListedOnTheNoxFamilyOnlyInDualRangeAndWhileRangeOneIsNotActive()
        {
            With("201", shell =>
            {
                Assert.DoesNotContain("cecal2", ShellHost.Menu(shell));
                Answer("SV_RANGE_MODE", "DUAL");
                // The menu updates asynchronously, so its contents are polled within Pump's 3000
                // limit.
                Assert.True(ShellHost.Pump(3000, () => ShellHost.Menu(shell).Contains("cecal2")));

                Answer("CAL_RANGE", "RANGE1");
                Answer("CONV_CAL_STATE", "CE_ALLOWED");
                // With RANGE1 selected and CE_ALLOWED reported, cecal2 must disappear from the
                // menu.
                Assert.True(ShellHost.Pump(3000, () => !ShellHost.Menu(shell).Contains("cecal2")));
                Assert.Contains("cecal", ShellHost.Menu(shell));
            });
        }

        /// <summary>
        /// Covers multispancal on family 201. The setup sub-screen starts a span check, and the
        /// target sub-screen writes the span target of its second gas.
        /// </summary>
        [Fact]
        public void MultiSpanCalSetupConfiguresAndStartsTheCheckAndTheTargetsOfItsGasesAreWritten()
        {
            With("201", shell =>
            {
                // The zero/span valve option is set before opening, so the setup offers a source
                // choice.
                Answer("FO_ZS_VALVES", "True");
                var screen = Open(shell, "multispancal");
                var setup = Get<HmiSubScreen>(screen, "MultiCalSetupScreen");
                Assert.True(setup.Visible);
                Assert.True(Get<Control>(setup, "tmw_source").Visible);
                Assert.False(Get<Control>(setup, "tmw_range").Visible);   // a single-range instrument

                Click(setup, "btStart");
                // Start closes the setup and writes range 1 and the CHECK_SPAN command.
                Assert.False(setup.Visible);
                Assert.Equal(new[] { "RANGE1", "CHECK_SPAN" }, new[] { Value("CAL_RANGE"), Value("CONC_CAL_CONTROL") });
                Assert.Equal("NOX", Get<GasDisplayWidget>(screen, "gasDisplay2").ButtonGasText);   // the configured gases show

                Click(screen, "btTargets");
                var targets = Get<HmiSubScreen>(screen, "TargetScreen");
                // The target sub-screen lists the configured gases in order, NO then NOX.
                Assert.Equal(new[] { "NO", "NOX" }, new[] { Get<HmiLabel>(targets, "lbGas1").Text, Get<HmiLabel>(targets, "lbGas2").Text });
                ShellHost.PressOnDialog("CLR", "4", "5", "0", "ENTER");
                Click(targets, "btTarget2");
                // The second gas's target button writes NOX_TARGET_SPAN_CONC_1, 450 from the
                // keypad.
                Assert.Equal("450", Value("NOX_TARGET_SPAN_CONC_1"));
                Click(targets, "btDone");
                Assert.False(targets.Visible);
            });
        }

        /// <summary>
        /// Covers multizerocal on family 201 without the valve option. The setup stays hidden, and
        /// start and stop are found directly on the screen's panelControl.
        /// </summary>
        [Fact]
        public void MultiZeroCalWithNothingToChooseStartsFromTheScreenShowsTheStateAndStops()
        {
            With("201", shell =>
            {
                var screen = Open(shell, "multizerocal");
                Assert.False(Get<HmiSubScreen>(screen, "MultiCalSetupScreen").Visible);
                // The buttons are taken from the panelControl's own Controls collection by name.
                var buttons = screen.Controls["panelControl"].Controls;
                var state = Get<HmiLabel>(screen, "lbStatusVal");
                Assert.Equal("Idle", state.Text);
                ShellHost.Click(buttons["btStart"]);
                // Start writes CHECK_ZERO, the CHECKING_ZERO answer shows as "Checking zero", and
                // stop writes CANCEL.
                Assert.Equal("CHECK_ZERO", Value("CONC_CAL_CONTROL"));
                Answer("CONC_CAL_STATE", "CHECKING_ZERO");
                Assert.Equal("Checking zero", state.Text);
                ShellHost.Click(buttons["btStop"]);
                Assert.Equal("CANCEL", Value("CONC_CAL_CONTROL"));
            });
        }

        /// <summary>
        /// Covers oetest. The electrical test starts with RUN_ETEST, the buttons follow the
        /// RUNNING_ETEST state, and leaving while it runs cancels it.
        /// </summary>
        [Fact]
        public void OeTestRunsTheElectricalTestAndLeavingItRunningStopsIt()
        {
            With(shell =>
            {
                var screen = Open(shell, "oetest");
                Assert.True(Get<HmiButton>(screen, "btOTest").Enabled);
                Click(screen, "btETest");
                Assert.Equal("RUN_ETEST", Value("OE_TEST_CONTROL"));
                Answer("OE_TEST_STATE", "RUNNING_ETEST");
                // The running answer clears the command, enables stop and disables the electrical
                // test button.
                Assert.Equal("NONE", Value("OE_TEST_CONTROL"));
                Assert.True(Get<HmiButton>(screen, "btStop").Enabled);
                Assert.False(Get<HmiButton>(screen, "btETest").Enabled);

                // OK is arranged for the dialog raised when the running test's screen is left.
                ShellHost.PressOnDialog("OK");
                Open(shell, "benchcal");
                Assert.Equal("CANCEL", Value("OE_TEST_CONTROL"));
            });
        }

        /// <summary>
        /// Covers oetest on family 300. The optical test is hidden and the detector is labelled
        /// "Meas Detector", and btn_cal appears only while the electrical test runs.
        /// </summary>
        [Fact]
        public void OeTestOnThePhotometerFamilyShowsTheDetectorsAndOffersTheCalDuringTheElectricalTest()
        {
            With("300", shell =>
            {
                var screen = Open(shell, "oetest");
                Assert.False(Get<HmiButton>(screen, "btOTest").Visible);
                Assert.Equal("Meas Detector", Get<HmiLabel>(screen, "lbPmtName").Text);
                // btn_cal stays hidden until the RUNNING_ETEST answer makes it visible.
                Assert.False(Get<HmiButton>(screen, "btn_cal").Visible);
                Answer("OE_TEST_STATE", "RUNNING_ETEST");
                Assert.True(Get<HmiButton>(screen, "btn_cal").Visible);
                // OK is arranged before the click on btn_cal.
                ShellHost.PressOnDialog("OK");
                Click(screen, "btn_cal");
                // The cal button writes RUN_CAL to E_TEST_CAL_CONTROL.
                Assert.Equal("RUN_CAL", Value("E_TEST_CAL_CONTROL"));
            });
        }

        /// <summary>
        /// Covers sensordustcal. Start and stop follow DUST_CAL_STATE, the arrow buttons step
        /// OPC_SV_PMT_CAL_SETTING, and the arrows are disabled at the 255 maximum or with too few
        /// peak counts.
        /// </summary>
        [Fact]
        public void SensorDustCalAdjustsThePmtSettingOnlyWithEnoughPeakCountsAndBelowItsMaximum()
        {
            With(shell =>
            {
                var screen = Open(shell, "sensordustcal");
                // Opening the screen sets the fast histogram update.
                Assert.Equal("True", Value("OPC_FAST_HIST_UPDATE"));
                Click(screen, "btStart");
                Assert.Equal("CALIBRATE", Value("DUST_CAL_CONTROL"));
                Answer("DUST_CAL_STATE", "CALIBRATING");
                Assert.Equal("NONE", Value("DUST_CAL_CONTROL"));
                Assert.False(Get<HmiButton>(screen, "btStart").Enabled);
                Click(screen, "btRightAdj");
                // One step right raises the setting by one, to 129.
                Assert.Equal("129", Value("OPC_SV_PMT_CAL_SETTING"));

                Answer("OPC_SV_PMT_CAL_SETTING", "255");
                // At 255 the right arrow is disabled and the left one stays enabled.
                Assert.False(Get<HmiButton>(screen, "btRightAdj").Enabled);
                Assert.True(Get<HmiButton>(screen, "btLeftAdj").Enabled);
                Answer("SENSOR_CHECK_CHANNEL_COUNTS", "150");
                // With channel counts of 150 the left arrow is disabled too.
                Assert.False(Get<HmiButton>(screen, "btLeftAdj").Enabled);

                Click(screen, "btStop");
                Assert.Equal("CANCEL", Value("DUST_CAL_CONTROL"));
                Answer("DUST_CAL_STATE", "CANCELED");
                // The CANCELED answer enables start again.
                Assert.True(Get<HmiButton>(screen, "btStart").Enabled);
            });
        }

        /// <summary>
        /// Covers t640leakcheck. Start writes CHECK and is disabled while CHECKING, and leaving the
        /// running check writes IDLE, not CANCEL.
        /// </summary>
        [Fact]
        public void T640LeakCheckStartsAndIsCanceledWhenLeftRunning()
        {
            With(shell =>
            {
                var screen = Open(shell, "t640leakcheck");
                Assert.False(Get<Control>(screen, "gasDisplay3").Visible);   // no PM1 option
                Click(screen, "btStart");
                Assert.Equal("CHECK", Value("LEAK_CHECK_CONTROL"));
                Answer("LEAK_CHECK_STATE", "CHECKING");
                Assert.False(Get<HmiButton>(screen, "btStart").Enabled);

                // OK is arranged for the dialog raised when the running check is left.
                ShellHost.PressOnDialog("OK");
                Open(shell, "oetest");
                Assert.Equal("IDLE", Value("LEAK_CHECK_CONTROL"));
            });
        }

        /// <summary>
        /// On family 700, benchcal is listed only after FO_PHOTO turns True, within Pump's 3000
        /// limit.
        /// </summary>
        [Fact]
        public void BenchCalIsListedOnTheCalibratorOnlyWithThePhotometer()
        {
            With("700", shell =>
            {
                Assert.DoesNotContain("benchcal", ShellHost.Menu(shell));
                Answer("FO_PHOTO", "True");
                Assert.True(ShellHost.Pump(3000, () => ShellHost.Menu(shell).Contains("benchcal")));
            });
        }
    }
}
