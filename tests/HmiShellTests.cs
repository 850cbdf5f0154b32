/*
 * Shared hosting for the HMI tests, plus tests of the shell itself. The ShellHost static
 * constructor replaces the menu template with test screens registered in ScreenFactory. NewTags
 * builds the tags the shell looks up, and Start and Stop bring a HmiShellv2 up in a HmiForm and
 * close it. A RealProxy answers every platform call, which sends the menu file to a temp folder.
 * Helpers find controls by name, read the menu's texts, pump messages until a condition holds and
 * click buttons on the next dialog. The tests cover menu writing, screen switching, option-gated
 * and mode-disallowed screens, PIN login timeout and status display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.Remoting.Messaging;
using IMessage = System.Runtime.Remoting.Messaging.IMessage;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Common.Logger;
using Cylavel.HMI;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Menu;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>
    /// Classes marked with Collection("HMI") run one at a time. They share the static menu
    /// template, the menu file and Application.OpenForms.
    /// </summary>
    [CollectionDefinition("HMI", DisableParallelization = true)]
    public class HmiCollection { }

    /// <summary>A screen that counts the hooks the shell calls.</summary>
    public class ProbeScreen : HmiScreen
    {
        /// <summary>
        /// Each override increments its counter, so tests can assert exactly how often the shell
        /// called each hook.
        /// </summary>
        public int Initialized, GotFocus, LostFocus;
        public ProbeScreen(string title, string name) : base(title) { Name = name; }
        public override void OnInitialize() { Initialized++; }
        public override void OnGotFocus() { GotFocus++; }
        public override void OnLostFocus() { LostFocus++; }
    }

    /// <summary>A screen shown only while the instrument option FO_GATED is set.</summary>
    public class GatedScreen : HmiScreen
    {
        /// <summary>
        /// Set only in InitCheckAllowedDefault, which OnInitialize reaches through
        /// InitCheckAllowed, so CheckAllowedDefault depends on initialization having run.
        /// </summary>
        TagBool option;
        public GatedScreen() : base("Gated") { Name = "GatedScreen"; }
        public override void OnInitialize() { InitCheckAllowed(); }
        protected override void InitCheckAllowedDefault()
        {
            option = Shell.TagsManager.FindByName<TagBool>("FO_GATED");
            // Subscribing the shell's handler makes a change of FO_GATED re-evaluate whether the
            // screen is listed.
            option.OnTagValueChange += DisplayAllow_TagValueChange;
        }
        protected override bool CheckAllowedDefault() { return option.Value; }
    }

    /// <summary>
    /// Hosts a HmiShellv2 in HmiForm as the program does, on a TagsManager with the tags the shell looks up,
    /// a platform double (not WinCE, menu folder in a temp dir).
    /// </summary>
    public static class ShellHost
    {
        /// <summary>
        /// The shell writes hmi-menu.xml here on first use. Tests delete that file to force it to
        /// be rewritten from the template.
        /// </summary>
        public static readonly string MenuFolder = Path.Combine(Path.GetTempPath(), "numaview-hmi-test");

        /// <summary>
        /// The static constructor runs once, before any ShellHost member is first used, so the
        /// template is set before any Start. "nosuchscreen" has no factory entry, "probe" is
        /// disallowed in CAL mode, and the setup group needs access level One.
        /// </summary>
        static ShellHost()
        {
            MenuLoader.Template.Screens.Clear();   // the tests' own menu
            MenuLoader.Template.Groups.Clear();
            ScreenFactory.Screens["home"] = () => new ProbeScreen("Home", "HomeScreen");
            ScreenFactory.Screens["probe"] = () => new ProbeScreen("Probe", "ProbeScreen");
            ScreenFactory.Screens["gated"] = () => new GatedScreen();
            ScreenFactory.Screens["setupprobe"] = () => new ProbeScreen("Setup probe", "SetupProbeScreen");
            MenuLoader.Template.Screens.Add(new HmiMenuScreen { Id = "home", Label = "Home" });
            MenuLoader.Template.Screens.Add(new HmiMenuScreen { Id = "probe", Label = "Probe", DisallowedModes = { "CAL" } });
            MenuLoader.Template.Screens.Add(new HmiMenuScreen { Id = "nosuchscreen", Label = "Missing" });
            MenuLoader.Template.Screens.Add(new HmiMenuScreen { Id = "gated", Label = "Gated" });
            MenuLoader.Template.Groups.Add(new HmiMenuGroup { Id = "setup", Label = "Setup", Access = HmiSecurityAccess.Level.One,
                Screens = { new HmiMenuScreen { Id = "setupprobe", Label = "Setup probe" } } });
        }

        public class Service : ICylavelService
        {
            public ICylavelPlatform Platform { get; set; }
            public ILogger Logger { get; set; }
            public ITagsManager Tags { get; set; }
        }

        /// <summary>The platform double: IsWinCE false, GetPathToHMIMenuXML gives MenuFolder, everything else default.</summary>
        private class Platform : RealProxy
        {
            public Platform() : base(typeof(ICylavelPlatform)) { }
            /// <summary>
            /// Every interface call lands here. GetPathToHMIMenuXML returns MenuFolder, and every
            /// other method gets a boxed false with no out arguments.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object ret = call.MethodName == "GetPathToHMIMenuXML" ? MenuFolder : (object)false;
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        public static TagsManager NewTags()
        {
            var tags = new TagsManager();
            var mode = tags.CreateTag<TagEnum>("INST_MODE");
            // ALERT carries the Param BLINK, which the status test relies on.
            mode.Enums = new List<EnumItem> { new EnumItem("SAMPLE"), new EnumItem("CAL"), new EnumItem("ALERT") { Param = "BLINK" } };
            tags.CreateTag<TagString>("INSTRUMENT_TIME");
            tags.CreateTag<TagString>("ACTIVE_SEQUENCE_NAME");
            tags.CreateTag<TagInt>("ACTIVE_SEQUENCE_STEP_SELECT");
            // This tag starts at -1 rather than the type's default.
            tags.CreateTag<TagInt>("ACTION_PROGRESS_PERCENT").Value = -1;
            tags.CreateTag<TagBool>("ACTION_PROGRESS_CANCEL");
            tags.CreateTag<TagBool>("ACTION_PROGRESS_CANCEL_ENABLE");
            tags.CreateTag<TagString>("ACTION_PROGRESS_TITLE");
            // FO_GATED starts false, so GatedScreen is not listed at first.
            tags.CreateTag<TagBool>("FO_GATED");
            return tags;
        }

        /// <summary>Builds, shows and starts the shell as the program's start does: OnLoad (menu), OnStart.</summary>
        public static HmiShellv2 Start(TagsManager tags)
        {
            Configuration.applicationType = Configuration.ApplicationType.DEMO;   // menu through the platform, not ConfigFolder
            // GetTransparentProxy gives an object that implements the interface, with every call
            // routed to Invoke.
            var service = new Service { Platform = (ICylavelPlatform)new Platform().GetTransparentProxy(), Logger = NullLogger.Instance, Tags = tags };
            var shell = new HmiShellv2(service, tags);
            var form = new HmiForm(shell);
            form.Show();
            shell.OnLoad();
            shell.OnStart();
            // Processes the messages queued during start-up, so tests see the first screen shown.
            Application.DoEvents();
            return shell;
        }

        public static void Stop(HmiShellv2 shell)
        {
            // OnClose runs before the form that holds the shell is disposed.
            shell.OnClose();
            shell.FindForm().Dispose();
        }

        /// <summary>Starts the shell on the NullDriver's tag set and the given family, with a menu group "Calibration"
        /// listing the given screens (labelled by their ids), opens the group, runs the test and puts everything back.</summary>
        public static void WithCalibrationGroup(TagsManager tags, IEnumerable<string> ids, string family, Action<HmiShellv2> test)
        {
            // tags.xml is read from a NullDriver folder relative to the working directory and
            // decoded into the given tags.
            using (var xml = new StreamReader(Path.Combine("NullDriver", "tags.xml")))
                new TagDefinitionXmlDecoder(true).DecodeTags(tags, xml);
            Localizer.GetString("Status");     // loaded on the default family
            var group = new HmiMenuGroup { Id = "calibration", Label = "Calibration" };
            group.Screens.AddRange(ids.Select(id => new HmiMenuScreen { Id = id, Label = id }));
            var file = Path.Combine(MenuFolder, "hmi-menu.xml");
            // Saved here and restored in finally, because the family is a process-wide setting.
            string defaultFamily = Configuration.Instance.InstrumentFamily;
            Configuration.Instance.InstrumentFamily = family;
            MenuLoader.Template.Groups.Add(group);
            // Deleting the old file makes Start write a menu that includes the added group.
            File.Delete(file);
            // Starts as null, so finally stops only a shell that actually started.
            HmiShellv2 shell = null;
            try
            {
                shell = Start(tags);
                // Selecting the Calibration entry opens the group, so its screen ids become the
                // listed entries.
                Find<TouchListBoxA>(shell, "MenuListBox").SelectedIndex = Array.IndexOf(Menu(shell), "Calibration");
                test(shell);
            }
            finally
            {
                // The template, the menu file and the family are restored even when Start or the
                // test throws.
                MenuLoader.Template.Groups.Remove(group);
                File.Delete(file);
                Configuration.Instance.InstrumentFamily = defaultFamily;
                if (shell != null) Stop(shell);
            }
        }

        /// <summary>Selects the menu entry labelled id and returns the screen it shows.</summary>
        public static HmiScreen OpenFromMenu(HmiShellv2 shell, string id)
        {
            var list = Find<TouchListBoxA>(shell, "MenuListBox");
            list.SelectedIndex = -1;    // the group's list opens with the group's own index selected
            // If the label is not listed, IndexOf gives -1, which clears the selection.
            list.SelectedIndex = Array.IndexOf(Menu(shell), id);
            // Expects exactly one visible screen in ScreenPanel.
            return Find<Control>(shell, "ScreenPanel").Controls.OfType<HmiScreen>().Single(s => s.Visible);
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all descendants. Single throws unless exactly one control has that name.
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Texts of the menu entries the shell lists.</summary>
        public static string[] Menu(HmiShellv2 shell)
        {
            // Each item's public Text property is read by reflection, whatever the item's type.
            return Find<TouchListBoxA>(shell, "MenuListBox").Items
                .Select(i => (string)i.GetType().GetProperty("Text").GetValue(i, null)).ToArray();
        }

        /// <summary>Processes window messages (timers) until the condition holds or the time is up.</summary>
        public static bool Pump(int milliseconds, Func<bool> until)
        {
            // The condition is tested before each pass, and again once the loop ends. So the
            // result is true if the condition holds even at the deadline.
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return until();
        }

        /// <summary>When the next dialog form opens, clicks its buttons with these texts in turn.</summary>
        public static void PressOnDialog(params string[] buttons)
        {
            // Unlike OnDialog, this flattens every descendant with all and considers only Buttons.
            // First throws when no visible button has the text.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is HmiForm) && f.Visible);
                if (dialog == null) return;
                timer.Dispose();
                foreach (var text in buttons)
                    Click(all(dialog).OfType<Button>().First(b => b.Visible && b.Text == text));
            };
            timer.Start();
        }

        /// <summary>Clicks as a touch does (the HMI's buttons are plain Controls).</summary>
        public static void Click(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        private static IEnumerable<Control> all(Control c)
        {
            // Flattens in pre-order: each child comes before its own descendants.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
        }
    }

    [Collection("HMI")]
    public class HmiShellTests
    {
        [Fact]
        public void MenuIsWrittenFromTemplateOnFirstUseAndListsItsScreensWithAPlaceholderForAnUnknownId()
        {
            var file = Path.Combine(ShellHost.MenuFolder, "hmi-menu.xml");
            // Removing the file makes Start write it from the template.
            if (File.Exists(file)) File.Delete(file);
            var shell = ShellHost.Start(ShellHost.NewTags());
            try
            {
                Assert.True(File.Exists(file));
                // Gated is absent because FO_GATED is false, and Setup is absent because it needs
                // access level One.
                Assert.Equal(new[] { "Home", "Probe", "Missing" }, ShellHost.Menu(shell));
                var missing = ShellHost.OpenFromMenu(shell, "Missing");
                // An id with no factory entry gets a DummyScreen titled with the entry's label.
                Assert.IsType<Cylavel.HMI.Controls.Screens.DummyScreen>(missing);
                Assert.Equal("Missing", ShellHost.Find<HmiLabel>(missing, "labelTitle").Text);
                Assert.Equal("Missing", missing.Title);   // the top bar's text
                var home = (ProbeScreen)shell.FindScreen("HomeScreen");
                Assert.Equal(1, home.Initialized);
                // The setup screen exists even though its group is not listed.
                Assert.NotNull(shell.FindScreen("SetupProbeScreen"));
            }
            finally { ShellHost.Stop(shell); }
        }

        [Fact]
        public void SelectingAMenuItemShowsItsScreenAndCallsTheFocusHooks()
        {
            var shell = ShellHost.Start(ShellHost.NewTags());
            try
            {
                var home = (ProbeScreen)shell.FindScreen("HomeScreen");
                var probe = (ProbeScreen)shell.FindScreen("ProbeScreen");
                Assert.True(home.Visible);
                Assert.Equal(1, home.GotFocus);

                // Index 1 is Probe in the listed order.
                ShellHost.Find<TouchListBoxA>(shell, "MenuListBox").SelectedIndex = 1;

                // Switching screens calls LostFocus on the old screen and GotFocus on the new one.
                Assert.Equal(1, home.LostFocus);
                Assert.Equal(1, probe.GotFocus);
                Assert.True(probe.Visible);
                Assert.False(home.Visible);
                Assert.Equal("Probe", ShellHost.Find<HmiLabel>(shell, "labelScreen").Text);
            }
            finally { ShellHost.Stop(shell); }
        }

        [Fact]
        public void ScreenTheInstrumentDisallowsIsListedOnlyOnceItsOptionIsSet()
        {
            var tags = ShellHost.NewTags();
            var shell = ShellHost.Start(tags);
            try
            {
                Assert.DoesNotContain("Gated", ShellHost.Menu(shell));
                tags.FindByName<TagBool>("FO_GATED").Value = true;
                // The menu is refreshed while messages are pumped, so the test waits up to 3 s.
                Assert.True(ShellHost.Pump(3000, () => ShellHost.Menu(shell).Contains("Gated")));
            }
            finally { ShellHost.Stop(shell); }
        }

        [Fact]
        public void PinEntryShowsTheProtectedGroupUntilTheLoginTimesOut()
        {
            var shell = ShellHost.Start(ShellHost.NewTags());
            try
            {
                // The keys are armed before the click, because btnLevel0 opens the PIN dialog
                // modally.
                ShellHost.PressOnDialog("CLR", "9", "2", "9", "ENTER");
                ShellHost.Click(ShellHost.Find<HmiButton>(shell, "btnLevel0"));
                Assert.Equal(HmiSecurityAccess.Level.One, shell.Access.ActiveLevel);
                // Level One adds the Setup group to the end of the menu.
                Assert.Equal(new[] { "Home", "Probe", "Missing", "Setup" }, ShellHost.Menu(shell));

                // 31 minutes later the shell's security timer logs off
                typeof(HmiSecurityAccess).GetField("loginStart", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(shell.Access, DateTime.Now.AddMinutes(-31));
                // The shell's security timer needs pumped messages to notice that the login start
                // is 31 minutes old.
                Assert.True(ShellHost.Pump(7000, () => shell.Access.ActiveLevel == HmiSecurityAccess.Level.Zero));
                Assert.Equal(new[] { "Home", "Probe", "Missing" }, ShellHost.Menu(shell));
            }
            finally { ShellHost.Stop(shell); }
        }

        [Fact]
        public void StatusLabelAndMenuFollowInstrumentModeAndTheIconFollowsTheStatus()
        {
            var tags = ShellHost.NewTags();
            var shell = ShellHost.Start(tags);
            try
            {
                var mode = tags.FindByName<TagEnum>("INST_MODE");
                var label = ShellHost.Find<HmiLabel>(shell, "labelStatus");
                // The value is marked valid before it is set, and the label updates without
                // pumping.
                mode.IsValueValid = true;
                mode.ValueStr = "CAL";
                Assert.Equal("Mode: CAL", label.Text);
                // Probe lists CAL among its DisallowedModes, so it leaves the menu.
                Assert.True(ShellHost.Pump(3000, () => !ShellHost.Menu(shell).Contains("Probe")));

                mode.ValueStr = "ALERT";        // its Param says BLINK
                // The label alternates between the bare prefix and the full text, and the test
                // waits for each in turn.
                Assert.True(ShellHost.Pump(3000, () => label.Text == "Mode:"));
                Assert.True(ShellHost.Pump(3000, () => label.Text == "Mode: ALERT"));

                // The warning type shows btnStatusWarn and hides picStatusNorm.
                shell.UpdateStatusIcon(HmiIcon.Type.Warning);
                Assert.True(ShellHost.Find<HmiButton>(shell, "btnStatusWarn").Visible);
                Assert.False(ShellHost.Find<HmiPictureBox>(shell, "picStatusNorm").Visible);
            }
            finally { ShellHost.Stop(shell); }
        }
    }
}
