/*
 * Checks the home and dashboard screens, and their two setup screens, on a running shell. Before
 * starting the shell, With writes a menu file whose root lists Home and Dashboard and whose
 * Configuration group holds the two setup screens; it deletes the file afterwards. Tags builds a
 * small tag set and registers it with the service locator, because the screens' conditions read
 * tags from there. Menu selects entries by their position in the shell's menu list, so 0 is Home
 * and 1 is Dashboard. Gases and Tiles read back what a screen currently shows, in on-screen order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Cylavel.Common;
using Cylavel.HMI;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.FullScreens;
using Cylavel.HMI.Controls.Screens;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.HMI.Menu;
using Cylavel.Library.Service;
using Cylavel.Tags;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The home and dashboard screens on a running shell whose menu is the template's home and dashboard part.</summary>
    [Collection("HMI")]
    public class HomeScreenTests
    {
        /// <summary>
        /// The shell's menu folder is shared with the other test classes, which is why With deletes
        /// this file afterwards.
        /// </summary>
        static readonly string MenuFile = Path.Combine(ShellHost.MenuFolder, "hmi-menu.xml");

        /// <summary>The shell's tags plus two gases, two meter tags, the meter assignments and the flush request.</summary>
        static TagsManager Tags()
        {
            // Starts from the shell's own tags; everything added below comes on top of them.
            var tags = ShellHost.NewTags();
            // The PRIGAS group is what puts a tag on the home screen as a gas, so NO and NO2
            // appear there while SAMPLE_FLOW does not.
            Add(tags, "NO_CONC", "PRIGAS,REALTIME", "NO CONC", true);
            Add(tags, "NO2_CONC", "PRIGAS,REALTIME", "NO2 CONC", true);
            Add(tags, "SAMPLE_FLOW", "REALTIME", "Sample Flow", true);
            // The only added tag not on the dashboard, so the dashboard setup tests can add it.
            Add(tags, "BOX_TEMP", "REALTIME", "Box Temp", false);
            // All three home meters start out showing SAMPLE_FLOW.
            for (int i = 1; i <= 3; i++) tags.CreateTag<TagString>("HOME_METER" + i).Value = "SAMPLE_FLOW";
            // Leaving the dashboard setup writes FLUSH here (checked in the dashboard test).
            tags.CreateTag<TagString>("TAGS_FLUSH_CONTROL");
            // Assigned before the shell starts, so the screens' conditions see these tags from
            // their first evaluation.
            CylavelServiceLocator.Instance.Tags = tags;     // the screens' conditions read the service's tags
            return tags;
        }

        static TagDouble Add(TagsManager tags, string name, string group, string label, bool dashboard)
        {
            // Every added tag reads 12.5 and is visible and allowed on the dashboard; the last
            // argument decides whether it is on the dashboard.
            var tag = tags.CreateTag<TagDouble>(name);
            tag.Value = 12.5;
            tag.Group = group;
            tag.HmiLabel = label;
            tag.IsVisible = tag.CanDashboard = true;
            tag.IsDashboard = dashboard;
            return tag;
        }

        /// <summary>Runs the test on a shell whose menu lists Home, Dashboard and the two setup screens.</summary>
        static void With(TagsManager tags, Action<HmiShellv2> test)
        {
            // The order of the root's screens fixes the menu positions Menu uses: Home is 0,
            // Dashboard is 1.
            var root = new HmiMenuRoot { Id = "root", Label = "Home",
                Screens = { new HmiMenuScreen { Id = "HomeScreen", Label = "Home" }, new HmiMenuScreen { Id = "DashboardScreen", Label = "Dashboard" } },
                Groups = { new HmiMenuGroup { Id = "configuration", Label = "Configuration", Screens = {
                    new HmiMenuScreen { Id = "ConfigHomeScreen", Label = "Home Screen" },
                    new HmiMenuScreen { Id = "ConfigDashboardScreen", Label = "Dashboard" } } } } };
            Directory.CreateDirectory(ShellHost.MenuFolder);
            // The file must exist before Start, because the shell reads its menu when it starts.
            using (var writer = new StreamWriter(MenuFile)) new XmlSerializer(typeof(HmiMenuRoot)).Serialize(writer, root);
            // Stays null if Start throws, so finally skips Stop but still deletes the menu file.
            HmiShellv2 shell = null;
            try
            {
                shell = ShellHost.Start(tags);
                test(shell);
            }
            finally
            {
                if (shell != null) ShellHost.Stop(shell);
                File.Delete(MenuFile);      // the other tests write their own menu
            }
        }

        static void Menu(HmiShellv2 shell, int index) { ShellHost.Find<TouchListBoxA>(shell, "MenuListBox").SelectedIndex = index; }

        static void Select(Control screen, string list, string label)
        {
            var box = ShellHost.Find<TouchListBoxA>(screen, list);
            // An unknown label gives -1, which clears the selection.
            box.SelectedIndex = box.Items.FindIndex(i => ((TouchListDefaultItemA)i).Text == label);
        }

        /// <summary>
        /// Unlike the configuration tests' Open, this one calls OnGotFocus after the screen is
        /// shown and brought to front.
        /// </summary>
        static HmiScreen Open(HmiShellv2 shell, string id)
        {
            HmiScreen screen = ScreenFactory.GetScreen(id, shell);
            shell.AddScreen(screen);
            screen.OnInitialize();
            screen.Show();
            screen.BringToFront();
            screen.OnGotFocus();
            return screen;
        }

        static string[] Gases(Control home)
        {
            // The home screen has eight gas widgets, gasDisplay1 to gasDisplay8; hidden ones are
            // skipped, and the others are read in widget order.
            return Enumerable.Range(1, 8).Select(i => ShellHost.Find<GasDisplayWidget>(home, "gasDisplay" + i))
                .Where(g => g.Visible).Select(g => g.ButtonGasText).ToArray();
        }

        static string[] Tiles(Control dashboard)
        {
            // Visible tiles are sorted by Top and then Left, so the array follows reading order;
            // each tile's name label is lbName.
            return ShellHost.Find<Panel>(dashboard, "panelDash").Controls.Cast<Control>().Where(c => c.Visible)
                .OrderBy(c => c.Top).ThenBy(c => c.Left).Select(c => c.Controls["lbName"].Text).ToArray();
        }

        [Fact]
        public void HomeShowsTheGasesAndTheMeterAssignedOnItsSetupScreen()
        {
            var tags = Tags();
            With(tags, shell =>
            {
                // The root's first screen is already showing when the shell starts, so no menu
                // selection is needed here.
                var home = shell.FindScreen("HomeScreen");
                Assert.True(home.Visible);
                Assert.Equal(new[] { "NO", "NO2" }, Gases(home));
                Assert.Equal("SAMPLE_FLOW", ShellHost.Find<MeterWidget>(home, "meter1").Tag.Name);

                // The shell's setup button opens the setup screen of whichever screen is showing.
                ShellHost.Click(ShellHost.Find<HmiButton>(shell, "btnSetup"));
                var setup = shell.FindScreen("ConfigHomeScreen");
                Assert.True(setup.Visible);
                Select(setup, "listBoxTags", "Box Temp");
                ShellHost.Click(ShellHost.Find<HmiButton>(setup, "buttonMeter1"));
                // Assigning a meter stores the tag's name, not its label, in HOME_METER1, while
                // the button shows the label.
                Assert.Equal("BOX_TEMP", tags.FindByName("HOME_METER1").ValueStr);
                Assert.Equal("Box Temp", ShellHost.Find<HmiButton>(setup, "buttonMeter1").Text);

                Menu(shell, 1);     // the dashboard, then home again
                Menu(shell, 0);
                // The home screen picks up the new assignment after being left and shown again.
                Assert.Equal("BOX_TEMP", ShellHost.Find<MeterWidget>(home, "meter1").Tag.Name);
            });
        }

        [Fact]
        public void DashboardShowsItsTagsAndItsSetupScreenAddsAndRemovesThem()
        {
            var tags = Tags();
            With(tags, shell =>
            {
                Menu(shell, 1);
                var dashboard = shell.FindScreen("DashboardScreen");
                // The tiles come in label order, both here and after the edits below.
                Assert.Equal(new[] { "NO CONC", "NO2 CONC", "Sample Flow" }, Tiles(dashboard));

                ShellHost.Click(ShellHost.Find<HmiButton>(shell, "btnSetup"));
                var setup = shell.FindScreen("ConfigDashboardScreen");
                var add = ShellHost.Find<HmiButton>(setup, "buttonAdd");
                Select(setup, "listBoxTags", "NO CONC");        // already on the dashboard
                // Add is disabled for a tag that is already on the dashboard.
                Assert.False(add.Enabled);
                Select(setup, "listBoxTags", "Box Temp");
                Assert.True(add.Enabled);
                ShellHost.Click(add);
                Assert.True(tags.FindByName("BOX_TEMP").IsDashboard);
                Select(setup, "listBoxDash", "NO2 CONC");
                ShellHost.Click(ShellHost.Find<HmiButton>(setup, "buttonRemove"));
                // Add and Remove change the IsDashboard flag on the tags themselves.
                Assert.False(tags.FindByName("NO2_CONC").IsDashboard);

                Menu(shell, 0);
                Assert.Equal("FLUSH", tags.FindByName("TAGS_FLUSH_CONTROL").ValueStr);      // leaving the setup flushes the tags
                Menu(shell, 1);
                // Box Temp replaces NO2 CONC and, by label order, comes first.
                Assert.Equal(new[] { "Box Temp", "NO CONC", "Sample Flow" }, Tiles(dashboard));
            });
        }

        [Fact]
        public void DashboardPagesItsTilesAndEnablesOnlyTheArrowsThatLeadSomewhere()
        {
            var tags = Tags();
            // Twelve more dashboard tags make fifteen in total. Their labels, "Extra 00" to "Extra
            // 11", sort before "NO CONC", so page 1 shows the twelve extras and page 2 shows the
            // other three.
            for (int i = 0; i < 12; i++) Add(tags, "EXTRA_" + i, "", "Extra " + i.ToString("00"), true);
            With(tags, shell =>
            {
                Menu(shell, 1);
                var dashboard = shell.FindScreen("DashboardScreen");
                var next = ShellHost.Find<HmiButton>(dashboard, "buttonNext");
                var prev = ShellHost.Find<HmiButton>(dashboard, "buttonPrev");
                Assert.Equal(12, Tiles(dashboard).Length);
                Assert.Equal("1/2", ShellHost.Find<Label>(dashboard, "labelPage").Text);
                // On the first page only Next leads anywhere.
                Assert.True(next.Enabled && !prev.Enabled);

                ShellHost.Click(next);
                Assert.Equal(new[] { "NO CONC", "NO2 CONC", "Sample Flow" }, Tiles(dashboard));
                Assert.Equal("2/2", ShellHost.Find<Label>(dashboard, "labelPage").Text);
                // On the last page only Prev leads anywhere.
                Assert.True(!next.Enabled && prev.Enabled);
            });
        }

        [Fact]
        public void HomeScreenFileOrdersTheGasesAndHidesOneUntilItsConditionHolds()
        {
            // Replaces the configuration folder's copy of this file; the original text is restored
            // in finally.
            string file = Path.Combine(Configuration.ConfigFolder, "hmi-homescreen.xml");
            string shipped = File.ReadAllText(file);
            // The sort order puts NO2 before NO, and NO is shown only while SHOW_NO is True.
            File.WriteAllText(file, "<HomeScreen><SortOrder><Tag>NO2_CONC</Tag><Tag>NO_CONC</Tag></SortOrder>" +
                "<Visibility><Tag TagName=\"NO_CONC\" Expression=\"SHOW_NO=True\"/></Visibility></HomeScreen>");
            var tags = Tags();
            // A new bool reads false, so NO is hidden at first.
            var show = tags.CreateTag<TagBool>("SHOW_NO");
            try
            {
                With(tags, shell =>
                {
                    var home = shell.FindScreen("HomeScreen");
                    Assert.Equal(new[] { "NO2" }, Gases(home));
                    show.Value = true;
                    // Setting the tag shows NO at once, placed after NO2 as the sort order asks.
                    Assert.Equal(new[] { "NO2", "NO" }, Gases(home));
                });
            }
            finally { File.WriteAllText(file, shipped); }
        }

        [Fact]
        public void HomeEntryBuildsTheHomeScreenOfTheInstrumentFamily()
        {
            string family = Configuration.Instance.InstrumentFamily;
            With(Tags(), shell =>
            {
                Assert.IsType<HomeScreen>(shell.FindScreen("HomeScreen"));     // NullDriver
                // Family 640 maps to the same generic HomeScreen that the NullDriver gets.
                var homes = new Dictionary<string, Type> { { "101", typeof(HomeScreen101) }, { "400", typeof(HomeSingleGasScreen) },
                    { "700", typeof(HomeScreen700) }, { "703", typeof(HomeScreen703) }, { "640", typeof(HomeScreen) } };
                try
                {
                    foreach (var home in homes)
                    {
                        Configuration.Instance.InstrumentFamily = home.Key;
                        // GetScreen picks the class from the family current at the time of the
                        // call, so the same id yields a different screen class for each family.
                        Assert.IsType(home.Value, ScreenFactory.GetScreen("HomeScreen", shell));
                    }
                }
                finally { Configuration.Instance.InstrumentFamily = family; }
            });
        }

        [Fact]
        public void SingleGasHomeOpensTheLivePlotOfItsGas()
        {
            var tags = Tags();
            Add(tags, "O3_CONC", "REALTIME", "O3 CONC", false);
            // The range tag sits beside the gas tag and shares its name as a prefix.
            tags.CreateTag<TagDouble>("O3_CONC_RANGE_1").Value = 500;
            With(tags, shell =>
            {
                var home = Open(shell, "HomeSingleGasScreen");
                ShellHost.Click(ShellHost.Find<GasDisplayWidget>(home, "userControlGasDisplay1"));
                // Clicking the single gas opens exactly one visible live chart on the shell
                // itself.
                Assert.Single(shell.Controls.Cast<Control>(), c => c is RTChartViewer && c.Visible);
            });
        }

        [Fact]
        public void CalibratorHomeShowsTheOzoneBoxOnlyWithTheOzoneGenerator()
        {
            var tags = Tags();
            var generator = tags.CreateTag<TagBool>("FO_O3_GEN");
            With(tags, shell =>
            {
                var home = Open(shell, "HomeScreen700");
                var ozone = ShellHost.Find<CalGasDisplayWidget>(home, "calGasDisplay2");
                // Without the ozone generator option, the second calibration gas box stays hidden.
                Assert.False(ozone.Visible);
                generator.Value = true;
                // The box is only checked after another OnGotFocus, since this assertion does not
                // rely on the screen reacting to the tag change on its own.
                home.OnGotFocus();
                Assert.True(ozone.Visible);
            });
        }

        [Fact]
        public void CldHomeAddsTheRange2RowsInIndependentRangeMode()
        {
            var tags = Tags();
            // The range 2 concentration tag, shown only in independent range mode.
            Add(tags, "NO_CONC_2", "", "NO CONC", false);
            var mode = tags.CreateTag<TagEnum>("SV_RANGE_MODE");
            mode.Enums = new List<EnumItem> { new EnumItem("SINGLE"), new EnumItem("IND") };
            mode.ValueStr = "SINGLE";
            With(tags, shell =>
            {
                var home = Open(shell, "HomeScreen101");
                Assert.Equal(new[] { "NO", "NO2" }, Gases(home));
                mode.ValueStr = "IND";
                // Switching the mode to IND adds a second NO row, for range 2, while the screen
                // stays open.
                Assert.Equal(new[] { "NO", "NO2", "NO" }, Gases(home));
            });
        }

        [Fact]
        public void CldHomeShowsTheO2GasWhileItsFactoryOptionIsOn()
        {
            var tags = Tags();
            // O2 is not added to the PRIGAS group; it is shown because its option is on.
            var o2 = Add(tags, "O2_CONC", "", "O2 CONC", false);
            var option = tags.CreateTag<TagBool>("FO_O2_SENSOR_INSTALLED");
            option.Value = true;
            With(tags, shell =>
            {
                var home = Open(shell, "HomeScreen101");
                Assert.Equal(new[] { "NO", "NO2", "O2" }, Gases(home));
                option.Value = false;
                Assert.Equal(new[] { "NO", "NO2" }, Gases(home));
                // O2's group list is still empty after the screen has shown it and hidden it
                // again.
                Assert.Empty(o2.Groups);
            });
        }
    }
}
