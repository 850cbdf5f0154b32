/*
 * Drives the gas generation screen and its step panels inside a started shell, playing both the
 * user and the instrument. Each instance loads the NullDriver tags and records every tag value
 * change as "NAME=value" in writes. With clears that record once the screen is shown, so
 * assertions see, in order, only the changes made by the test's own presses. Set reports values as
 * the instrument would, Edit arms a dialog answer before pressing the button that opens the
 * dialog, and InstrumentLists answers the screen's list loading. Tests that change
 * Configuration.Instance restore it in finally, and those that set tags before With affect only
 * their own instance.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>The generation screens and their step panels, hosted in the shell on the NullDriver's tag set.</summary>
    [Collection("HMI")]
    public class GenerateScreenTests
    {
        TagsManager tags = new TagsManager();
        List<string> writes = new List<string>();   // what the instrument receives, as the NullDriver prints it

        public GenerateScreenTests()
        {
            // The path is relative, so it is resolved against the current directory.
            using (var xml = new StreamReader(Path.Combine("NullDriver", "tags.xml")))
                new TagDefinitionXmlDecoder(true).DecodeTags(tags, xml);
            tags.OnInitialize(true);   // as the start does: the instrument's own (read-only) values are invalid until it reports them
            tags.CreateTag<TagBool>("FO_GATED");   // the shell host's own menu
            // Entries are only added while the test runs; With empties the list before each body.
            tags.OnTagValueChanged += (s, e) => writes.Add(e.Tag.Name + "=" + e.Tag.ValueStr);
        }

        void With(string id, Action<HmiShellv2, HmiScreen> test)
        {
            var shell = ShellHost.Start(tags);
            try
            {
                // The screen is added, initialised, given focus and shown before writes is
                // cleared, so any values it writes while opening are not counted.
                HmiScreen screen = ScreenFactory.GetScreen(id, shell);
                shell.AddScreen(screen);
                screen.OnInitialize();
                screen.OnGotFocus();   // as the shell does when the menu selects it
                screen.Show();
                writes.Clear();
                // The finally block stops the shell even when an assertion throws.
                test(shell, screen);
            }
            finally { ShellHost.Stop(shell); }
        }

        /// <summary>The instrument reports a value.</summary>
        void Set(string name, object value) { ((Tag)tags.FindByName(name)).RemotingServerSetValue(true, value.ToString(), DateTime.Now); }
        /// <summary>
        /// The value as a string, as it stands now.
        /// </summary>
        string Value(string name) { return tags.FindByName(name).ValueStr; }
        /// <summary>
        /// Returns the first control with that name anywhere below root, hidden or not; the cast
        /// throws if the type differs, and First throws if the name is absent.
        /// </summary>
        static T Find<T>(Control root, string name) where T : Control { return (T)root.Controls.Find(name, true).First(); }
        static void Press(Control root, string name) { ShellHost.Click(Find<Control>(root, name)); }

        /// <summary>Runs the answer in the next dialog that opens.</summary>
        static void OnNextDialog(Action<Form> answer)
        {
            // Forms open at this moment are recorded, so the answer only goes to a form that opens
            // later.
            var before = Application.OpenForms.Cast<Form>().ToList();
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
                if (dialog == null) return;
                // Disposing the timer before answering makes the answer run only once.
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        static void Edit(Control root, string button, Action<Form> answer)
        {
            // The answer is armed before the press, so it is already polling when the dialog
            // appears.
            OnNextDialog(answer);
            Press(root, button);
        }

        static void Keys(Form dialog, params string[] keys)
        {
            // Only plain Buttons are matched, and a missing key makes First throw.
            foreach (var k in keys) ShellHost.Click(All(dialog).OfType<Button>().First(b => b.Visible && b.Text == k));
        }

        static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }

        static string[] Choices(Form dialog)
        {
            // Reads the Text property of each row in the first visible list through reflection.
            return All(dialog).OfType<TouchListBox>().First(l => l.Visible).Items
                .Select(i => (string)i.GetType().GetProperty("Text").GetValue(i, null)).ToArray();
        }

        static void Pick(Form dialog, string choice)
        {
            // The choice must be one of the offered rows, because the index comes from Choices.
            All(dialog).OfType<TouchListBox>().First(l => l.Visible).SelectedIndex = Array.IndexOf(Choices(dialog), choice);
            Keys(dialog, "OK");
        }

        /// <summary>The instrument answering the screen's list loading: each APPLY selects the entry named by the SELECT index.</summary>
        void InstrumentLists(string kind, string valueTag, params string[] values)
        {
            // kind is a tag prefix: for "SEQUENCE" the tags are SEQUENCE_SELECT_STATE,
            // SEQUENCE_SELECT_CONTROL, SEQUENCE_SELECT and SEQUENCE_COUNT.
            var state = tags.FindByName(kind + "_SELECT_STATE");
            var control = tags.FindByName(kind + "_SELECT_CONTROL");
            control.OnTagValueChange += (s, e) =>
            {
                // Only the APPLY command is answered; other control values are ignored.
                if (control.ValueStr != "APPLY") return;
                // The index comes from the SELECT tag: with values Zero, Span and Audit,
                // SEQUENCE_SELECT = 2 sets SEQUENCE_NAME to "Audit".
                Set(valueTag, values[int.Parse(Value(kind + "_SELECT"))]);
                // The state passes through NONE, so it changes to APPLIED even when the previous
                // answer was already APPLIED.
                state.ValueStr = "NONE";
                state.ValueStr = "APPLIED";
            };
            // The count is published only after the handler is attached, so no APPLY is missed.
            Set(kind + "_COUNT", values.Length);
        }

        [Fact]
        public void AutoGenerationWritesTheTargetThenApplies()
        {
            With("GenerateScreen", (shell, screen) =>
            {
                // Auto opens the step panel and enables Generate.
                Press(screen, "btAuto");
                var panel = Find<StepGenerateScreen>(screen, "StepGenerateScreen");
                Assert.True(panel.Visible && Find<HmiButton>(panel, "btTotalFlow").Visible && Find<HmiButton>(screen, "btGenerate").Enabled);
                Edit(panel, "btCalGas", d => Pick(d, "CO"));
                Edit(panel, "btCalGasConc", d => Keys(d, "CLR", "4", "0", "ENTER"));
                bool tooMuchFlowTaken = true;   // the flow tag's range is 0..20 SLPM
                Edit(panel, "btTotalFlow", d =>
                {
                    // Typing 2 and 5 gives 25, above the range, so ENTER is disabled; BACK removes
                    // the 5 and leaves 2, which ENTER accepts.
                    Keys(d, "CLR", "2", "5");
                    tooMuchFlowTaken = All(d).OfType<Button>().First(b => b.Text == "ENTER").Enabled;
                    Keys(d, "BACK", "ENTER");
                });
                Press(screen, "btGenerate");

                Assert.False(tooMuchFlowTaken);
                // Each setting is written as it is edited, and APPLY comes last, from Generate.
                Assert.Equal(new[] { "GAS_GENERATE_MODE=AUTO", "AUTO_TARG_GAS_NAME=CO", "AUTO_TARG_CONC=40", "AUTO_TARG_TOTAL_FLOW=2", "GAS_GENERATE_CONTROL=APPLY" }, writes);

                // the instrument takes it and generates
                Set("GAS_GENERATE_STATE", "APPLIED");
                // The instrument reports the generated gas, target and units, then the GENERATE
                // mode.
                Set("CAL_GAS_PRI_NAME", "CO");
                Set("CAL_GAS_PRI_TARGET", 40);
                Set("CAL_GAS_PRI_UNITS", "PPB");
                Set("INST_MODE", "GENERATE");
                Assert.False(panel.Visible);
                // Once the state reads APPLIED, the screen sets the command back to IDLE and
                // closes the panel.
                Assert.Equal("IDLE", Value("GAS_GENERATE_CONTROL"));
                Assert.Equal("AUTO", Find<HmiLabel>(screen, "lbGenStatus").Text);
                // The target is shown with three decimals, then the units and the gas.
                Assert.StartsWith("40.000 PPB CO", Find<HmiLabel>(screen, "lbGenStatusDetails").Text);
                ShellHost.Pump(1200, () => false);   // the shell refreshes its menu on the mode change a second later
            });
        }

        [Fact]
        public void GasesTheInstrumentLacksAreNeitherOfferedNorKept()
        {
            // Both are set before the shell starts, so the screen opens with NO offered and
            // selected.
            Set("NO_AVAIL", true);
            Set("AUTO_TARG_GAS_NAME", "NO");
            With("GenerateScreen", (shell, screen) =>
            {
                Press(screen, "btAuto");
                var panel = Find<StepGenerateScreen>(screen, "StepGenerateScreen");
                // NO is removed while the panel is open: the target falls back to ZERO and the
                // concentration button is hidden.
                Set("NO_AVAIL", false);
                Assert.Equal("ZERO", Value("AUTO_TARG_GAS_NAME"));
                Assert.False(Find<HmiButton>(panel, "btCalGasConc").Visible);

                string[] offered = null;
                Edit(panel, "btCalGas", d => { offered = Choices(d); Keys(d, "CANCEL"); });
                Assert.Equal(new[] { "ZERO", "CO", "SO2" }, offered);   // no NO, and no O3 without the generator
            });
        }

        [Fact]
        public void GptModesNeedTheGeneratorAndNoAndGptpsThePhotometerOnOutputA()
        {
            With("GenerateScreen", (shell, screen) =>
            {
                // With the default tags, GPT is disabled and the output panel is hidden.
                Assert.False(Find<HmiButton>(screen, "btGPT").Enabled);
                Assert.False(Find<HmiRoundPanel>(screen, "pnlOutput").Visible);
            });
            // These options are set between the two shells, so only the second screen sees them.
            foreach (var option in new[] { "FO_O3_GEN", "NO_AVAIL", "FO_PHOTO", "FO_DUAL_GAS_OUTPUT" }) Set(option, true);
            With("GenerateScreen", (shell, screen) =>
            {
                Assert.True(Find<HmiButton>(screen, "btGPT").Enabled && Find<HmiButton>(screen, "btGPTPS").Enabled);
                var output = Find<HmiRoundPanel>(screen, "pnlOutput");
                // A mouse-up on the output panel switches the selection to output B.
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(output, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Assert.Equal("OUTPUTB", Value("OUTPUT_A_B_SELECT"));
                // On output B, GPTPS is disabled and GPTZ stays enabled.
                Assert.False(Find<HmiButton>(screen, "btGPTPS").Enabled);
                Assert.True(Find<HmiButton>(screen, "btGPTZ").Enabled);

                Press(screen, "btGPTZ");
                var panel = Find<StepGPTScreen>(screen, "StepGPTScreen");
                Assert.Equal("GPTZ", Find<HmiLabel>(panel, "lbStepName").Text);
                Edit(panel, "btNOConc", d => Keys(d, "CLR", "4", "5", "0", "ENTER"));
                Press(screen, "btGenerate");
                // The output change is written first because it happens inside the test body,
                // after writes was cleared.
                Assert.Equal(new[] { "OUTPUT_A_B_SELECT=OUTPUTB", "GAS_GENERATE_MODE=GPTZ", "GPT_NO_TARG_CONC=450", "GAS_GENERATE_CONTROL=APPLY" }, writes);
            });
        }

        [Fact]
        public void ManualOzoneModesFollowTheGeneratorOptions()
        {
            // CNST is set before the shell starts, to show that the screen resets it.
            Set("MAN_O3_GEN_MODE", "CNST");
            With("GenerateScreen", (shell, screen) =>
            {
                Press(screen, "btManual");
                var panel = Find<StepManualScreen>(screen, "StepManualScreen");
                Assert.False(Find<HmiButton>(panel, "btGenMode").Enabled);   // no generator: mode forced off
                Assert.Equal("OFF", Value("MAN_O3_GEN_MODE"));

                // The generator options are turned on while the panel is open.
                Set("FO_O3_GEN_REF", true);
                Set("FO_O3_GEN", true);
                string[] offered = null;
                Edit(panel, "btGenMode", d => { offered = Choices(d); Pick(d, "CNST"); });
                Assert.Equal(new[] { "OFF", "CNST", "REF" }, offered);   // BNCH needs the photometer
                Assert.True(Find<HmiButton>(panel, "btGenModeMV").Visible);
                Edit(panel, "btGenModeMV", d => Keys(d, "CLR", "2", "5", "0", "0", "ENTER"));
                // 2500 is typed key by key and written as the millivolt value.
                Assert.Equal("2500", Value("MAN_O3_GEN_MV"));
            });
        }

        [Fact]
        public void StandbyAppliesAtOnceEvenWhenTheLastCommandWasApply()
        {
            With("GenerateScreen", (shell, screen) =>
            {
                Press(screen, "btAuto");
                // APPLY is already the last command when Standby is pressed.
                Press(screen, "btGenerate");   // the instrument has not answered yet
                writes.Clear();
                Press(screen, "btStandby");
                // IDLE is written before APPLY, so APPLY is a real change even though the command
                // was APPLY already.
                Assert.Equal(new[] { "GAS_GENERATE_MODE=STBY", "GAS_GENERATE_CONTROL=IDLE", "GAS_GENERATE_CONTROL=APPLY" }, writes);
            });
        }

        [Fact]
        public void ARefusedRequestIsReportedAndTheCommandReset()
        {
            With("GenerateScreen", (shell, screen) =>
            {
                Press(screen, "btPurge");
                Press(screen, "btGenerate");
                string message = null;
                // The capture is armed before the instrument reports the error, which makes the
                // screen show its message box.
                OnNextDialog(box => { message = string.Join("|", All(box).Select(c => c.Text)); Keys(box, "OK"); });
                Set("GAS_GENERATE_STATE", "ERROR");
                Assert.Contains(Localizer.GetRequiredString("ChangesWereNotApplied"), message);
                Assert.Equal("IDLE", Value("GAS_GENERATE_CONTROL"));
                Assert.True(Find<StepPurgeScreen>(screen, "StepPurgeScreen").Visible);   // kept for another try
            });
        }

        [Fact]
        public void EverySequenceOfTheInstrumentCanBeRun()
        {
            // Three sequences are listed before the shell starts.
            InstrumentLists("SEQUENCE", "SEQUENCE_NAME", "Zero", "Span", "Audit");
            With("GenerateScreen", (shell, screen) =>
            {
                Press(screen, "btSeq");
                var panel = Find<StepExecSeqScreen>(screen, "StepExecSeqScreen");
                var list = Find<TouchListBoxA>(panel, "listBoxSeqs");
                // The list holds every sequence in instrument order.
                Assert.Equal(new[] { "Zero", "Span", "Audit" }, list.Items.Select(i => ((TouchListDefaultItemA)i).Text));
                list.SelectedIndex = 2;
                Press(screen, "btGenerate");
                // The first entry, Zero, is written before the chosen one, Audit, and APPLY comes
                // last.
                Assert.Equal(new[] { "GAS_GENERATE_MODE=EXECSEQ", "EXECSEQ_SEQUENCE_NAME=Zero", "EXECSEQ_SEQUENCE_NAME=Audit", "GAS_GENERATE_CONTROL=APPLY" }, writes);
                Press(screen, "btCancel");
                // Cancel closes the panel and disables Generate.
                Assert.False(panel.Visible || Find<HmiButton>(screen, "btGenerate").Enabled);
            });
        }

        [Fact]
        public void OnA703TheGenerateEntryIsTheT703ScreenThatRunsLevelsAndAutoHasNoFlow()
        {
            // Two levels, numbers 1 and 5.
            InstrumentLists("LEVEL", "LEVEL_NUMBER", "1", "5");
            // The family is switched before the shell starts, so the factory builds the T703
            // screen, and finally restores it.
            Configuration.Instance.InstrumentFamily = "703";
            try
            {
                With("GenerateScreen", (shell, screen) =>
                {
                    Assert.IsType<GenerateScreenT703>(screen);
                    Press(screen, "btAuto");
                    Assert.True(Find<StepGenerateScreen>(screen, "StepGenerateScreen").Visible);
                    Assert.False(Find<HmiButton>(screen, "btTotalFlow").Visible);
                    Press(screen, "btLev");
                    var list = Find<TouchListBoxA>(screen, "listBoxLevs");
                    Assert.Equal(new[] { "1", "5" }, list.Items.Select(i => ((TouchListDefaultItemA)i).Text));
                    list.SelectedIndex = 1;
                    Press(screen, "btGenerate");
                    // Auto's mode write stays in the record ahead of the level run.
                    Assert.Equal(new[] { "GAS_GENERATE_MODE=AUTO", "GAS_GENERATE_MODE=EXECLEV", "EXECLEV_LEVEL_NUMBER=1", "EXECLEV_LEVEL_NUMBER=5", "GAS_GENERATE_CONTROL=APPLY" }, writes);
                });
            }
            finally { Configuration.Instance.InstrumentFamily = "NullDriver"; }
        }

        [Fact]
        public void TheT750HasNoPurge()
        {
            // The model is switched to T750 for the first shell only; the second runs after it is
            // restored.
            Configuration.Instance.InstrumentModel = "T750";
            try
            {
                With("GenerateScreen", (shell, screen) => Assert.False(Find<HmiButton>(screen, "btPurge").Visible));
            }
            finally { Configuration.Instance.InstrumentModel = "NullDriver"; }
            With("GenerateScreen", (shell, screen) => Assert.True(Find<HmiButton>(screen, "btPurge").Visible));
        }

        [Fact]
        public void StepPanelsOfASequenceStepWriteTheStepTags()
        {
            With("GenerateScreen", (shell, screen) =>
            {
                var step = new StepGenerateScreen(screen);   // as the step editor makes them
                var output = new StepSelOutputScreen(screen);
                // This panel is built with a generation type, unlike the first output panel.
                var direct = new StepSelOutputScreen(screen, Cylavel.Library.Generation.Type.Gas1);
                // Each panel is added to the screen, initialised and opened in that order before
                // it is edited.
                foreach (HmiSubScreen panel in new HmiSubScreen[] { step, output, direct })
                {
                    screen.Controls.Add(panel);
                    panel.Initialize();
                    panel.OpenScreen();
                }
                Edit(step, "btTotalFlow", d => Keys(d, "CLR", "8", "ENTER"));
                Edit(output, "btDuration", d => Keys(d, "CLR", "3", "ENTER"));
                // Both output checkboxes get a click and then a protected OnMouseUp at (5, 5).
                foreach (var box in new[] { Find<HmiCheckbox>(output, "cbOutput"), Find<HmiCheckbox>(direct, "cbOutput") })
                {
                    ShellHost.Click(box);
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                }
                // The panels from the step editor write the STEP tags, while the panel built with
                // a generation type writes OUTPUT_A_B_SELECT directly.
                Assert.Equal(new[] { "STEP_TOTAL_FLOW=8", "STEP_DURATION=3", "STEP_OUTPUT_SELECT=OUTPUTB", "OUTPUT_A_B_SELECT=OUTPUTB" }, writes);
            });
        }
    }
}
