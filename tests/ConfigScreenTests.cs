/*
 * Drives the instrument's configuration screens on a live HMI shell and checks that each
 * touch-driven edit reaches the tags. Each test builds its tags in one of two ways: from the
 * NullDriver's tags.xml alone (InstrumentTags), or by starting the whole instrument host
 * (StartInstrument), where the driver and the table sync answer handshakes. The test body then
 * runs inside With, which starts a shell, passes it to the test, and stops it once the delayed
 * menu refresh has finished. Open shows a screen the way a menu selection would, and Press,
 * Select, OnDialog and ShellHost.PressOnDialog simulate touches. Keypad entries are always queued
 * with PressOnDialog before the button that opens the keypad is pressed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cylavel;
using Cylavel.Common;
using Cylavel.HMI;
using Cylavel.HMI.Controls;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using mirabyte.Mobile.TouchControls2;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The instrument configuration and table screens, on the NullDriver's tag set.</summary>
    [Collection("HMI")]
    public class ConfigScreenTests
    {
        /// <summary>The instrument's tags as the program loads them (tags.xml), plus the option the test shell's menu needs.</summary>
        static TagsManager InstrumentTags()
        {
            // A bare manager with no host behind it, so nothing answers the handshakes that
            // screens start (the table sync and port tests below depend on this).
            var tags = new TagsManager();
            // The path is relative to the test's working directory, so the NullDriver folder must
            // be deployed beside the test assembly.
            using (var xml = new StreamReader(Path.Combine("NullDriver", "tags.xml")))
                new TagDefinitionXmlDecoder(true).DecodeTags(tags, xml);
            // Runs only after decoding, so the manager is initialized with the full decoded tag
            // set.
            tags.OnInitialize(true);
            tags.CreateTag<TagBool>("FO_GATED");
            return tags;
        }

        /// <summary>The instrument as the program starts it: the NullDriver with its tags.xml, and the table sync.</summary>
        internal static Program.Host StartInstrument()
        {
            // Set before anything below reads the configuration or creates its folders.
            Configuration.applicationType = Configuration.ApplicationType.INSTRUMENT;
            Configuration conf = Configuration.Instance;
            Configuration.InitializeApplicationFolders();
            // The third argument overwrites a driver left by an earlier test, so repeated runs
            // always start from the NullDriver's copy.
            File.Copy(Path.Combine("NullDriver", conf.InstrumentDriver), Path.Combine(Configuration.DriverFolder, conf.InstrumentDriver), true);
            // The tag definitions go to the configuration path the host reads from, so the host
            // starts on the same tag set InstrumentTags decodes.
            File.Copy(Path.Combine("NullDriver", conf.XmlTags), conf.GetConfigurationPath(conf.XmlTags), true);
            // Started with no command-line arguments; the caller disposes the returned host, which
            // ends the instrument.
            var host = Program.Host.StartInstrument(new string[0]);
            ((TagsManager)host.Tags).CreateTag<TagBool>("FO_GATED");
            return host;
        }

        /// <summary>
        /// Runs a test on a started shell and always stops that shell, even when the test throws.
        /// </summary>
        static void With(TagsManager tags, Action<HmiShellv2> test)
        {
            var shell = ShellHost.Start(tags);
            // The shell's private refresh timer is read through reflection so that cleanup can
            // wait for it; if the field name changed, GetValue would throw here before the test
            // runs.
            var menuRefresh = (Timer)typeof(HmiShellv2).GetField("_menuRefreshDelayTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shell);
            try { test(shell); }
            finally
            {
                // The Pump result is ignored, so a timer still running after 2000 ms does not fail
                // the test; the shell is stopped anyway.
                ShellHost.Pump(2000, () => !menuRefresh.Enabled);   // an option change refreshes the menu a second later
                ShellHost.Stop(shell);
            }
        }

        /// <summary>Makes the menu entry's screen and shows it as the shell does on selection.</summary>
        static HmiScreen Open(HmiShellv2 shell, string id)
        {
            HmiScreen screen = ScreenFactory.GetScreen(id, shell);
            shell.AddScreen(screen);
            // Here OnGotFocus runs before Show, whereas the home screen tests' Open calls it after
            // BringToFront; screens that load their lists on focus are filled before they become
            // visible.
            screen.OnInitialize();
            screen.OnGotFocus();
            screen.Show();
            screen.BringToFront();
            return screen;
        }

        static void Press(Control root, string button)
        {
            // Find searches the whole subtree, and several controls may share a name. Single
            // requires exactly one of them to be visible and throws if there are none or more than
            // one.
            ShellHost.Click(root.Controls.Find(button, true).Single(c => c.Visible));
        }

        /// <summary>
        /// Setting SelectedIndex directly has the same effect as touching the row; an index of -1
        /// comes from IndexOf when the tag is not listed.
        /// </summary>
        static void Select(Control root, string list, int index)
        {
            ((TouchListBox)root.Controls.Find(list, true).Single(c => c.Visible)).SelectedIndex = index;
        }

        /// <summary>When the next dialog form opens, runs act on it.</summary>
        static void OnDialog(Action<Form> act)
        {
            // A WinForms timer ticks on the UI thread, so it keeps firing while a modal dialog
            // runs its own message loop inside the Press that opened it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Any visible open form that is not an HmiForm counts as the dialog; the first one
                // found is used.
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is HmiForm) && f.Visible);
                // No dialog has opened yet, so the timer keeps polling every 100 ms.
                if (dialog == null) return;
                // The timer is disposed before act runs, so act fires once even if it opens
                // another form.
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        static int IndexOf(Control screen, string list, string tag)
        {
            // Returns -1 when no item's Tag carries that name; the access-level test relies on
            // this to show that a variable is hidden.
            return ShellHost.Find<TouchListBox>(screen, list).Items.FindIndex(i => ((ITag)i.Tag).Name == tag);
        }

        [Fact]
        public void EditingAVariableWritesItsTag()
        {
            var tags = InstrumentTags();
            With(tags, shell =>
            {
                var screen = Open(shell, "configvars");
                Select(screen, "listBoxVars", IndexOf(screen, "listBoxVars", "SV_DAS_HOLD_OFF"));
                // CLR empties the keypad's current value first, so the entry is exactly 30 rather
                // than digits appended to the old value.
                ShellHost.PressOnDialog("CLR", "3", "0", "ENTER");
                Press(screen, "btEdit");
                Assert.Equal(30.0, tags.FindByName<TagDouble>("SV_DAS_HOLD_OFF").Value);
            });
        }

        [Fact]
        public void HigherAccessListsMoreVariablesAndHexOnesAreEditedInHex()
        {
            var tags = InstrumentTags();
            With(tags, shell =>
            {
                var screen = Open(shell, "configvars");
                // At the default access level the status mask is not listed at all.
                Assert.Equal(-1, IndexOf(screen, "listBoxVars", "SV_STATUS_MASK"));
                // After logging in at this level the same screen lists the mask, without being
                // reopened.
                shell.Access.LogIn(650);
                int mask = IndexOf(screen, "listBoxVars", "SV_STATUS_MASK");
                // Hex variables show as 0x followed by four hex digits and a trailing space;
                // 0x00FF is 255.
                Assert.Equal("0x00FF ", ((TouchListDefaultItemA)ShellHost.Find<TouchListBox>(screen, "listBoxVars").Items[mask]).SubText);
                Select(screen, "listBoxVars", mask);
                // The keypad accepts hex digits for this variable: A then 5 gives 0xA5, which is
                // 165.
                ShellHost.PressOnDialog("CLR", "A", "5", "ENTER");
                Press(screen, "btEdit");
                Assert.Equal(0xA5, tags.FindByName<TagInt>("SV_STATUS_MASK").Value);
            });
        }
    
        [Fact]
        public void FactoryOptionIsToggledFromItsList()
        {
            var tags = InstrumentTags();
            With(tags, shell =>
            {
                var screen = Open(shell, "factoryoptions");
                Select(screen, "listBoxVars", IndexOf(screen, "listBoxVars", "FO_CO2_SENSOR_INSTALLED"));
                // Queued before btEdit, because the option's choice dialog is modal; picking row 0
                // and OK turns the option on, as checked below.
                OnDialog(d => { Select(d, "listItems", 0); Press(d, "buttonOK"); });
                Press(screen, "btEdit");
                Assert.True(tags.FindByName<TagBool>("FO_CO2_SENSOR_INSTALLED").Value);
            });
        }
    
        [Fact]
        public void HessenGasListOfTheInstrumentLoadsGasByGasAndTakesAnInsertAnEditAndADelete()
        {
            // Disposing the host at the end of the using block stops the instrument after the
            // shell has been stopped by With.
            using (var host = StartInstrument())
            {
                var tags = host.Tags;
                With((TagsManager)tags, shell =>
                {
                    var screen = Open(shell, "confighessengaslist");
                    var list = ShellHost.Find<TouchListBox>(screen, "listBoxGasList");
                    // Takes each item's SubText up to its first comma, for example "Id: 0"; the
                    // gas name is shown in Text instead.
                    Func<string[]> ids = () => list.Items.Select(i => ((TouchListDefaultItemA)i).SubText.Split(',')[0]).ToArray();
                    Assert.Equal(new[] { "NO" }, list.Items.Select(i => ((TouchListDefaultItemA)i).Text));   // the tag set's one gas
                    // With the list's single gas, inserting after it adds a second entry whose id
                    // is also 0.
                    Press(screen, "btInsertAfter");
                    Assert.Equal(new[] { "Id: 0", "Id: 0" }, ids());

                    list.SelectedIndex = 1;
                    Press(screen, "btEdit");
                    // The gas editor is a child control of the list screen, found by name, rather
                    // than a separate screen.
                    var gasScreen = ShellHost.Find<Control>(screen, "ConfigHessenGasScreen");
                    Assert.True(gasScreen.Visible);
                    // Queued for the keypad that btId opens, so the second entry's id becomes 42.
                    ShellHost.PressOnDialog("CLR", "4", "2", "ENTER");
                    Press(gasScreen, "btId");
                    Press(gasScreen, "btDone");
                    Assert.False(gasScreen.Visible);
                    Assert.Equal(new[] { "Id: 0", "Id: 42" }, ids());
                    // Losing and regaining focus makes the screen rebuild its list, so the 42 seen
                    // afterwards must have been stored by the instrument and not just kept on
                    // screen.
                    screen.OnLostFocus();
                    screen.OnGotFocus();                   // loaded again from the instrument's list
                    Assert.Equal(new[] { "Id: 0", "Id: 42" }, ids());

                    list.SelectedIndex = 0;
                    // Answers the delete confirmation, which is modal and opens inside the
                    // btDelete press.
                    ShellHost.PressOnDialog("YES");
                    Press(screen, "btDelete");
                    Assert.Equal(new[] { "Id: 42" }, ids());
                    // The count tag follows the list: two entries minus the deleted one leaves 1.
                    Assert.Equal(1, tags.FindByName<TagInt>("HESSEN_GAS_COUNT").Value);
                });
            }
        }

        [Fact]
        public void HessenGasNamesOfferOnlyTheInstrumentsGases()
        {
            var tags = InstrumentTags();   // the NullDriver's primary gases: NO, NO2, NOX
            With(tags, shell =>
            {
                Open(shell, "confighessengaslist");
                var names = tags.FindByName<TagEnum>("HESSEN_GAS_NAME");
                // Items with Param "INVALID" are left out; the rest are the names the gas name
                // picker offers.
                Func<string[]> offered = () => names.Enums.Where(i => i.Param != "INVALID").Select(i => i.Name).ToArray();
                // The list holds O2 as well as the three primary gases.
                Assert.Equal(new[] { "NO", "NO2", "NOX", "O2" }, offered());
                tags.FindByName<TagBool>("FO_CO2_SENSOR_INSTALLED").Value = true;
                // Turning the CO2 option on appends CO2 to the list while the screen is open,
                // without reopening it.
                Assert.Equal(new[] { "NO", "NO2", "NOX", "O2", "CO2" }, offered());
            });
        }
    
        [Fact]
        public void MfcTableEditReachesTheInstrumentThroughTheTableHandshake()
        {
            using (var host = StartInstrument())
            {
                var tags = host.Tags;
                // The queues are concurrent because handlers may run on the host's threads while
                // the test reads them.
                var commands = new ConcurrentQueue<string>();
                var points = new ConcurrentQueue<string>();
                tags.FindByName("TABLE_EDIT_CONTROL").OnTagValueChange += (s, e) => commands.Enqueue(e.Tag.ValueStr);
                // Each Y value is recorded together with the index current at that moment, so
                // editing row 1 to 0.012 gives "1=0.012".
                tags.FindByName("TABLE_EDIT_Y_VALUE").OnTagValueChange += (s, e) => points.Enqueue(tags.FindByName("TABLE_EDIT_INDEX").ValueStr + "=" + e.Tag.ValueStr);
                With((TagsManager)tags, shell =>
                {
                    var screen = Open(shell, "mfccal1");
                    // The keys give 1.05, the value btSlopeVal writes to CAL1_SLOPE.
                    ShellHost.PressOnDialog("CLR", "1", ".", "0", "5", "ENTER");
                    Press(screen, "btSlopeVal");
                    Assert.Equal(1.05, tags.FindByName<TagDouble>("CAL1_SLOPE").Value);

                    Press(screen, "btTable");
                    // Like the gas editor, the table editor is a child control of the calibration
                    // screen.
                    var table = ShellHost.Find<Control>(screen, "TableScreen");
                    Select(table, "listBoxFlow", 1);
                    ShellHost.PressOnDialog("CLR", "0", ".", "0", "1", "2", "ENTER");
                    Press(table, "btEditFlow");
                    Press(table, "btApply");
                    // Waits up to 5000 ms for the save command to appear and the last command to
                    // be IDLE, which means the host has finished the handshake.
                    Assert.True(ShellHost.Pump(5000, () => commands.Contains("SAVE_TABLE") && commands.Last() == "IDLE"));
                    Press(table, "btDone");
                    Assert.False(table.Visible);

                    // A separate view of the same table; finding 0.012 there shows the instrument
                    // kept the saved table.
                    var view = Open(shell, "litablecal1");
                    Assert.Contains("0.012 LPM", ((TouchListDefaultItemA)ShellHost.Find<TouchListBox>(view, "listBoxFlow").Items[2]).Text);
                });
                // The first three commands must arrive in this order: the table is loaded,
                // cleared, then written point by point.
                Assert.Equal(new[] { "LOAD_TABLE", "CLEAR_TABLE", "SAVE_POINT" }, commands.Take(3));
                Assert.Contains("1=0.012", points);
                // The error flag stays off because the host answered each step.
                Assert.False(tags.FindByName<TagBool>("CAL1_ERROR").Value);
            }
        }

        [Fact]
        public void TableSyncWithAnInstrumentThatDoesNotAnswerEndsInTheTableErrors()
        {
            var tags = InstrumentTags();   // no driver answers the handshake
            // Start blocks until the handshake gives up, so it runs on a background thread that
            // cannot keep the process alive if it hangs.
            var start = new System.Threading.Thread(() => new LITableSync(tags).Start()) { IsBackground = true };
            start.Start();
            // Start must return within 60 s even though nobody ever answers.
            Assert.True(start.Join(60000));
            // When the sync fails, both the CAL1 and DIL tables are flagged in error.
            Assert.True(tags.FindByName<TagBool>("CAL1_ERROR").Value);
            Assert.True(tags.FindByName<TagBool>("DIL_ERROR").Value);
        }

        [Fact]
        public void TableTheInstrumentFindsInvalidGivesWayToTheLastGoodOne()
        {
            using (var host = StartInstrument())
            {
                var tags = host.Tags;
                // The cast gives access to RemotingServerSetValue, used here to set the valid flag
                // in the instrument's name.
                var valid = (Tag)tags.FindByName("TABLE_EDIT_TABLE_VALID");
                var error = tags.FindByName<TagBool>("CAL1_ERROR");
                var flow = tags.FindByName<TagListDouble>("CAL1_FLOW_TABLE");
                bool errorSeen = false;
                // With the valid flag False, the next table written is treated as invalid.
                valid.RemotingServerSetValue(true, "False", DateTime.Now);
                // As soon as the error turns on, the handler records it and sets the flag back to
                // True, so the error can clear afterwards.
                error.OnTagValueChange += (s, e) => { if (error.Value) { errorSeen = true; valid.RemotingServerSetValue(true, "True", DateTime.Now); } };

                // The drive table is written first; the flow table write below then starts the
                // check.
                tags.FindByName<TagListDouble>("CAL1_DRIVE_TABLE").Value = new double[] { 0, 5000 };
                flow.Value = new double[] { 0.1, 0 };
                // Waits until the error has been raised and then cleared.
                Assert.True(ShellHost.Pump(5000, () => errorSeen && !error.Value));
                // After the rejection the flow table holds the last good copy again, not { 0.1, 0
                // }.
                Assert.Equal(tags.FindByName<TagListDouble>("CAL1_FLOW_TABLE_LAST_GOOD").Value, flow.Value);
            }
        }
    
        [Fact]
        public void AutoCalWritesOnlyTheChangedSettingsAndOnlyOnApply()
        {
            var tags = InstrumentTags();
            var written = new List<string>();
            // The manager-wide event fires for every tag, so the names of all ACAL tags that
            // change are collected in write order.
            tags.OnTagValueChanged += (s, e) => { if (e.Tag.Name.StartsWith("ACAL")) written.Add(e.Tag.Name); };
            With(tags, shell =>
            {
                var screen = Open(shell, "configautocal");
                // Ticking sequence 2 also selects its row, so the interval entered next goes to
                // sequence 2.
                Press(screen, "chkEnable2");            // ticks sequence 2 and selects its row
                ShellHost.PressOnDialog("CLR", "7", "2", "0", "ENTER");
                Press(screen, "boxInterval");
                // Neither the tick nor the interval has touched a tag yet; the screen holds both
                // until Apply.
                Assert.Empty(written);
                Press(screen, "buttonApply");
            });
            // Only the two changed settings are written, enabled first; the other sequences' tags
            // are not rewritten.
            Assert.Equal(new[] { "ACAL2_ENABLED", "ACAL2_INTERVAL" }, written);
            Assert.True(tags.FindByName<TagBool>("ACAL2_ENABLED").Value);
            Assert.Equal(720, tags.FindByName<TagInt>("ACAL2_INTERVAL").Value);
        }

        [Fact]
        public void ScreensFollowTheInstrumentFamilyAndItsOptions()
        {
            var tags = InstrumentTags();
            Configuration conf = Configuration.Instance;
            // The family is a shared configuration value, so it is saved here and restored in
            // finally for the tests that follow.
            string family = conf.InstrumentFamily;
            try
            {
                With(tags, shell =>
                {
                    // Set before Open, because the screen's layout is built from the family
                    // current at that time.
                    conf.InstrumentFamily = "100";
                    var autoCal = Open(shell, "configautocal");
                    // IsDisplayAllowed is read live: changing option tags changes the answer
                    // without reopening the screen.
                    tags.FindByName<TagBool>("FO_ZS_VALVE").Value = false;
                    Assert.False(autoCal.IsDisplayAllowed);
                    tags.FindByName<TagBool>("FO_IZS").Value = true;
                    Assert.True(autoCal.IsDisplayAllowed);

                    conf.InstrumentFamily = "101";         // zero and span only
                    var spanOnly = Open(shell, "configautocal");
                    // In family 101 the low-level checkbox is hidden and the high label reads
                    // Span.
                    Assert.False(ShellHost.Find<Control>(spanOnly, "chkLow1").Visible);
                    Assert.Equal("Span", ShellHost.Find<Control>(spanOnly, "lbHigh").Text);

                    conf.InstrumentFamily = "700";         // the second cal MFC needs its option
                    tags.FindByName<TagBool>("FO_3MFC").Value = false;
                    // With the third-MFC option off, only the second calibration MFC's screen is
                    // refused.
                    Assert.False(Open(shell, "mfccal2").IsDisplayAllowed);
                    Assert.True(Open(shell, "mfccal1").IsDisplayAllowed);
                });
            }
            finally { conf.InstrumentFamily = family; }
        }
    
        [Fact]
        public void CylinderPortSelectsItsPortAndTheInstrumentAppliesTheCylinderEdits()
        {
            // The host is disposed only after With has stopped the shell.
            using (var host = StartInstrument())
            With((TagsManager)host.Tags, shell =>
            {
                var tags = host.Tags;
                var screen = Open(shell, "cylinderport2");
                // Opening the port 2 screen selects its port on the instrument.
                Assert.Equal("PORT2", tags.FindByName("CYL_PORT").ValueStr);
                var apply = ShellHost.Find<Control>(screen, "btApply");
                // Apply stays disabled until something has been edited.
                Assert.False(apply.Enabled);
                ShellHost.PressOnDialog("CLR", "5", "0", "ENTER");
                // btnConc sits inside the cylGasDisplay2 widget, so the search starts there rather
                // than at the screen.
                Press(ShellHost.Find<Control>(screen, "cylGasDisplay2"), "btnConc");
                // The concentration tag is written as soon as the value is entered, before Apply.
                Assert.Equal(50.0, tags.FindByName<TagDouble>("CYL_GAS_2_CONC").Value);
                Assert.True(apply.Enabled);
                Press(screen, "btApply");
                // The host answers the apply command, which disables the button again and returns
                // the control tag to IDLE.
                Assert.False(apply.Enabled);            // the instrument applied it
                Assert.Equal("IDLE", tags.FindByName("PORT_CONFIG_CONTROL").ValueStr);
            });
        }

        [Fact]
        public void LeavingACylinderPortWithAnUnappliedEditAsksAndNoAppliesNothing()
        {
            // No host answers here, so any APPLY command would stay recorded in the list below.
            var tags = InstrumentTags();
            var commands = new List<string>();
            // Records every value the port control tag takes.
            tags.FindByName("PORT_CONFIG_CONTROL").OnTagValueChange += (s, e) => commands.Add(e.Tag.ValueStr);
            With(tags, shell =>
            {
                var screen = Open(shell, "cylinderport1");
                ShellHost.PressOnDialog("CLR", "7", "ENTER");
                Press(ShellHost.Find<Control>(screen, "cylGasDisplay1"), "btnConc");
                // Queued for the unsaved-edit question that losing focus raises.
                ShellHost.PressOnDialog("NO");
                screen.OnLostFocus();
                // The shell keeps the answer in its DialogResult.
                Assert.Equal(DialogResult.No, shell.DialogResult);
            });
            // The entered concentration stays in its tag; answering No only keeps the apply
            // command from being sent, as the next line checks.
            Assert.Equal(7.0, tags.FindByName<TagDouble>("CYL_GAS_1_CONC").Value);
            Assert.DoesNotContain("APPLY", commands);
        }
    }
}
