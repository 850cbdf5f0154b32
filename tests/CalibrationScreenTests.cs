/*
 * Drives the calibration screens of the HMI shell from the menu, the way an operator and the
 * instrument would. Each test opens a screen with ShellHost, arranges the dialog answers before
 * the click that raises them, and clicks buttons. It then reads the control tags the screen wrote
 * and writes state tags in the instrument's place, and checks the labels and enabled buttons that
 * follow. xUnit builds a new instance of the class for each test, so every test starts from its
 * own TagsManager. ShellHost.WithCalibrationGroup builds that shell for the screen ids below and
 * the chosen instrument family.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Menu;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>
    /// The calibration screens in the shell, on the NullDriver's tag set; the test plays the instrument by setting the state tags.
    /// </summary>
    [Collection("HMI")]
    public class CalibrationScreenTests
    {
        /// <summary>
        /// Screen ids of the calibration menu group handed to WithCalibrationGroup; the tests open
        /// screens and look for menu entries by these ids.
        /// </summary>
        static readonly string[] Ids = { "darkcal", "fractioncal", "lampcal", "manualaref", "o3gencal", "backpressurecomp", "autoleakcheck",
            "pressurecal", "samplepressurecal", "regpressurecal", "flowcal", "ozoneflowcal", "oxyflowcal", "t640flowcal5", "t640flowcal11", "linearityadjust" };

        /// <summary>
        /// Per-test tag set shared by the helpers below, so a value written by a screen can be read
        /// back and an instrument answer can be written in.
        /// </summary>
        TagsManager tags = new TagsManager();

        /// <summary>
        /// Runs the test body in a shell built for the given family, for the tests that need
        /// options of a particular family such as "700" or "640".
        /// </summary>
        void With(string family, Action<HmiShellv2> test) { ShellHost.WithCalibrationGroup(tags, Ids, family, test); }

        /// <summary>
        /// Uses the family from the configuration, for tests that do not depend on one.
        /// </summary>
        void With(Action<HmiShellv2> test) { With(Configuration.Instance.InstrumentFamily, test); }

        /// <summary>
        /// Screens are always reached through the menu entry, as an operator would, and not by
        /// building the screen directly.
        /// </summary>
        static HmiScreen Open(HmiShellv2 shell, string id) { return ShellHost.OpenFromMenu(shell, id); }

        static T Get<T>(Control screen, string name) where T : Control { return ShellHost.Find<T>(screen, name); }

        /// <summary>
        /// Reads back a tag as text, which is how the screens' commands such as "CALIBRATE" or
        /// "NONE" are compared.
        /// </summary>
        string Value(string name) { return tags.FindByName(name).ValueStr; }

        /// <summary>
        /// Plays the instrument: it writes a state or measurement tag as if the instrument had
        /// reported it.
        /// </summary>
        void Answer(string name, string value)
        {
            // Cast to Tag because validity and the text value are set through the concrete class.
            var tag = (Tag)tags.FindByName(name);
            // Validity is set first, so the tag already counts as a valid reading when the value
            // change reaches the screen.
            tag.IsValueValid = true;
            tag.ValueStr = value;
        }

        /// <summary>
        /// Each row gives the screen id, its start button, the tag prefix, the command the click
        /// must write, the instrument's answer and the status text shown. For example, the darkcal
        /// row has btCalibrate write CALIBRATE to DARK_CAL_CONTROL, and a DARK_CAL_STATE of
        /// CALIBRATING shows "Calibrating".
        /// </summary>
        [Theory]
        [InlineData("darkcal", "btCalibrate", "DARK_CAL", "CALIBRATE", "CALIBRATING", "Calibrating")]
        [InlineData("fractioncal", "btCalibrate", "FRACTION_CAL", "CALIBRATE", "CALIBRATING", "Calibrating")]
        [InlineData("lampcal", "btCalibrate", "LAMP_CAL", "CALIBRATE", "CALIBRATING", "Calibrating")]
        [InlineData("manualaref", "btCalibrate", "MAN_AREF", "CALIBRATE", "CALIBRATING", "Calibrating")]
        [InlineData("o3gencal", "btCalibrate", "O3_GEN_CAL", "CALIBRATE", "CALIBRATING", "Calibrating")]
        [InlineData("backpressurecomp", "btCalibrate", "BACK_PRES_COMP", "CALIBRATE", "CALIBRATING", "Calibrating")]
        [InlineData("autoleakcheck", "btCheck", "AUTO_LEAK_CHECK", "CALIBRATE", "CALIBRATING", "Calibrating")]
        [InlineData("samplepressurecal", "btCalibrate", "PRESSURE_CAL", "CALIBRATE", "CALIBRATING", "Calibrating")]
        [InlineData("regpressurecal", "btCalibrate", "REG_PRESSURE_CAL", "CALIBRATE", "CALIBRATING", "Calibrating")]
        [InlineData("oxyflowcal", "btCalibrate", "OXY_FLOW_CAL", "CALIBRATE", "CALIBRATING", "Calibrating")]
        [InlineData("t640flowcal5", "btnStart", "FLOW5_CAL", "START", "RUNNING", "Calibrating")]
        [InlineData("linearityadjust", "btStart", "LINEARITY_ADJUST", "CHECK", "ALLOWED", "Allowed")]
        public void ButtonWritesTheCommandAndTheInstrumentsAnswerShows(string id, string button, string tag, string command, string answer, string shown)
        {
            With(shell =>
            {
                var screen = Open(shell, id);
                // The control tag starts idle, so the command checked after the click can only
                // have come from the button.
                Assert.Equal("NONE", Value(tag + "_CONTROL"));
                // Only the CALIBRATE commands ask for confirmation, so YES is arranged before the
                // click that raises the dialog.
                if (command == "CALIBRATE") ShellHost.PressOnDialog("YES");
                ShellHost.Click(Get<HmiButton>(screen, button));
                Assert.Equal(command, Value(tag + "_CONTROL"));

                Answer(tag + "_STATE", answer);
                Assert.Equal(shown, Get<HmiLabel>(screen, "lbStatusVal").Text);
                // Once the instrument reports the answer, the start button stays disabled while
                // the run lasts.
                Assert.False(Get<HmiButton>(screen, button).Enabled);
                if (command != "CHECK") Assert.Equal("NONE", Value(tag + "_CONTROL"));   // taken: the command returns to NONE
            });
        }

        /// <summary>
        /// Covers the progress cancel flag. It is ignored while idle, becomes a CANCEL command
        /// while calibrating and is cleared again, and the CANCELED answer resets the screen.
        /// </summary>
        [Fact]
        public void ProgressCancelSendsCancelOnlyWhileCalibratingAndTheCancelShows()
        {
            With(shell =>
            {
                var screen = Open(shell, "darkcal");
                // A measured offset of 1.25 is shown with three decimals and a unit, as "1.250
                // mV".
                Answer("DARK_CAL_OFFSET_MEASURED", "1.25");
                Assert.Equal("1.250 mV", Get<HmiLabel>(screen, "lbMeasDarkVal").Text);

                // Cancel raised while no calibration is running must leave the control tag at
                // NONE.
                Answer("ACTION_PROGRESS_CANCEL", "True");
                Assert.Equal("NONE", Value("DARK_CAL_CONTROL"));

                Answer("DARK_CAL_STATE", "CALIBRATING");
                Answer("ACTION_PROGRESS_CANCEL", "True");
                Assert.Equal(new[] { "CANCEL", "False" }, new[] { Value("DARK_CAL_CONTROL"), Value("ACTION_PROGRESS_CANCEL") });

                // The instrument confirms the cancel. The command is cleared, the status reads
                // "Canceled" and calibrating is offered again.
                Answer("DARK_CAL_STATE", "CANCELED");
                Assert.Equal("NONE", Value("DARK_CAL_CONTROL"));
                Assert.Equal("Canceled", Get<HmiLabel>(screen, "lbStatusVal").Text);
                Assert.True(Get<HmiButton>(screen, "btCalibrate").Enabled);
            });
        }

        /// <summary>
        /// Covers a declined confirmation and the failure result box after an accepted one.
        /// </summary>
        [Fact]
        public void DeclinedCalibrationWritesNothingAndAFailureAfterACalibrateIsReported()
        {
            With(shell =>
            {
                var screen = Open(shell, "lampcal");
                // NO is arranged first, so the click must not write any command.
                ShellHost.PressOnDialog("NO");
                ShellHost.Click(Get<HmiButton>(screen, "btCalibrate"));
                Assert.Equal("NONE", Value("LAMP_CAL_CONTROL"));

                ShellHost.PressOnDialog("YES");
                ShellHost.Click(Get<HmiButton>(screen, "btCalibrate"));
                // OK is arranged for the result box that the FAILED answer below brings up.
                ShellHost.PressOnDialog("OK");
                Answer("LAMP_CAL_STATE", "FAILED");
                Assert.Equal(DialogResult.OK, shell.DialogResult);   // the result box was shown and closed
                // After the failure the command returns to NONE and the status reads "Failed".
                Assert.Equal(new[] { "NONE", "Failed" }, new[] { Value("LAMP_CAL_CONTROL"), Get<HmiLabel>(screen, "lbStatusVal").Text });
            });
        }

        /// <summary>
        /// Covers the pressure screen. It switches a diluent valve output into diagnostic mode,
        /// shows its calibrate panel only then, and puts the output back when left.
        /// </summary>
        [Fact]
        public void PressureCalEnablesItsDigitalOutputAndTakesTheActualPressure()
        {
            With(shell =>
            {
                var screen = Open(shell, "pressurecal");
                // The calibrate panel is hidden until the output is enabled.
                Assert.False(Get<Control>(screen, "panelCalibrate").Visible);
                ShellHost.Click(Get<HmiButton>(screen, "btEnable"));
                // Enabling writes both the setpoint and the mode of the digital output.
                Assert.Equal(new[] { "True", "True" }, new[] { Value("DO_DILUENT_VALVE_DIAG_SETPT"), Value("DO_DILUENT_VALVE_DIAG_MODE") });
                Assert.True(Get<Control>(screen, "panelCalibrate").Visible);

                // Keypad entry of 14.7: CLR empties the field, and ENTER accepts the keys typed
                // after it.
                ShellHost.PressOnDialog("CLR", "1", "4", ".", "7", "ENTER");
                ShellHost.Click(Get<HmiButton>(screen, "btActualPres"));
                Assert.Equal("14.7", Value("DILUENT_PRESSURE_CAL_ACTUAL_PRESSURE_VALUE"));
                // The button shows the written value with three decimals and the PSIG unit.
                Assert.Equal("14.700 PSIG", Get<HmiButton>(screen, "btActualPres").Text);

                // Opening another screen from the menu is what leaves pressurecal.
                Open(shell, "samplepressurecal");
                Assert.Equal("False", Value("DO_DILUENT_VALVE_DIAG_MODE"));   // the output goes back to normal when the screen is left
            });
        }

        /// <summary>
        /// Covers ozoneflowcal, where btCalibrate waits for the FLOWING answer, and flowcal, which
        /// has no enable step.
        /// </summary>
        [Fact]
        public void FlowCalWithFlowEnableCalibratesOnlyWhileFlowingAndCancelsTheFlowWhenLeft()
        {
            With(shell =>
            {
                var screen = Open(shell, "ozoneflowcal");
                // Calibrating is not offered until flow has been requested and reported.
                Assert.False(Get<HmiButton>(screen, "btCalibrate").Enabled);
                ShellHost.Click(Get<HmiButton>(screen, "btEnable"));
                // The enable button requests flow with the FLOW command.
                Assert.Equal("FLOW", Value("OZONE_FLOW_CAL_CONTROL"));

                Answer("OZONE_FLOW_CAL_STATE", "FLOWING");
                Assert.True(Get<HmiButton>(screen, "btCalibrate").Enabled);
                // While flowing, enable is disabled and calibrate is offered.
                Assert.False(Get<HmiButton>(screen, "btEnable").Enabled);

                var plain = Open(shell, "flowcal");
                // Leaving ozoneflowcal while it flows writes CANCEL to its control tag.
                Assert.Equal("CANCEL", Value("OZONE_FLOW_CAL_CONTROL"));
                // flowcal hides the enable step and offers calibrate at once.
                Assert.False(Get<HmiButton>(plain, "btEnable").Visible);
                Assert.True(Get<HmiButton>(plain, "btCalibrate").Enabled);
            });
        }

        /// <summary>
        /// Covers o3gencal, which writes the operator's value and CONTINUE once the instrument asks
        /// with WAIT_VALUE.
        /// </summary>
        [Fact]
        public void OzoneGenCalAsksTheActualValueWhenTheInstrumentWaitsForIt()
        {
            With("700", shell =>
            {
                // The o3gencal entry depends on the ozone generator option, so the option is set
                // and the menu is polled until it lists the screen.
                Answer("FO_O3_GEN", "True");
                Assert.True(ShellHost.Pump(3000, () => ShellHost.Menu(shell).Contains("o3gencal")));
                var screen = Open(shell, "o3gencal");
                // The value 450 is arranged on the keypad before the instrument's request that
                // makes the screen ask for it.
                ShellHost.PressOnDialog("CLR", "4", "5", "0", "ENTER");
                Answer("O3_GEN_CAL_STATE", "WAIT_VALUE");
                // On WAIT_VALUE the screen writes the entered 450 to the actual value tag and the
                // CONTINUE command.
                Assert.Equal(new[] { "450", "CONTINUE" }, new[] { Value("O3_GEN_CAL_ACTUAL_VALUE"), Value("O3_GEN_CAL_CONTROL") });

                Open(shell, "darkcal");
                Answer("O3_GEN_CAL_STATE", "CANCELED");     // a screen that was left no longer follows the instrument
                // The left screen's label must not take the "Canceled" text from the state change.
                Assert.NotEqual("Canceled", Get<HmiLabel>(screen, "lbStatusVal").Text);
            });
        }

        /// <summary>
        /// Covers the T640 flow screen, whose buttons follow FLOW5_CAL_STATE: calibrate and stop
        /// while RUNNING, start once back at IDLE.
        /// </summary>
        [Fact]
        public void T640FlowCalButtonsFollowTheRunState()
        {
            With(shell =>
            {
                var screen = Open(shell, "t640flowcal5");
                // Calibrate is disabled until the instrument reports RUNNING.
                Assert.False(Get<HmiButton>(screen, "btCalibrate").Enabled);
                Answer("FLOW5_CAL_STATE", "RUNNING");
                ShellHost.Click(Get<HmiButton>(screen, "btCalibrate"));
                Assert.Equal("CALIBRATE", Value("FLOW5_CAL_CONTROL"));
                ShellHost.Click(Get<HmiButton>(screen, "btnStop"));
                Assert.Equal("STOP", Value("FLOW5_CAL_CONTROL"));

                // IDLE clears the command, enables start and disables stop again.
                Answer("FLOW5_CAL_STATE", "IDLE");
                Assert.Equal("NONE", Value("FLOW5_CAL_CONTROL"));
                Assert.True(Get<HmiButton>(screen, "btnStart").Enabled);
                Assert.False(Get<HmiButton>(screen, "btnStop").Enabled);
            });
        }

        /// <summary>
        /// Covers linearityadjust. An empty target entry keeps the stored target, and calibrating
        /// is offered only under ALLOWED.
        /// </summary>
        [Fact]
        public void LinearityAdjustCalibratesOnlyWhenAllowedAndKeepsTheTargetOnAnEmptyEntry()
        {
            With(shell =>
            {
                var screen = Open(shell, "linearityadjust");
                Answer("CO_TARGET_MID1_CONC_1", "40");
                // CLR then ENTER submits an empty entry, which must leave the target of 40
                // unchanged.
                ShellHost.PressOnDialog("CLR", "ENTER");
                ShellHost.Click(Get<HmiButton>(screen, "btTargConc"));
                Assert.Equal("40", Value("CO_TARGET_MID1_CONC_1"));

                // NOT_ALLOWED disables calibrate, and ALLOWED below enables it again.
                Answer("LINEARITY_ADJUST_STATE", "NOT_ALLOWED");
                Assert.False(Get<HmiButton>(screen, "btCalibrate").Enabled);
                Answer("LINEARITY_ADJUST_STATE", "ALLOWED");
                ShellHost.PressOnDialog("YES");
                ShellHost.Click(Get<HmiButton>(screen, "btCalibrate"));
                // The calibrate command here is CAL, not CALIBRATE.
                Assert.Equal("CAL", Value("LINEARITY_ADJUST_CONTROL"));

                // Stop writes CANCEL, and the CANCELED answer clears it and re-enables start.
                ShellHost.Click(Get<HmiButton>(screen, "btStop"));
                Assert.Equal("CANCEL", Value("LINEARITY_ADJUST_CONTROL"));
                Answer("LINEARITY_ADJUST_STATE", "CANCELED");
                Assert.Equal("NONE", Value("LINEARITY_ADJUST_CONTROL"));
                Assert.True(Get<HmiButton>(screen, "btStart").Enabled);
            });
        }

        /// <summary>
        /// Each row gives a family, a screen id and the option tag that unlocks it. For example, on
        /// family 700 the flowcal entry appears only after FO_PHOTO turns True.
        /// </summary>
        [Theory]
        [InlineData("700", "backpressurecomp", "FO_PHOTO")]
        [InlineData("700", "samplepressurecal", "FO_PHOTO")]
        [InlineData("700", "flowcal", "FO_PHOTO")]
        [InlineData("700", "o3gencal", "FO_O3_GEN")]
        [InlineData("700", "regpressurecal", "FO_PERM_TUBE1")]
        [InlineData("640", "t640flowcal11", "FO_640X")]
        public void ScreenOfAFamilyIsListedOnlyOnceTheInstrumentHasItsOption(string family, string id, string option)
        {
            With(family, shell =>
            {
                // Without its option the screen is missing, while darkcal stays listed.
                Assert.DoesNotContain(id, ShellHost.Menu(shell));
                Assert.Contains("darkcal", ShellHost.Menu(shell));
                // On family 640, t640flowcal5 is listed without the option that t640flowcal11
                // needs.
                if (family == "640") Assert.Contains("t640flowcal5", ShellHost.Menu(shell));
                Answer(option, "True");
                // The menu updates asynchronously, so the check polls within Pump's 3000 limit.
                Assert.True(ShellHost.Pump(3000, () => ShellHost.Menu(shell).Contains(id)));
            });
        }
    }
}
