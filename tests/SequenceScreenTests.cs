/*
 * Drives the sequence, step and level configuration screens through their buttons and keypad
 * dialogs, then checks which tags they write. With installs the NullDriver and starts the
 * instrument host, then waits for its values. Show builds a shell, opens the screen by its menu
 * id, and subscribes a recorder that appends "name=value" to writes. Each test presses controls
 * found by name under the screen, arming each dialog's answer before the press that opens it, then
 * compares writes and tag values. The tags field links these steps, and one test fills it with its
 * own TagsManager and calls Show without any host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cylavel;
using Cylavel.Common;
using Cylavel.HMI;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Screens;
using Cylavel.Tags;
using mirabyte.Mobile.TouchControls2;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The sequence, step and level screens in the shell, on the instrument as the program starts it (the NullDriver
    /// with its tags.xml answers the select and config commands).</summary>
    [Collection("HMI")]
    public class SequenceScreenTests
    {
        /// <summary>
        /// Set by With from the running host, or directly by a test that plays the instrument
        /// itself; Set, Value and Show all read it.
        /// </summary>
        ITagsManager tags;
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test starts with an
        /// empty list.
        /// </summary>
        List<string> writes = new List<string>();   // what the instrument receives

        /// <summary>
        /// Setup matches a real instrument start: application type first, then folders, then the
        /// driver and tag file copied over any earlier copy. The host is disposed when the test
        /// returns or throws.
        /// </summary>
        void With(string id, Action<HmiScreen> test)
        {
            Configuration.applicationType = Configuration.ApplicationType.INSTRUMENT;
            Configuration conf = Configuration.Instance;
            Configuration.InitializeApplicationFolders();
            File.Copy(Path.Combine("NullDriver", conf.InstrumentDriver), Path.Combine(Configuration.DriverFolder, conf.InstrumentDriver), true);
            File.Copy(Path.Combine("NullDriver", conf.XmlTags), conf.GetConfigurationPath(conf.XmlTags), true);
            using (var host = Program.Host.StartInstrument(new string[0]))
            {
                tags = host.Tags;
                // Pumps messages until the instrument has filled SEQUENCE_COUNT or the wait runs
                // out, so the screen opens on loaded values and not on defaults.
                ShellHost.Pump(3000, () => tags.FindByName("SEQUENCE_COUNT").IsValueValid);   // the instrument has reported its own values
                Show(id, test);
            }
        }

        /// <summary>Opens the menu entry's screen as the shell does, then records the sequence, step and level settings and
        /// commands written (not the list selection handshake, nor the return to IDLE).</summary>
        void Show(string id, Action<HmiScreen> test)
        {
            ((TagsManager)tags).CreateTag<TagBool>("FO_GATED");   // the test shell's menu
            // The shell is stopped in the finally block even when an assertion inside the test
            // fails.
            var shell = ShellHost.Start((TagsManager)tags);
            try
            {
                // Initialize, focus, show and front follow the order in which the shell opens a
                // menu entry's screen.
                HmiScreen screen = ScreenFactory.GetScreen(id, shell);
                shell.AddScreen(screen);
                screen.OnInitialize();
                screen.OnGotFocus();
                screen.Show();
                screen.BringToFront();
                // Subscribed only after the screen has opened, so any tag changes made
                // synchronously while it initializes and loads are not recorded.
                tags.OnTagValueChanged += (s, e) =>
                {
                    string n = e.Tag.Name;
                    // Keeps SEQUENCE_, STEP_ and LEVEL_ tags but drops list selection tags, state
                    // answers and any IDLE value. For example, "SEQUENCE_CONFIG_CONTROL=APPLY" is
                    // kept, while its return to IDLE is not.
                    if ((n.StartsWith("SEQUENCE_") || n.StartsWith("STEP_") || n.StartsWith("LEVEL_")) && !n.Contains("_SELECT")
                        && !n.EndsWith("_STATE") && e.ValueStr != "IDLE")
                        writes.Add(n + "=" + e.ValueStr);
                };
                test(screen);
            }
            finally { ShellHost.Stop(shell); }
        }

        /// <summary>
        /// Sets a tag through RemotingServerSetValue with the current time. The tests use it to
        /// play the instrument's side, unlike the plain ValueStr assignments a screen makes.
        /// </summary>
        void Set(string name, object value) { ((Tag)tags.FindByName(name)).RemotingServerSetValue(true, value.ToString(), DateTime.Now); }
        string Value(string name) { return tags.FindByName(name).ValueStr; }

        /// <summary>
        /// Flattens the control tree depth first, each parent before its own children.
        /// </summary>
        static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }
        /// <summary>
        /// Single throws when no control of that type is visible, or more than one is, so each call
        /// also asserts that exactly one such sub-screen is open. A control counts as visible only
        /// if its parents are.
        /// </summary>
        static T Sub<T>(Control screen) where T : Control { return All(screen).OfType<T>().Single(c => c.Visible); }
        static T Find<T>(Control root, string name) where T : Control   // the nearest: a sub-screen's own button before its children's
        {
            // Searches the whole subtree and sorts matches by their number of parent steps up to
            // root. For example, a btDone one level down wins over a btDone three levels down.
            // First throws if the name is absent.
            return (T)root.Controls.Find(name, true).OrderBy(c => { int d = 0; for (; c != root; c = c.Parent) d++; return d; }).First();
        }
        /// <summary>
        /// Clicks the named controls in the order given, each found afresh from root.
        /// </summary>
        static void Press(Control root, params string[] names) { foreach (var n in names) ShellHost.Click(Find<Control>(root, n)); }
        /// <summary>
        /// Reads the second text line of the list's first item, where the screens show a summary.
        /// </summary>
        static string SubText(Control screen, string list) { return ((TouchListDefaultItemA)Find<TouchListBox>(screen, list).Items[0]).SubText; }

        /// <summary>Runs the answer in the next dialog that opens.</summary>
        static void OnDialog(Action<Form> answer)
        {
            // A Windows Forms timer ticks on the UI thread whenever messages are pumped, including
            // inside a dialog's own message loop. So it must be armed before the press that opens
            // the dialog.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Any visible open form that is not one of the shell's HmiForm windows is taken to
                // be the dialog.
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is HmiForm) && f.Visible);
                if (dialog == null) return;
                // Disposed before answering, so the answer runs only once even if the dialog stays
                // open across later ticks.
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        static string[] Choices(Form dialog)
        {
            // Item text is read through reflection on a Text property, so any list item type that
            // has one works.
            return All(dialog).OfType<TouchListBox>().First(l => l.Visible).Items.Select(i => (string)i.GetType().GetProperty("Text").GetValue(i, null)).ToArray();
        }

        static void Pick(Form dialog, string choice)
        {
            // IndexOf gives -1 for a choice that is not offered, which leaves nothing selected
            // before OK is clicked.
            All(dialog).OfType<TouchListBox>().First(l => l.Visible).SelectedIndex = Array.IndexOf(Choices(dialog), choice);
            ShellHost.Click(All(dialog).OfType<Button>().First(b => b.Visible && b.Text == "OK"));
        }

        /// <summary>
        /// Builds a sequence through every sub-screen, checking each write in order and the
        /// instrument's acceptance.
        /// </summary>
        [Fact]
        public void DefiningASequenceWritesItsTagsThenAppliesIt()
        {
            With("configsequences", screen =>
            {
                Assert.Equal("SEQ1", ((TouchListDefaultItemA)Find<TouchListBox>(screen, "listBoxSeqs").Items[0]).Text);
                Press(screen, "btEdit");
                var seq = Sub<SequenceScreen>(screen);
                // Arms the keypad before the press that opens it. Back removes the last character
                // of SEQ1, and X then makes it SEQX.
                ShellHost.PressOnDialog("Back", "X", "ENTER");
                Press(seq, "btName");
                ShellHost.PressOnDialog("CLR", "3", "ENTER");
                Press(seq, "btRepeat");
                // The enable box is pressed before its value button; the timer's writes below
                // follow it.
                Press(seq, "lbTimerEnable", "btTimer");
                var timer = Sub<SequenceTimerScreen>(screen);
                ShellHost.PressOnDialog("CLR", "9", "0", "ENTER");
                Press(timer, "btStart");
                ShellHost.PressOnDialog("CLR", "6", "0", "ENTER");
                Press(timer, "btDelta", "btDone");
                Press(seq, "lbOutputEnable", "btOutput");
                var bits = Sub<SequenceIOBitScreen>(screen);
                // Each bit press writes the running total. Widget 1 gives 1, and widget 12 adds
                // 2048, making 2049.
                Press(bits, "tagBitWidget1", "tagBitWidget12", "btDone");
                Assert.True(seq.Visible);
                Press(seq, "btDone");
                Assert.False(seq.Visible);
                // The writes stay in press order, with APPLY last, sent only by the sequence
                // screen's Done.
                Assert.Equal(new[] { "SEQUENCE_NAME=SEQX", "SEQUENCE_REP_COUNT=3", "SEQUENCE_TIMER_ENABLE=True", "SEQUENCE_TIMER_START=90",
                    "SEQUENCE_TIMER_DELTA=60", "SEQUENCE_CCOUTPUT_ENABLE=True", "SEQUENCE_CCOUTPUT_VALUE=1", "SEQUENCE_CCOUTPUT_VALUE=2049",
                    "SEQUENCE_CONFIG_CONTROL=APPLY" }, writes);
                Assert.Equal("IDLE", Value("SEQUENCE_CONFIG_CONTROL"));         // the instrument's APPLIED came back
                Assert.Equal("1 Steps, Timer True", SubText(screen, "listBoxSeqs"));
            });
        }

        /// <summary>
        /// Sets two output bits and a duration on the first step, then applies it and inserts a
        /// step.
        /// </summary>
        [Fact]
        public void AStepsCCOutputBitsReachTheInstrumentAndShowInTheStepList()
        {
            With("configsequences", screen =>
            {
                Press(screen, "btEditSteps");
                var steps = Sub<ConfigStepsScreen>(screen);
                Assert.Equal("SEQ1", Find<Control>(steps, "lbSeqName").Text);
                Assert.Equal("Disabled, 0.000 Minutes", SubText(steps, "listBoxSteps"));
                Press(steps, "btEdit");
                var cc = Sub<StepCCOutputScreen>(screen);
                // Widget 2 writes 2, and widget 4 adds 8, making 10.
                Press(cc, "lbOutputEnable", "tagBitWidget2", "tagBitWidget4");
                ShellHost.PressOnDialog("CLR", "5", "ENTER");
                Press(cc, "btDuration");
                Press(Sub<StepScreen>(screen), "btDone");
                // The list shows the value as twelve binary digits, 10 being 000000001010,
                // followed by the duration with three decimals.
                Assert.Equal("000000001010, 5.000 Minutes", SubText(steps, "listBoxSteps"));
                Press(steps, "btInsert", "btDone");
                Assert.False(steps.Visible);
                // The step screen's Done writes APPLY, and Insert on the list screen writes INSERT
                // after it.
                Assert.Equal(new[] { "STEP_CCOUTPUT_ENABLE=True", "STEP_CCOUTPUT_VALUE=2", "STEP_CCOUTPUT_VALUE=10", "STEP_DURATION=5",
                    "STEP_CONFIG_CONTROL=APPLY", "STEP_CONFIG_CONTROL=INSERT" }, writes);
            });
        }

        /// <summary>
        /// Edits one level's number, first status block and total flow, then applies it.
        /// </summary>
        [Fact]
        public void ALevelsNumberStatusBlockAndActionWriteTheLevelTags()
        {
            With("configlevels", screen =>
            {
                Assert.Equal("GENERATE", SubText(screen, "listBoxLevels"));
                Press(screen, "btEdit");
                var level = Sub<LevelScreen>(screen);
                ShellHost.PressOnDialog("CLR", "5", "ENTER");
                Press(level, "btNumber");
                Press(level, "lbStatusBlock1Enable", "btStatusBlock1");
                // Widget 3 sets the value 4.
                Press(Sub<LevelIOBitScreen>(screen), "tagBitWidget3", "btDone");
                Press(level, "btStepType");
                var generate = Sub<StepGenerateScreen>(screen);
                ShellHost.PressOnDialog("CLR", "2", "ENTER");
                Press(generate, "btTotalFlow");
                Press(Sub<LevelStepScreen>(screen), "btDone");
                Press(level, "btDone");
                Assert.Equal(new[] { "LEVEL_NUMBER=5", "LEVEL_STATUS_BLOCK1_ENABLE=True", "LEVEL_STATUS_BLOCK1_VALUE=4", "LEVEL_TOTAL_FLOW=2",
                    "LEVEL_CONFIG_CONTROL=APPLY" }, writes);
                Assert.Equal("IDLE", Value("LEVEL_CONFIG_CONTROL"));
            });
        }

        /// <summary>
        /// Checks which step types are offered under the starting tag values, and how the STEP_TYPE
        /// enum changes when the options change.
        /// </summary>
        [Fact]
        public void StepTypesOfferTheGasOutputOnlyWithTheDualOutputOptionAndTheLevelOnlyWithLevels()
        {
            // Filled by the dialog answer and checked after With returns, once the shell and host
            // are gone.
            string[] offered = null;
            With("configsequences", screen =>
            {
                Press(screen, "btEditSteps");
                Press(Sub<ConfigStepsScreen>(screen), "btEdit");
                // Records the offered types, then picks a status block step so that screen opens.
                OnDialog(d => { offered = Choices(d); Pick(d, "SET STATUS BLOCK"); });
                Press(Sub<StepScreen>(screen), "btStepType");
                var block = Sub<StepStatusBlockScreen>(screen);
                // Bit 8 of block 2 is 128.
                Press(block, "lbBlock2Enable", "tag2Bit8");
                Assert.Equal(128, tags.FindByName<TagInt>("STEP_STATUS_BLOCK2_VALUE").Value);

                Set("FO_DUAL_GAS_OUTPUT", true);
                Set("LEVEL_COUNT", 0);
                // Losing and regaining focus makes the screen apply the changed option tags to the
                // STEP_TYPE enum entries.
                screen.OnLostFocus();
                screen.OnGotFocus();
                var types = tags.FindByName<TagEnum>("STEP_TYPE").Enums;
                // With the gas option on and no levels, LEVEL is the only entry marked INVALID.
                Assert.Equal(new[] { "LEVEL" }, types.Where(i => i.Param == "INVALID").Select(i => i.Name));
            });
            Assert.DoesNotContain("SET GAS OUTPUT", offered);
            Assert.Contains("LEVEL", offered);
        }

        [Fact]
        public void OnA703AStepHasNoManualPanelNorGasOutput()
        {
            Localizer.GetString("Status");     // loaded on the default family
            // Switched after the strings are loaded, and set back to NullDriver in finally so
            // later tests see the usual family.
            Configuration.Instance.InstrumentFamily = "703";
            try
            {
                With("configsequences", screen =>
                {
                    // The gas option is turned on, yet on this family the gas output entry still
                    // stays INVALID.
                    Set("FO_DUAL_GAS_OUTPUT", true);
                    screen.OnGotFocus();
                    Assert.Empty(All(screen).OfType<StepManualScreen>());
                    Assert.Equal("INVALID", tags.FindByName<TagEnum>("STEP_TYPE").Enums.Single(i => i.Name == "SET GAS OUTPUT").Param);
                });
            }
            finally { Configuration.Instance.InstrumentFamily = "NullDriver"; }
        }

        [Fact]
        public void WithoutSequencesOnlyNewIsEnabled()
        {
            // With no sequences, only Insert stays usable.
            With("configsequences", screen =>
            {
                Set("SEQUENCE_COUNT", 0);
                // The condition is never true, so messages are pumped for the full wait to let the
                // screen react to the new count.
                ShellHost.Pump(500, () => false);
                Assert.Equal(new[] { true, false, false, false },
                    new[] { "btInsert", "btEdit", "btEditSteps", "btDelete" }.Select(b => Find<Control>(screen, b).Enabled));
                Press(screen, "btInsert");
                Assert.Contains("SEQUENCE_CONFIG_CONTROL=INSERT", writes);
            });
        }

        [Fact]
        public void DeleteWritesOnlyWhenConfirmed()
        {
            With("configsequences", screen =>
            {
                // Each armed answer serves the next dialog. NO cancels the first delete, and YES
                // confirms the second.
                ShellHost.PressOnDialog("NO");
                Press(screen, "btDelete");
                Assert.DoesNotContain("SEQUENCE_CONFIG_CONTROL=DELETE", writes);
                ShellHost.PressOnDialog("YES");
                Press(screen, "btDelete");
                Assert.Contains("SEQUENCE_CONFIG_CONTROL=DELETE", writes);
            });
        }

        /// <summary>
        /// Without a host, the test plays the instrument: it writes APPLY as the screen would, then
        /// answers with ERROR.
        /// </summary>
        [Fact]
        public void ChangesTheInstrumentRefusesAreReportedAndTheCommandReset()
        {
            var own = new TagsManager();   // the instrument played by the test
            using (var xml = new StreamReader(Path.Combine("NullDriver", "tags.xml")))
                new Cylavel.Tags.Serializer.TagDefinitionXmlDecoder(true).DecodeTags(own, xml);
            tags = own;
            Show("configlevels", screen =>
            {
                string message = null;
                // Collects the text of every control in the message box joined with "|", then
                // closes it with OK.
                OnDialog(box => { message = string.Join("|", All(box).Select(c => c.Text)); ShellHost.Click(All(box).OfType<Button>().First(b => b.Text == "OK")); });
                tags.FindByName("LEVEL_CONFIG_CONTROL").ValueStr = "APPLY";
                // The ERROR state is what raises the message box and makes the screen put the
                // command back to IDLE.
                Set("LEVEL_CONFIG_STATE", "ERROR");
                Assert.Contains(Localizer.GetRequiredString("ChangesWereNotApplied"), message);
                Assert.Equal("IDLE", Value("LEVEL_CONFIG_CONTROL"));
            });
        }

        /// <summary>
        /// A repeat count of 100000 must leave ENTER disabled, so nothing gets written.
        /// </summary>
        [Fact]
        public void ARepeatCountOutOfRangeIsNotAccepted()
        {
            With("configsequences", screen =>
            {
                Press(screen, "btEdit");
                // Starts true so the assertion fails if the keypad never opened.
                bool enterEnabled = true;
                OnDialog(d =>
                {
                    Func<string, Button> key = t => All(d).OfType<Button>().First(b => b.Visible && b.Text == t);
                    foreach (var k in new[] { "CLR", "1", "0", "0", "0", "0", "0" }) ShellHost.Click(key(k));
                    enterEnabled = key("ENTER").Enabled;
                    // CANCEL closes the keypad without writing anything.
                    ShellHost.Click(key("CANCEL"));
                });
                Press(Sub<SequenceScreen>(screen), "btRepeat");
                Assert.False(enterEnabled);
                Assert.DoesNotContain(writes, w => w.StartsWith("SEQUENCE_REP_COUNT"));
            });
        }
    }
}
