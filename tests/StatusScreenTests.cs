/*
 * Checks the status (system log) screen, skinning and the communication-lost dialog of a running
 * shell. ShellHost starts a shell on a tag set, finds controls by name, clicks them and pumps the
 * message loop until a condition holds or a timeout runs out. OnStatusScreen adds a statuslog
 * entry to the static MenuLoader template and removes it again, and deletes the menu file around
 * each run, so later shells start from the same template. The Collection attribute puts the class
 * in xUnit's HMI collection, whose tests never run in parallel with one another.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Common.Logger;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Screens;
using Cylavel.HMI.Menu;
using Cylavel.HMI.Skin;
using Cylavel.Tags;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The system-log (status) screen, the skin demo and a remote HMI's communication-lost dialog.</summary>
    [Collection("HMI")]
    public class StatusScreenTests
    {
        /// <summary>Runs the test on a shell whose menu has the statuslog entry, with the status screen opened by the status button.</summary>
        static void OnStatusScreen(Action<HmiShellv2, TagsManager, SysLogScreen> test)
        {
            var file = Path.Combine(ShellHost.MenuFolder, "hmi-menu.xml");
            var entry = new HmiMenuScreen { Id = "statuslog", Label = "System Log" };
            // The template is shared static state, so the entry is removed in finally even when
            // the test fails; the menu file is deleted both before the start and after the stop.
            MenuLoader.Template.Screens.Add(entry);
            File.Delete(file);
            var tags = ShellHost.NewTags();
            var shell = ShellHost.Start(tags);
            try
            {
                // The icon goes to Warning before btnStatusWarn is clicked; the cast then throws
                // InvalidCastException if the screen named SysLogScreen is of another type.
                shell.UpdateStatusIcon(HmiIcon.Type.Warning);
                ShellHost.Click(ShellHost.Find<HmiButton>(shell, "btnStatusWarn"));
                test(shell, tags, (SysLogScreen)shell.FindScreen("SysLogScreen"));
            }
            finally
            {
                ShellHost.Stop(shell);
                MenuLoader.Template.Screens.Remove(entry);
                File.Delete(file);
            }
        }

        /// <summary>
        /// Gives INSTRUMENT_TIME a new value with millisecond resolution on every call, so the tag
        /// keeps changing while the pump conditions below, which call it on each check, are
        /// waiting.
        /// </summary>
        static void Tick(TagsManager tags)
        {
            tags.FindByName<TagString>("INSTRUMENT_TIME").Value = DateTime.Now.ToString("HH:mm:ss.fff");
        }

        [Fact]
        public void StatusButtonOpensTheSystemLogScreen()
        {
            OnStatusScreen((shell, tags, screen) =>
            {
                Assert.True(screen.Visible);
                Assert.Equal("System Log", ShellHost.Find<HmiLabel>(shell, "labelScreen").Text);
            });
        }

        [Fact]
        public void SystemLogScreenShowsTheInstrumentsTraceLines()
        {
            OnStatusScreen((shell, tags, screen) =>
            {
                var sl = Configuration.Instance.SystemLog;
                // Lines go over loopback to the multicast group, port and TTL of the configured
                // SystemLog; the listener's name and each line's category head the text, so 'lamp
                // ready' written as INFO is expected as 'NullDriver:INFO: lamp ready'.
                var log = new MulticastTraceListener("NullDriver", IPAddress.Loopback, IPAddress.Parse(sl.MulticastGroup), sl.MulticastPort, sl.MulticastTTL);
                log.Open();
                try
                {
                    var text = ShellHost.Find<HmiTextViewer>(screen, "textLog");
                    log.WriteLine("lamp ready", "INFO");
                    Assert.True(ShellHost.Pump(3000, () => { Tick(tags); return text.Text.Contains("NullDriver:INFO: lamp ready"); }));

                    // stopped, the screen keeps new lines back; resumed, it shows them; Clear empties it
                    var stopResume = ShellHost.Find<HmiButton>(screen, "btStopResume");
                    ShellHost.Click(stopResume);
                    Assert.Equal("Resume", stopResume.Text);
                    log.WriteLine("flow low", "WARN");
                    // The condition is always false, so the full second passes, which is time
                    // enough for the line to arrive before the check that it is being held back.
                    ShellHost.Pump(1000, () => { Tick(tags); return false; });
                    Assert.DoesNotContain("flow low", text.Text);
                    ShellHost.Click(stopResume);
                    // The held line appears once the screen is resumed, so stopping delays lines
                    // rather than dropping them.
                    Assert.True(ShellHost.Pump(3000, () => { Tick(tags); return text.Text.Contains("NullDriver:WARN: flow low"); }));
                    ShellHost.Click(ShellHost.Find<HmiButton>(screen, "btClear"));
                    Assert.Equal("", text.Text);
                }
                finally { log.Close(); }
            });
        }

        [Fact]
        public void SkinScreenTakesTheSkinTheShellApplies()
        {
            var shell = ShellHost.Start(ShellHost.NewTags());
            try
            {
                var screen = Cylavel.HMI.ScreenFactory.GetScreen("skin", shell);
                shell.AddScreen(screen);
                var skin = new HmiSkin();
                skin.Box.Highlight = Color.Orange;
                skin.SubBox.Text = Color.Lime;
                shell.ApplySkin(skin);
                // Box.Highlight is expected as pnlHighlight's text colour and SubBox.Text as
                // subText's, both on the skin screen added to this shell.
                Assert.Equal(Color.Orange, ShellHost.Find<HmiLabel>(screen, "pnlHighlight").ForeColor);
                Assert.Equal(Color.Lime, ShellHost.Find<HmiLabel>(screen, "subText").ForeColor);
            }
            finally { ShellHost.Stop(shell); }
        }

        [Fact]
        public void ASkinnedScreenLeavesItsControlsTheTextColourTheyHad()
        {
            var shell = ShellHost.Start(ShellHost.NewTags());
            try
            {
                var screen = shell.FindScreen("HomeScreen");
                var label = new Label();
                var button = new HmiButton { DisabledColor = Color.Empty };   // as the designers leave it
                var panel = new Panel();
                panel.Controls.Add(label);
                screen.Controls.Add(panel);
                screen.Controls.Add(button);
                // The label's colour before the skin is applied is the reference that all three
                // readings below are compared with.
                Color before = label.ForeColor;
                var skin = new HmiSkin();
                skin.Screen.Text = Color.Lime;
                shell.ApplySkin(skin);
                Assert.Equal(Color.Lime, screen.ForeColor);
                // The colour is also read while the button is disabled; the cast makes each read
                // use Control.ForeColor.
                button.Enabled = false;
                Color disabled = ((Control)button).ForeColor;
                button.Enabled = true;
                Assert.Equal(new[] { before, before, before }, new[] { label.ForeColor, disabled, ((Control)button).ForeColor });   // as in .NET CF, not the screen's
            }
            finally { ShellHost.Stop(shell); }
        }

        [Fact]
        public void LogEventKeepsTheLast200EventMessagesNewestFirst()
        {
            var tag = new TagEvent("LAMP_EVENT");
            // LogEvent logs each assignment to the tag's Description as one entry, keeps the
            // newest at index 0 and keeps at most 200.
            var log = new LogEvent(tag);
            string raised = null;
            log.OnLogUpdate += (s, e) => raised = e.Message;
            // Runs 201 times; for i = 201 the seconds are 201 % 60 = 21, so the last time stamp
            // ends 10:00:21 and the last message is 'lamp = low 201'.
            for (int i = 1; i <= 201; i++)
                tag.Description = string.Format("01/02/2024 10:00:{0:00} = lamp = low {1}", i % 60, i);
            Assert.Equal(200, log.Log.Count);
            // The newest entry is the text before the first ' = ' padded to 25 characters, then a
            // space and the rest; entry 1 was dropped, which leaves entry 2 as the oldest, at
            // index 199.
            Assert.Equal("01/02/2024 10:00:21".PadRight(25) + " lamp = low 201", log.Log[0]);
            Assert.Equal(raised, log.Log[0]);
            Assert.EndsWith("low 2", log.Log[199]);
            Assert.Equal("lamp = low 201", log.CurrentLogMessage);
        }

        [Fact]
        public void RemoteHmiShowsCommunicationLostWhileTheInstrumentClockStandsAndItClosesOnceItRuns()
        {
            var tags = ShellHost.NewTags();
            var time = tags.FindByName<TagString>("INSTRUMENT_TIME");
            time.Value = "01/02/2024 10:00:00";
            // The log file is deleted first, so the assertions below read only what this run
            // writes.
            var logFile = Path.Combine(Configuration.TempFolder, "NVR_Log.txt");
            File.Delete(logFile);
            var shell = ShellHost.Start(tags);
            string title = null;
            try
            {
                using (new CommunicationMonitor(shell))
                {
                    // Polls every 200 ms for a visible AutoCloseForm; the first one seen gives the
                    // title and moves INSTRUMENT_TIME on, and the timer is disposed so this
                    // happens only once.
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += delegate
                    {
                        var dialog = Application.OpenForms.OfType<AutoCloseForm>().FirstOrDefault(f => f.Visible);
                        if (dialog == null) return;
                        timer.Dispose();
                        title = dialog.Text;
                        time.Value = "01/02/2024 10:00:09";    // the instrument talks again
                    };
                    timer.Start();
                    // Waits up to 15 s. The clock stands still until the dialog appears, and the
                    // wait ends only when a title was recorded and no AutoCloseForm remains open.
                    Assert.True(ShellHost.Pump(15000, () => title != null && !Application.OpenForms.OfType<AutoCloseForm>().Any()));
                }
            }
            finally { ShellHost.Stop(shell); }
            Assert.Equal("Communication Lost", title);
            // The file is read after the shell stops; the error line and the recovery line each
            // carry one of the INSTRUMENT_TIME values set above.
            var log = File.ReadAllText(logFile);
            Assert.Contains("Communication Error at 01/02/2024 10:00:00", log);
            Assert.Contains("Clock started updating again at 01/02/2024 10:00:09", log);
        }
    }
}
