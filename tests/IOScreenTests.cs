/*
 * Drives the HMI's input, output and debug screens against the tag set loaded from the
 * NullDriver's tags.xml, and checks what they show and what they write back to the tags. Each test
 * instance loads its own tag set in the constructor. With starts a shell on that tag set, adds and
 * initialises the screens for the given menu ids, runs the test body, and always stops the shell.
 * Open goes through the shell's private navigation object to switch screens. Report plays the
 * instrument setting a value, and OnDialog arms a timer before a click so the modal dialog that
 * click opens can be answered.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Screens;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using mirabyte.Mobile.TouchControls2;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The analog/digital input and output screens and the debug screens, on the NullDriver's tag set.</summary>
    [Collection("HMI")]
    public class IOScreenTests
    {
        /// <summary>The instrument's tag set (the NullDriver's tags.xml), loaded as the program's start loads it.</summary>
        readonly TagsManager tags = new TagsManager();

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from the file's values,
        /// and tag edits made before With are seen by the screens when they initialise.
        /// </summary>
        public IOScreenTests()
        {
            // The path is resolved from the test assembly's base directory, so the NullDriver
            // folder holding tags.xml must sit beside the test output.
            using (var xml = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NullDriver", "tags.xml")))
                new TagDefinitionXmlDecoder(true).DecodeTags(tags, xml);
            // Initialisation runs only after DecodeTags has created every tag from the file.
            tags.OnInitialize(true);
        }

        ITag T(string name) { return tags.FindByName(name); }
        /// <summary>
        /// D and B read a tag's current typed value through FindByName&lt;T&gt;, so they are only
        /// meant for TagDouble and TagBool tags.
        /// </summary>
        double D(string name) { return tags.FindByName<TagDouble>(name).Value; }
        bool B(string name) { return tags.FindByName<TagBool>(name).Value; }

        /// <summary>The instrument reports a value, as the NullDriver does.</summary>
        void Report(string name, string value) { ((Tag)T(name)).RemotingServerSetValue(true, value, DateTime.Now); }

        /// <summary>Runs the test on a started shell holding the screens of these menu ids, added and initialised as the menu does.</summary>
        void With(Action<HmiShellv2> test, params string[] ids)
        {
            // The shell is started on this test's tag set, and the finally block stops it whether
            // the body passes, fails or throws.
            var shell = ShellHost.Start(tags);
            try
            {
                // Screens come from ScreenFactory by menu id, not by screen name. For example,
                // "analogoutput1" gives the screen that later tests open as
                // "AnalogOutputsScreen1".
                foreach (var screen in ids.Select(id => ScreenFactory.GetScreen(id, shell)))
                {
                    // Each screen is added to the shell before its OnInitialize runs, the same
                    // order the menu uses.
                    shell.AddScreen(screen);
                    screen.OnInitialize();
                }
                // The body runs on the calling thread. Any dialog it opens is answered by timer
                // ticks pumped by that dialog's own message loop.
                test(shell);
            }
            finally { ShellHost.Stop(shell); }
        }

        /// <summary>Shows the screen as the shell's navigation does (the old one loses the focus).</summary>
        static T Open<T>(HmiShellv2 shell, string name) where T : HmiScreen
        {
            // _navigation is a private field of HmiShellv2 and GoToScreen is looked up by name. If
            // either is renamed, GetField or GetMethod returns null and every test that calls Open
            // fails with a NullReferenceException.
            object nav = typeof(HmiShellv2).GetField("_navigation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shell);
            nav.GetType().GetMethod("GoToScreen").Invoke(nav, new object[] { name });
            // This returns the instance the shell holds. A T that does not match the screen's type
            // throws InvalidCastException.
            return (T)shell.FindScreen(name);
        }

        /// <summary>
        /// Controls are located by name anywhere under root, through ShellHost.
        /// </summary>
        static T Find<T>(Control root, string name) where T : Control { return ShellHost.Find<T>(root, name); }

        /// <summary>
        /// Click accepts any control type, so it works for buttons, checkboxes and containers
        /// alike.
        /// </summary>
        static void Click(Control root, string name) { ShellHost.Click(Find<Control>(root, name)); }

        static bool Enabled(Control root, string button) { return Find<HmiButton>(root, button).Enabled; }

        static TouchListDefaultItemA Item(Control screen, string list, int index)
        {
            // Index 0 is the list's first row. The cast assumes every row of these lists is a
            // TouchListDefaultItemA.
            return (TouchListDefaultItemA)Find<TouchListBoxA>(screen, list).Items[index];
        }

        /// <summary>When the next dialog opens, runs act on it.</summary>
        static void OnDialog(Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI thread whenever a message loop pumps,
            // including the modal loop of a dialog that the next click opens. It polls for that
            // dialog every 100 ms.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Shell windows are HmiForm instances, so the first visible form that is not one
                // is taken to be the dialog.
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is HmiForm) && f.Visible);
                // If no dialog is open yet, the handler returns and the next tick checks again.
                if (dialog == null) return;
                // The timer is disposed before act runs, so the handler acts only once, and a
                // dialog that act itself opens is not picked up by this timer.
                timer.Dispose();
                act(dialog);
            };
            // OnDialog must be called before the click that opens the dialog, because that click
            // does not return until the dialog closes.
            timer.Start();
        }

        /// <summary>When the next dialog opens, presses its buttons with these texts (a number selects that list row).</summary>
        static void OnDialog(params object[] keys)
        {
            // For example, OnDialog(0, "OK") selects row 0 of the dialog's list and then presses
            // OK.
            OnDialog(d => Press(d, keys));
        }

        static void Press(Form dialog, params object[] keys)
        {
            foreach (object key in keys)
            {
                // An int key sets SelectedIndex on the first visible TouchListBox found anywhere
                // in the dialog. Any other key is cast to string and clicked as a button text.
                if (key is int) All(dialog).OfType<TouchListBox>().First(l => l.Visible).SelectedIndex = (int)key;
                else ShellHost.Click(Key(dialog, (string)key));
            }
        }

        static Control Key(Form dialog, string text)
        {
            // The match is on exact Text among visible Button or HmiButton controls, and First
            // throws if no such key is showing.
            return All(dialog).First(c => c.Visible && (c is Button || c is HmiButton) && c.Text == text);
        }

        static Control[] All(Control c)
        {
            // This flattens the control tree depth first, so each child is followed by all of its
            // descendants.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))).ToArray();
        }

        [Fact]
        public void AnalogInputsShowTheirValuesAndCalibrateSendsTheCommand()
        {
            With(shell =>
            {
                var screen = Open<AInputScreen>(shell, "AInputScreen");
                // Row 0 of the analog inputs list is the 4096 mV reference.
                var item = Item(screen, "listBoxIO", 0);
                Assert.Equal("Ref 4096 mV", item.Text);
                // The assert follows Report without pumping messages, so the row's subtext has to
                // be refreshed as soon as the tag changes.
                Report("AI_REF_4096_MV", "12.5");
                Assert.Equal("12.5 mV", item.SubText);

                Click(screen, "btCalibrate");
                Assert.Equal("CALIBRATE", T("AI_CAL_CONTROL").ValueStr);
            }, "analoginputs");
        }

        [Fact]
        public void CalibrateIsDisabledWhileTheInputsCalibrateAndAResultResetsTheCommand()
        {
            With(shell =>
            {
                var screen = Open<AInputScreen>(shell, "AInputScreen");
                var button = Find<HmiButton>(screen, "btCalibrate");
                // The click sends the calibrate command. The instrument then reports CALIBRATING,
                // which must disable the button.
                Click(screen, "btCalibrate");
                Report("AI_CAL_STATE", "CALIBRATING");
                Assert.False(button.Enabled);
                Assert.Equal("Calibrating", Find<HmiLabel>(screen, "lbStatusVal").Text);

                // A FAILED result re-enables Calibrate and puts AI_CAL_CONTROL back to NONE.
                Report("AI_CAL_STATE", "FAILED");
                Assert.True(button.Enabled);
                Assert.Equal("Failed", Find<HmiLabel>(screen, "lbStatusVal").Text);
                Assert.Equal("NONE", T("AI_CAL_CONTROL").ValueStr);
            }, "analoginputs");
        }

        [Fact]
        public void DigitalInputsShowTheirState()
        {
            With(shell =>
            {
                var item = Item(Open<DInputScreen>(shell, "DInputScreen"), "listBoxIO", 0);
                Assert.Equal("Digital Input 1", item.Text);
                // Assert.Same compares icons by reference, so the registry must hand back the same
                // image instance on every lookup.
                Assert.Same(HmiIcon.Registry.GetAlphaImage("off_button"), item.LeftIcon);
                Report("DI_INPUT1", "True");
                Assert.Same(HmiIcon.Registry.GetAlphaImage("on_button"), item.LeftIcon);
            }, "digitalinputs");
        }

        [Fact]
        public void MappingASignalToAnAnalogOutputWritesItsMapAndRangeOnApply()
        {
            With(shell =>
            {
                var screen = Open<AnalogOutputsScreen>(shell, "AnalogOutputsScreen1");
                OnDialog(0, "OK");          // Ref 4096 mV
                Click(screen, "btMapName");
                // Choosing a signal leaves a change pending, which enables Apply.
                Assert.True(Enabled(screen, "btApply"));

                Click(screen, "btApply");
                Assert.Equal("AI_REF_4096_MV", T("AO_OUTPUT1_MAP").ValueStr);
                // Applying the map also writes the signal's range, and the test expects
                // AO_OUTPUT1_MAX to become 5000.
                Assert.Equal(5000.0, D("AO_OUTPUT1_MAX"));
                // Once the change is written nothing is pending, so Apply is disabled again.
                Assert.False(Enabled(screen, "btApply"));
            }, "analogoutput1");
        }

        [Fact]
        public void AnalogOutputLimitsAreEditableOnlyOnceMappedAndWithinTheSignalsRange()
        {
            With(shell =>
            {
                var screen = Open<AnalogOutputsScreen>(shell, "AnalogOutputsScreen2");
                // An unmapped output cannot take limits: btMin is disabled and shows dashes in
                // place of a value.
                Assert.False(Enabled(screen, "btMin"));
                Assert.Equal("-----", Find<HmiButton>(screen, "btMin").Text);

                OnDialog(0, "OK");
                Click(screen, "btMapName");
                // The flag starts true, so the assert below also fails if the dialog handler never
                // runs.
                bool enterTakes6000 = true;
                // The handler types 6000, records whether ENTER accepts it, then cancels. 6000
                // lies above the 5000 maximum the mapped signal gives, so ENTER is expected to be
                // disabled.
                OnDialog(d => { Press(d, "CLR", "6", "0", "0", "0"); enterTakes6000 = Key(d, "ENTER").Enabled; Press(d, "CANCEL"); });
                Click(screen, "btMin");
                Assert.False(enterTakes6000);
                Click(screen, "btApply");
                // The cancelled entry leaves the minimum at 0 once the map is applied.
                Assert.Equal(0.0, D("AO_OUTPUT2_MIN"));
                Assert.Equal("AI_REF_4096_MV", T("AO_OUTPUT2_MAP").ValueStr);
            }, "analogoutput2");
        }

        [Fact]
        public void SettingAnAnalogOutputPutsItInDiagnosticModeUntilTheScreenIsLeft()
        {
            // Output 1 is mapped before With, so the screen is already mapped when it initialises.
            T("AO_OUTPUT1_MAP").ValueStr = "AI_REF_4096_MV";
            With(shell =>
            {
                var screen = Open<AOutputScreen>(shell, "AOutputScreen");
                Assert.Equal("AO 1: Ref 4096 mV", Item(screen, "listBoxIO", 0).Text);
                // The keypad is cleared before typing, and 4, 2, ENTER then sets 42 as the
                // output's percentage.
                OnDialog("CLR", "4", "2", "ENTER");
                Click(screen, "btValue");
                Assert.True(B("AO_OUTPUT1_DIAG_MODE"));
                Assert.Equal(42.0, D("AO_OUTPUT1_DIAG_PERCENT"));

                ShellHost.Click(ShellHost.Find<HmiButton>(shell, "btnSetup"));     // the output's configuration
                Assert.True(shell.FindScreen("AnalogOutputsScreen1").Visible);
                // Leaving the screen takes the output out of diagnostic mode.
                Assert.False(B("AO_OUTPUT1_DIAG_MODE"));
            }, "analogoutputs", "analogoutput1");
        }

        [Fact]
        public void AnAnalogOutputIsSetOnlyWhenMappedAndCalibrated()
        {
            T("AO_OUTPUT1_MAP").ValueStr = "AI_REF_4096_MV";
            // Output 1 is mapped but not calibrated, so its value button must be disabled and show
            // why.
            tags.FindByName<TagBool>("AO_OUTPUT1_CALIBRATED").Value = false;
            With(shell =>
            {
                var screen = Open<AOutputScreen>(shell, "AOutputScreen");
                var button = Find<HmiButton>(screen, "btValue");
                Assert.False(button.Enabled);
                Assert.Equal("Not Calibrated", button.Text);

                // Row 1 is output 2, which no map was set for, so the button stays disabled.
                Find<TouchListBoxA>(screen, "listBoxIO").SelectedIndex = 1;
                Assert.Equal("Not Mapped", Find<HmiLabel>(screen, "lbInput").Text);
                Assert.False(button.Enabled);
            }, "analogoutputs");
        }

        [Fact]
        public void AutomaticAndManualOutputCalibrationSendTheirCommands()
        {
            T("AO_OUTPUT1_MAP").ValueStr = "AI_REF_4096_MV";
            T("AO_OUTPUT2_MAP").ValueStr = "AI_REF_4096_MV";
            // Output 1 keeps automatic calibration, so it is the first selection shown, and output
            // 2 is switched to manual.
            T("AO_OUTPUT2_CALIBRATION_TYPE").ValueStr = "MANUAL";
            With(shell =>
            {
                var screen = Open<AnalogOutputsCalScreen>(shell, "AnalogOutputsCalScreen");
                Assert.Equal("AUTO", Find<HmiButton>(screen, "btOutput").Text);
                Click(screen, "btStart");
                Assert.Equal("AUTO", T("AO_CAL_CONTROL").ValueStr);

                OnDialog(1, "OK");          // OUT 2
                Click(screen, "btOutput");
                Click(screen, "btStart");
                Assert.Equal("AO2 MANUAL", T("AO_CAL_CONTROL").ValueStr);
                // The instrument reports the manual zero step. The asserts then expect the zero
                // target to be 10.0 after a single btUp10 press, with Accept sending ACCEPT.
                Report("AO2_CAL_STATE", "AO2 MANUAL ZERO");
                Click(screen, "btUp10");
                Click(screen, "btAccept");
                Assert.Equal(10.0, D("AO_OUTPUT_TARGET_ZERO_VOLTAGE"));
                Assert.Equal("ACCEPT", T("AO_CAL_CONTROL").ValueStr);
            }, "analogoutputscal");
        }

        [Fact]
        public void ManualAdjustStopsAtTheTargetsLimit()
        {
            T("AO_OUTPUT1_MAP").ValueStr = "AI_REF_4096_MV";
            T("AO_OUTPUT1_RANGE").ValueStr = "Current";     // not auto-calibrated
            With(shell =>
            {
                var screen = Open<AnalogOutputsCalScreen>(shell, "AnalogOutputsCalScreen");
                // Adjust buttons stay disabled until a calibration is started and reports a manual
                // step.
                Assert.False(Enabled(screen, "btUp1"));
                Click(screen, "btStart");
                Report("AO1_CAL_STATE", "AO1 MANUAL SPAN");     // target 4500 of 4000..5000
                // Five steps of 100 from the 4500 target reach the 5000 limit exactly: 4600, 4700,
                // 4800, 4900, 5000. At that point the up buttons are disabled while the down
                // buttons stay enabled.
                for (int i = 0; i < 5; i++) Click(screen, "btUp100");
                Assert.Equal(5000.0, D("AO_OUTPUT_TARGET_SPAN_VOLTAGE"));
                Assert.False(Enabled(screen, "btUp1"));
                Assert.True(Enabled(screen, "btDown100"));

                // A success result ends the calibration: Accept is disabled and the command goes
                // back to NONE.
                Report("AO1_CAL_STATE", "AO1 SUCCESS");
                Assert.False(Enabled(screen, "btAccept"));
                Assert.Equal("NONE", T("AO_CAL_CONTROL").ValueStr);
            }, "analogoutputscal");
        }

        [Fact]
        public void TogglingADigitalOutputDrivesItInDiagnosticMode()
        {
            With(shell =>
            {
                var screen = Open<DOutputScreen>(shell, "DOutputScreen");
                var check = Find<HmiCheckbox>(screen, "checkOnOff");
                // The checkbox gets a click and then a left-button mouse-up at (5,5) through the
                // protected Control.OnMouseUp, called by reflection. The asserts expect diagnostic
                // mode and the set point to be on afterwards.
                ShellHost.Click(check);
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(check, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Assert.True(B("DO_OUTPUT1_DIAG_MODE"));
                Assert.True(B("DO_OUTPUT1_DIAG_SETPT"));

                // The instrument reporting the output as on switches the row's icon to on_button.
                Report("DO_OUTPUT1", "True");
                Assert.Same(HmiIcon.Registry.GetAlphaImage("on_button"), Item(screen, "listBoxIO", 0).LeftIcon);

                ShellHost.Click(ShellHost.Find<HmiButton>(shell, "btnSetup"));     // the mapping
                Assert.True(shell.FindScreen("DigitalOutputsScreen").Visible);
                // Opening the mapping screen from Setup takes the output out of diagnostic mode.
                Assert.False(B("DO_OUTPUT1_DIAG_MODE"));
            }, "digitaloutputs", "digitaloutputsmap");
        }

        [Fact]
        public void MappingASignalToADigitalOutputWritesMapAndPolarityOnApply()
        {
            With(shell =>
            {
                var screen = Open<DigitalOutputsScreen>(shell, "DigitalOutputsScreen");
                var signals = Find<TouchListBoxA>(screen, "listBoxSigs");
                signals.SelectedIndex = 1;     // Not Mapped, as the instrument has it: nothing to apply
                Click(screen, "btMap");
                Assert.False(Enabled(screen, "btPolarity"));
                Assert.False(Enabled(screen, "btApply"));

                signals.SelectedIndex = 0;     // Digital Input 1
                Click(screen, "btMap");
                // Toggling polarity shows a leading minus before the mapped signal's name, and
                // applying it stores POLARITY as false.
                Click(screen, "btPolarity");
                Assert.Equal("-DI_INPUT1", Item(screen, "listBoxOuts", 0).SubText);
                Click(screen, "btApply");
                Assert.Equal("DI_INPUT1", T("DO_OUTPUT1_MAP").ValueStr);
                Assert.False(B("DO_OUTPUT1_POLARITY"));
            }, "digitaloutputsmap");
        }

        [Fact]
        public void ExternalInputUnitsAreEditedAndCarriedToSlopeOffsetAndValue()
        {
            With(shell =>
            {
                var screen = Open<ExternalAnalogInputsScreen>(shell, "ExternalAnalogInputsScreen");
                // Row 1 selects channel 2, and the heading label follows the selection.
                Find<TouchListBoxA>(screen, "tlb_channel_select").SelectedIndex = 1;
                Assert.Equal("Channel 2 Settings:", Find<HmiLabel>(screen, "lbl_channel_selected").Text);
                // The keyboard dialog first erases with Back, then types P, P, M and confirms with
                // ENTER.
                OnDialog("Back", "P", "P", "M", "ENTER");
                // TMW_units is a container, and its btnValue button opens the keyboard dialog.
                Click(Find<Control>(screen, "TMW_units"), "btnValue");
                Assert.Equal("PPM", T("AI_EXTERNAL_CHANNEL_2_UNITS").ValueStr);
                // The new units are carried to the related tags: the slope gets them per volt,
                // while offset and engineering value get them as they are.
                Assert.Equal("PPM/Volts", T("AI_EXTERNAL_CHANNEL_2_SLOPE").Units);
                Assert.Equal("PPM", T("AI_EXTERNAL_CHANNEL_2_OFFSET").Units);
                Assert.Equal("PPM", T("AI_EXTERNAL_CHANNEL_2_ENG_VALUE").Units);
            }, "externalanaloginputs");
        }

        [Fact]
        public void ExternalInputsAreListedOnlyWithTheirFactoryOption()
        {
            // The factory option is turned off before the screen initialises.
            tags.FindByName<TagBool>("FO_EXT_ANALOG_IN").Value = false;
            With(shell =>
            {
                var screen = shell.FindScreen("ExternalAnalogInputsScreen");
                Assert.False(screen.IsDisplayAllowed);
                // IsDisplayAllowed follows the option tag at once, with no re-initialisation in
                // between.
                tags.FindByName<TagBool>("FO_EXT_ANALOG_IN").Value = true;
                Assert.True(screen.IsDisplayAllowed);
                ShellHost.Pump(1500, () => false);      // the menu refresh the option asked for runs before the shell closes
            }, "externalanaloginputs");
        }

        [Fact]
        public void DebugScreenCreatesDebugTagsAndChangesThemWhileShown()
        {
            With(shell =>
            {
                var screen = Open<DebugScreen_1>(shell, "DebugScreen_1");
                // The first debug screen lists ten rows, and opening it leaves DEBUG_10 defined
                // with mV units.
                Assert.Equal(10, Find<TouchListBoxA>(screen, "listBoxIO").Items.Count);
                var tag = tags.FindByName<TagDouble>("DEBUG_10");
                Assert.Equal("mV", tag.Units);
                // Pump waits up to 6 s for DEBUG_10 to be valid and for its row, index 9, to show
                // a value other than 0.0 mV.
                Assert.True(ShellHost.Pump(6000, () => tag.IsValueValid && Item(screen, "listBoxIO", 9).SubText != "0.0 mV"));

                // With the second debug screen shown, two readings 200 ms apart must be equal, so
                // DEBUG_10 is expected to stop changing once its screen is hidden.
                Open<DebugScreen_2>(shell, "DebugScreen_2");
                ShellHost.Pump(200, () => false);
                double last = tag.Value;
                ShellHost.Pump(200, () => false);
                Assert.Equal(last, tag.Value);
            }, "debug1", "debug2");
        }
    }
}
