/*
 * Drives the data log and event screens end to end on a started shell, using simulated taps,
 * keypad presses and dialog answers, then checks the resulting tags, lists and files. The
 * constructor loads the NullDriver tag set into a fresh TagsManager. With starts a shell on it,
 * adds and initialises the three screens, runs the test body and always stops the shell. Any edit
 * made through a dialog keeps a fixed order: OnDialog arms a polling timer first, and then the
 * press opens the dialog that the timer answers. Reflection reaches the shell's navigation,
 * protected mouse handlers and private fields of the file reader and chart.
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
using Cylavel.HMI.Controls.FullScreens;
using Cylavel.HMI.Controls.Screens;
using Cylavel.Library;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using mirabyte.Mobile.TouchControls2;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The data log and event screens, on the NullDriver's tag set.</summary>
    [Collection("HMI")]
    public class DatalogScreenTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own manager, and tags
        /// created by one test never reach another.
        /// </summary>
        readonly TagsManager tags = new TagsManager();

        /// <summary>
        /// Tests in the "HMI" collection run one after another rather than in parallel, so only one
        /// shell and one set of open forms exist at a time.
        /// </summary>
        public DatalogScreenTests()
        {
            // The path is rooted at the test output folder, so it does not depend on the current
            // directory.
            using (var xml = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NullDriver", "tags.xml")))
                new TagDefinitionXmlDecoder(true).DecodeTags(tags, xml);
            // The tag set is initialised before any shell is started on it.
            tags.OnInitialize(true);
        }

        /// <summary>Runs the test on a started shell holding this area's screens, added and initialised as the menu does.</summary>
        void With(Action<HmiShellv2> test)
        {
            var shell = ShellHost.Start(tags);
            try
            {
                // Each screen is added to the shell before OnInitialize is called on it, and the
                // three ids are handled in this order.
                foreach (string id in new[] { "datalogs", "configdatalog", "configevent" })
                {
                    HmiScreen screen = ScreenFactory.GetScreen(id, shell);
                    shell.AddScreen(screen);
                    screen.OnInitialize();
                }
                // The finally block stops the shell even when an assertion throws, so no shell or
                // dialog is left for the next test.
                test(shell);
            }
            finally { ShellHost.Stop(shell); }
        }

        /// <summary>Shows the screen as the shell's navigation does.</summary>
        static Control Open(HmiShellv2 shell, string name)
        {
            // The private _navigation field is read and GoToScreen is invoked by name; a renamed
            // field or method makes GetField or GetMethod return null, and the test then fails
            // with a NullReferenceException.
            object nav = typeof(HmiShellv2).GetField("_navigation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shell);
            nav.GetType().GetMethod("GoToScreen").Invoke(nav, new object[] { name });
            return shell.FindScreen(name);
        }

        /// <summary>
        /// Searches every descendant and returns the one visible control with that name, or null
        /// when none is visible; two visible controls with the same name make SingleOrDefault
        /// throw. Tests use the null result to check that a control is hidden.
        /// </summary>
        static Control Find(Control root, string name) { return root.Controls.Find(name, true).SingleOrDefault(c => c.Visible); }

        static void Press(Control root, string name) { ShellHost.Click(Find(root, name)); }

        /// <summary>
        /// Lists all descendants depth first, each parent before its children, without the root
        /// itself; the result is lazy and is walked again on each use.
        /// </summary>
        static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }

        /// <summary>Presses the dialog's visible buttons with these texts in turn.</summary>
        static void Keys(Control dialog, params string[] texts)
        {
            // For each text, the first visible Button or HmiButton whose text matches exactly is
            // clicked; if none is found, First throws and the step fails.
            foreach (string text in texts)
                ShellHost.Click(All(dialog).First(c => (c is Button || c is HmiButton) && c.Visible && c.Text == text));
        }

        static TouchListBox List(Control root, string name)
        {
            // A null name matches any visible TouchListBox, which suits dialogs that hold a single
            // list.
            return (TouchListBox)All(root).First(c => c is TouchListBox && c.Visible && (name == null || c.Name == name));
        }

        /// <summary>Picks the row of the tag in the dialog's (named) list.</summary>
        static void PickTag(Control dialog, string list, string tag)
        {
            var box = List(dialog, list);
            // The Tag of each row holds the tag itself, so the row is matched by that tag's name.
            box.SelectedIndex = box.Items.FindIndex(i => ((ITag)i.Tag).Name == tag);
        }

        /// <summary>Touches the list's row as a finger does.</summary>
        static void Touch(Control root, string list, int index)
        {
            var box = List(root, list);
            // The point is 5 px in and 2 px below the top of the row: with rows 40 px high, index
            // 2 gives y = 40 + 40 + 2 = 82.
            var at = new MouseEventArgs(MouseButtons.Left, 1, 5, box.Items.Take(index).Sum(i => i.Height) + 2, 0);
            // OnMouseDown and OnMouseUp are protected, so they are invoked through reflection, a
            // down and then an up at the same point, as in a tap.
            foreach (string m in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { at });
        }

        /// <summary>When the next dialog opens, runs act on it.</summary>
        static void OnDialog(Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI message loop, so it can still poll while the
            // press that opens the dialog is being handled.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Forms that are HmiForm are skipped, so the match is the first other form that is
                // visible.
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is HmiForm) && f.Visible);
                // Nothing is open yet, so the timer tries again on the next tick.
                if (dialog == null) return;
                // The timer is disposed before act runs, so act runs only once even if it opens
                // another dialog itself.
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        /// <summary>Presses Done on the editor and returns the texts of the message box it shows.</summary>
        static string Rejected(Control screen)
        {
            string texts = null;
            // The capture is armed before Done is pressed; it collects the text of every visible
            // control, one per line, and then closes the box with OK.
            OnDialog(d => { texts = string.Join("\n", All(d).Where(c => c.Visible).Select(c => c.Text)); Keys(d, "OK"); });
            Press(screen, "buttonEditDone");
            // Stays null when no message box appeared.
            return texts;
        }

        /// <summary>
        /// Counts only the data log tags, so other tag kinds in the set do not affect the before
        /// and after comparison.
        /// </summary>
        int Logs() { return tags.Count(t => t is TagDatalog); }

        [Fact]
        public void DefiningAPeriodicLogCreatesItsTagWithTheTrigger()
        {
            With(shell =>
            {
                Open(shell, "DatalogScreen");
                // The setup button opens the data log configuration screen, which is then looked
                // up by name.
                ShellHost.Click(ShellHost.Find<HmiButton>(shell, "btnSetup"));     // the data log setup
                Control screen = shell.FindScreen("ConfigDatalogScreen");
                Assert.True(screen.Visible);
                Press(screen, "buttonListAdd");
                // Each OnDialog comes just before the press that opens its dialog: here the
                // keyboard types PLOT into the name field.
                OnDialog(d => Keys(d, "P", "L", "O", "T", "ENTER"));
                Press(screen, "textName");
                // NO_CONC is selected in listTags and moved across with >>; OK then writes it to
                // the log's tag list.
                OnDialog(d => { PickTag(d, "listTags", "NO_CONC"); Keys(d, ">>", "OK"); });
                Press(screen, "textLogTags");
                // CLR empties the field and 5 is typed; the assertion below reads it as five
                // minutes.
                OnDialog(d => Keys(d, "CLR", "5", "ENTER"));
                Press(screen, "txtInterval");
                // The new definition is saved with no message box expected.
                Press(screen, "buttonEditDone");

                var log = tags.FindByName<TagDatalog>("PLOT");
                Assert.Equal("NO_CONC", log.LogTags);
                Assert.Equal(TagDatalog.CategoryType.PeriodicInterval, log.Category);
                Assert.Equal(TimeSpan.FromMinutes(5), log.Interval);
                // The start time is set in the future.
                Assert.True(log.StartTime > DateTime.Now);
                Assert.Equal("FLUSH", tags["TAGS_FLUSH_CONTROL"].ValueStr);      // the instrument keeps the definition
                // With the editor closed, no visible Done button remains, so Find returns null.
                Assert.Null(Find(screen, "buttonEditDone"));
                Assert.Contains(List(screen, "listBoxDatalogs").Items, i => i.Tag == log);
            });
        }

        [Fact]
        public void ViewingALogFileShowsItsDatasetsAndPlotsTheRows()
        {
            // The tag is created before the shell starts, so the screens list it from the
            // beginning.
            tags.CreateTag<TagDatalog>("DL_VIEW", new TagDatalog.Properties { HmiLabel = "View", LogTags = "NO_CONC,SAMPLE_FLOW,DL_TIME_FORMAT" });
            // Three timestamps one minute apart: 09:00, 09:01 and 09:02 today.
            var t = Enumerable.Range(0, 3).Select(i => DateTime.Today.AddHours(9).AddMinutes(i)).ToArray();
            // Run before the shell starts and again in finally, so the static fields are null both
            // when this test reads and when later tests do.
            Action newProcess = () => { foreach (string f in new[] { "dlFlushTag", "dlLastFlushTimeTag" })     // the reader keeps the first tag set's flush tags
                typeof(DatalogFileReader).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null); };
            newProcess();
            With(shell =>
            {
                // the files as the engine writes them: the log and its metadata index
                string dir = Configuration.DataLogFolder;
                Directory.CreateDirectory(dir);
                // Under the header, each row uses the current culture's date text; row i = 1 reads
                // "<09:01>, <09:01 UTC>, 13.5, 501, 12HOUR".
                File.WriteAllLines(Path.Combine(dir, "DL_VIEW.txt"), new[] { "Date & Time (Local), Date & Time (UTC), NO CONC, Sample Flow, DL_TIME_FORMAT" }
                    .Concat(t.Select((x, i) => string.Format("{0}, {1}, {2}, {3}, 12HOUR", x, x.ToUniversalTime(), 12.5 + i, 500 + i))));
                // A header line, then two lines built from the row count, the first and last
                // timestamps and, in the first of them, the logged tag names.
                File.WriteAllLines(Path.Combine(dir, "DL_VIEW_metadata.txt"), new[] { "Meta-data for DL_VIEW",
                    string.Format("3,{0},{1},NO_CONC,SAMPLE_FLOW,DL_TIME_FORMAT", t[0], t[2]), string.Format("DL_VIEW,0,3,{0},{1}", t[0], t[2]) });
                try
                {
                    Control screen = Open(shell, "DatalogScreen");
                    // Tapping the DL_VIEW row opens a DatalogViewer inside the screen.
                    Touch(screen, "listBoxDatalogs", List(screen, "listBoxDatalogs").Items.FindIndex(i => ((ITag)i.Tag).Name == "DL_VIEW"));
                    var viewer = All(screen).OfType<DatalogViewer>().Single();
                    Assert.Equal("DL_VIEW", Find(viewer, "labelTitle").Text);
                    // The datasets appear in LogTags order; DL_TIME_FORMAT, the third, shows no
                    // icon.
                    Assert.Equal(new[] { true, true, false }, List(viewer, "listDatasets").Items.Select(i => ((DatasetListItem)i).ShowIcon));
                    for (int i = 0; i < 3; i++)
                        Touch(viewer, "listDatasets", i);
                    Press(viewer, "btnView");                                       // before the engine's first write: DL_LAST_FLUSHED as the tag set starts it

                    var filter = All(screen).OfType<DatalogFilter>().Single();
                    // Reading finishes after the press returns, so the UI is pumped for up to 5 s
                    // until the newest timestamp shows t[2].
                    Assert.True(ShellHost.Pump(5000, () => Find(filter, "btnNewestTimestamp").Text == t[2].ToString()));   // the reader's newest row
                    Assert.Equal("REQUEST_FLUSH", tags["DL_FLUSH"].ValueStr);       // the reader asked for a flush and went on
                    Assert.Equal(t[0].ToString(), Find(filter, "btnOldestTimestamp").Text);
                    Press(filter, "btPlot");

                    // The chart is a direct child of the shell, not of the data log screen.
                    var chart = shell.Controls.OfType<DataChartViewer>().Single();
                    Assert.True(ShellHost.Pump(5000, () => chart.Visible));
                    Func<string, object> field = n => typeof(DataChartViewer).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chart);
                    // The private time axis must equal the written timestamps exactly, which works
                    // because they carry no fractional seconds.
                    Assert.Equal(t, (DateTime[])field("_time"));
                    var sets = (List<TagDataset<double>>)field("_datasets");
                    // The first two datasets hold the numeric columns: 12.5 + i and 500 + i for
                    // rows 0 to 2.
                    Assert.Equal(new[] { 12.5, 13.5, 14.5 }, sets[0].Data);
                    Assert.Equal(new[] { 500.0, 501, 502 }, sets[1].Data);
                }
                finally
                {
                    // The files are deleted even when an assertion fails, so no later run finds a
                    // stale DL_VIEW log.
                    foreach (string f in Directory.GetFiles(dir, "DL_VIEW*")) File.Delete(f);
                    newProcess();
                }
            });
        }

        [Fact]
        public void ViewerSelectsAtMostFourNumericDatasets()
        {
            // DL_TIME_FORMAT comes first, followed by five numeric tags.
            tags.CreateTag<TagDatalog>("DL_MANY", new TagDatalog.Properties { LogTags = "DL_TIME_FORMAT,NO_CONC,NO2_CONC,NOX_CONC,SAMPLE_FLOW,BOX_TEMP" });
            With(shell =>
            {
                Control screen = Open(shell, "DatalogScreen");
                Touch(screen, "listBoxDatalogs", List(screen, "listBoxDatalogs").Items.FindIndex(i => ((ITag)i.Tag).Name == "DL_MANY"));
                var viewer = All(screen).OfType<DatalogViewer>().Single();
                // View stays disabled while no dataset is selected.
                Assert.False(Find(viewer, "btnView").Enabled);
                for (int i = 0; i < 6; i++)
                    Touch(viewer, "listDatasets", i);

                // Row 0 (DL_TIME_FORMAT) is not selectable, rows 1 to 4 are selected, and row 5
                // (BOX_TEMP) is refused because four are already chosen.
                Assert.Equal(new[] { false, true, true, true, true, false }, List(viewer, "listDatasets").Items.Select(i => ((DatasetListItem)i).IsSelected));
                Assert.True(Find(viewer, "btnView").Enabled);
                Assert.EndsWith("(4/4)", Find(viewer, "labelSubtitle").Text);
            });
        }

        [Fact]
        public void LogWithoutNameOrTagsIsRejected()
        {
            // Taken before the shell starts and compared after it stops, so any tag created by the
            // screen would show up.
            int before = Logs();
            With(shell =>
            {
                Control screen = Open(shell, "ConfigDatalogScreen");
                Press(screen, "buttonListAdd");
                // Done on an untouched editor; the one message names both missing fields.
                string message = Rejected(screen);

                Assert.Contains(Localizer.GetRequiredString("Name"), message);
                Assert.Contains(Localizer.GetRequiredString("LogTags"), message);
                Assert.NotNull(Find(screen, "buttonEditDone"));                  // the editor stays open
            });
            Assert.Equal(before, Logs());
        }

        [Fact]
        public void TagTriggerConditionFollowsTheTriggerTagAndNeedsItsThreshold()
        {
            With(shell =>
            {
                Control screen = Open(shell, "ConfigDatalogScreen");
                Press(screen, "buttonListAdd");
                // Index 2 of the trigger type list is the tag condition, as the comment on the
                // press says.
                OnDialog(d => { List(d, null).SelectedIndex = 2; Keys(d, "OK"); });
                Press(screen, "textTriggerType");                                 // tag condition
                // With the digital input DI_INPUT1 as trigger, the condition becomes IsOn and the
                // threshold field is hidden.
                OnDialog(d => { PickTag(d, null, "DI_INPUT1"); Keys(d, "OK"); });
                Press(screen, "textTrigger");
                Assert.Equal(Localizer.GetRequiredString("IsOn"), Find(screen, "textCondition").Text);
                Assert.Null(Find(screen, "textThreshold"));

                // Changing the trigger to NO_CONC switches the condition to GreaterThan, and Done
                // then fails until a threshold is given.
                OnDialog(d => { PickTag(d, null, "NO_CONC"); Keys(d, "OK"); });
                Press(screen, "textTrigger");
                Assert.Equal(Localizer.GetRequiredString("GreaterThan"), Find(screen, "textCondition").Text);
                Assert.Contains(Localizer.GetRequiredString("Threshold"), Rejected(screen));
            });
        }

        [Fact]
        public void EditingALogChangesItsDefinitionAndDeleteRemovesIt()
        {
            // Created before the shell starts, with a one-minute interval that the edit changes.
            var log = tags.CreateTag<TagDatalog>("DL_EDIT", new TagDatalog.Properties { HmiLabel = "Edit me", LogTags = "NO_CONC",
                Category = TagDatalog.CategoryType.PeriodicInterval, Interval = TimeSpan.FromMinutes(1), StartTime = DateTime.Today });
            With(shell =>
            {
                Control screen = Open(shell, "ConfigDatalogScreen");
                // Edit stays disabled until a row is selected.
                Assert.False(Find(screen, "buttonListEdit").Enabled);
                // The row is found by reference to the created tag, not by its name.
                int row = List(screen, "listBoxDatalogs").Items.FindIndex(i => i.Tag == log);
                List(screen, "listBoxDatalogs").SelectedIndex = row;
                Press(screen, "buttonListEdit");
                Assert.Equal("Edit me", Find(screen, "textName").Text);
                Assert.False(Find(screen, "textName").Enabled);                 // a log keeps its name
                // CLR then 1 and 0 gives 10, read back as ten minutes.
                OnDialog(d => Keys(d, "CLR", "1", "0", "ENTER"));
                Press(screen, "txtInterval");
                Press(screen, "buttonEditDone");
                Assert.Equal(TimeSpan.FromMinutes(10), log.Interval);
                // The manager still holds the same instance, so the edit changes the tag in place.
                Assert.Same(log, tags.FindByName("DL_EDIT"));

                List(screen, "listBoxDatalogs").SelectedIndex = row;
                // YES is armed for the confirmation that Delete shows.
                OnDialog(d => Keys(d, "YES"));
                Press(screen, "buttonListDelete");
                Assert.False(tags.TagExists("DL_EDIT"));
                Assert.DoesNotContain(List(screen, "listBoxDatalogs").Items, i => i.Tag == log);
            });
        }

        [Fact]
        public void GlobalSettingsWriteTheTimeFormatAndUniversalTime()
        {
            With(shell =>
            {
                Control screen = Open(shell, "ConfigDatalogScreen");
                // The global settings panel is built around the configuration screen and added to
                // it by hand before it is opened.
                var settings = new DatalogGlobalSettingsScreen((HmiScreen)screen);
                screen.Controls.Add(settings);
                settings.OpenScreen();
                // The tag set starts in 12-hour format.
                Assert.True(((HmiCheckbox)Find(settings, "rd12Hour")).Checked);
                foreach (string check in new[] { "rd24Hour", "chkLogUniversalTime" })
                {
                    // Each control gets a click and then a protected OnMouseUp at (5, 5).
                    ShellHost.Click(Find(settings, check));
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Find(settings, check), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                }
                Press(settings, "btDone");

                // Done writes the 24-hour format and the universal time flag to their tags.
                Assert.Equal("24HOUR", tags["DL_TIME_FORMAT"].ValueStr);
                Assert.True(tags.FindByName<TagBool>("DL_INCLUDE_UNIVERSAL_TIME").Value);
                Assert.False(settings.Visible);
            });
        }

        [Fact]
        public void DefiningAnEventCreatesItsTriggeredTagEvent()
        {
            With(shell =>
            {
                Control screen = Open(shell, "ConfigEventScreen");
                Press(screen, "buttonListAdd");
                // The name is typed key by key as HIGH.
                OnDialog(d => Keys(d, "H", "I", "G", "H", "ENTER"));
                Press(screen, "textName");
                OnDialog(d => { PickTag(d, null, "NO_CONC"); Keys(d, "OK"); });
                Press(screen, "textTrigger");
                // Index 2 of the condition list is greater than.
                OnDialog(d => { List(d, null).SelectedIndex = 2; Keys(d, "OK"); });
                Press(screen, "textCondition");                                   // greater than
                // The threshold 50 is stored as the string "50".
                OnDialog(d => Keys(d, "CLR", "5", "0", "ENTER"));
                Press(screen, "textThreshold");
                Press(screen, "buttonEditDone");

                var ev = tags.FindByName<TagEvent>("HIGH");
                Assert.Equal("NO_CONC", ev.TriggerTag);
                Assert.Equal(TagEvent.TagTriggerCondition.GreaterThan, ev.TriggerCondition);
                Assert.Equal("50", ev.TriggerThresholdValue1);
                // The new event is in the TRIG group, and the flush control is written as for a
                // data log.
                Assert.Contains("TRIG", ev.Groups);
                Assert.Equal("FLUSH", tags["TAGS_FLUSH_CONTROL"].ValueStr);
                Assert.Contains(List(screen, "listBoxEvents").Items, i => i.Tag == ev);
            });
        }

        [Fact]
        public void AnEventWhoseTagCannotBeCreatedIsReportedAndNotSaved()
        {
            With(shell =>
            {
                Control screen = Open(shell, "ConfigEventScreen");
                Press(screen, "buttonListAdd");
                OnDialog(d => Keys(d, "N", "O", ".", "C", "O", "N", "C", "ENTER"));   // becomes NO_CONC, a concentration tag
                Press(screen, "textName");
                OnDialog(d => { PickTag(d, null, "NO_CONC"); Keys(d, "OK"); });
                Press(screen, "textTrigger");
                OnDialog(d => { List(d, null).SelectedIndex = 2; Keys(d, "OK"); });
                Press(screen, "textCondition");
                OnDialog(d => Keys(d, "CLR", "5", "0", "ENTER"));
                Press(screen, "textThreshold");

                // The save fails with the invalid event message and nothing is saved.
                Assert.Contains(Localizer.GetRequiredString("InvalidEVent"), Rejected(screen));
                // NO_CONC is still the original TagDouble and was not replaced by an event.
                Assert.IsType<TagDouble>(tags["NO_CONC"]);
                // ShellHost.Find is used here in place of the local Find.
                Assert.True(ShellHost.Find<Control>(screen, "buttonEditDone").Visible);   // the editor stays open
            });
        }
    }
}
