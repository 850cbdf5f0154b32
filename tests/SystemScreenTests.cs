/*
 * Drives the system menu's screens one at a time: COM port, date and time, product and system
 * info, display, config transfer, instrument reset, network, UDP broadcast and network time. With
 * fills a tag set from NullDriver/tags.xml unless one is given, starts a shell with a
 * DesktopPlatform, then creates and initializes the screen and shows it through the shell's
 * private navigation object by reflection. Controls are reached by private field name with Get, by
 * visible text with Press, and across the whole control tree with All. Because the code under test
 * opens dialogs during the very call that triggers them, OnDialog is armed before that call and
 * yields the dialog's texts once its timer has handled it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Cylavel;
using Cylavel.Common;
using Cylavel.HMI;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Screens;
using Cylavel.Library;
using Cylavel.Library.Service;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using mirabyte.Mobile.TouchControls2;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The network, communication and system screens, in the shell on the NullDriver's tag set and the desktop platform.</summary>
    [Collection("HMI")]
    public class SystemScreenTests
    {
        /// <summary>Runs test on the screen of the menu id, opened in the shell as a menu selection opens it; on the
        /// NullDriver's tag set, or on the tags of a started instrument.</summary>
        static void With(string id, Action<HmiShellv2, HmiScreen, TagsManager> test, TagsManager tags = null)
        {
            if (tags == null)
            {
                // Without given tags, a fresh manager is filled from NullDriver/tags.xml, with the
                // decoder's flag passed as true.
                tags = new TagsManager();
                using (var xml = new StreamReader(Path.Combine("NullDriver", "tags.xml")))
                    new TagDefinitionXmlDecoder(true).DecodeTags(tags, xml);
                tags.CreateTag<TagBool>("FO_GATED");   // the test menu's gated screen
            }
            // The shell starts on these tags, and its platform is swapped for a DesktopPlatform
            // before any screen is built, so the screens made below see the platform whose
            // refusals several tests assert; the cast takes the service to be ShellHost's own
            // type.
            var shell = ShellHost.Start(tags);
            ((ShellHost.Service)shell.Service).Platform = new DesktopPlatform();
            try
            {
                HmiScreen screen = ScreenFactory.GetScreen(id, shell);
                shell.AddScreen(screen);
                // The screen is initialized by hand after being added, then shown through
                // GoToScreen on the private _navigation object, as a menu selection shows it; if
                // that field or method is renamed, reflection yields null and every test here
                // fails with NullReferenceException.
                screen.OnInitialize();
                object navigation = typeof(HmiShellv2).GetField("_navigation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shell);
                navigation.GetType().GetMethod("GoToScreen").Invoke(navigation, new object[] { screen.Name });
                test(shell, screen, tags);
            }
            finally { ShellHost.Stop(shell); }
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name gives NullReferenceException and a
        /// wrong type gives InvalidCastException.
        /// </summary>
        static T Get<T>(Control screen, string field)
        {
            return (T)screen.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        /// <summary>When the next dialog opens, keeps its texts and runs act on it.</summary>
        static Func<string> OnDialog(Action<Form> act)
        {
            string texts = null;
            // A WinForms timer ticks on the UI thread whenever a message loop runs, including the
            // loop of a dialog opened by the call under test, which is why it must be armed before
            // that call.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // The first visible form that is not an HmiForm counts as the dialog, so the
                // shell's own forms are skipped; until one shows, each tick returns and polling
                // goes on every 100 ms.
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is HmiForm) && f.Visible);
                if (dialog == null) return;
                // Disposed first, so act runs only once; a further dialog that act opens needs its
                // own OnDialog, armed inside act.
                timer.Dispose();
                // Visible controls are taken parent before children and their texts are joined
                // with '|', which is how a title and its sentence are matched as 'title|sentence'.
                texts = string.Join("|", All(dialog).Where(c => c.Visible).Select(c => c.Text));
                act(dialog);
            };
            timer.Start();
            return () => texts;
        }

        static void Press(Control root, string text)
        {
            // Matches the exact text of the first visible Button or HmiButton in depth-first
            // order; when nothing matches, First throws InvalidOperationException.
            ShellHost.Click(All(root).First(c => c.Visible && (c is Button || c is HmiButton) && c.Text == text));
        }

        static IEnumerable<Control> All(Control c)
        {
            // Yields each descendant before its own children; root itself is not included.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        [Fact]
        public void CommScreenAppliesTheEditedPortSettingAndAsksThePortToInitialize()
        {
            With("comm1", (shell, screen, tags) =>
            {
                var list = Get<TouchListBoxA>(screen, "listBoxVars");
                Assert.Equal(new[] { "COM1 Baud Rate", "COM1 Parity" }, list.Items.Select(i => ((ITag)i.Tag).HmiLabel));
                var accept = Get<HmiButton>(screen, "btApply");
                list.SelectedIndex = 0;
                OnDialog(d => Press(d, "OK"));   // the value it already has
                // Edit opens the value dialog for the selected setting; confirming the current
                // value with OK leaves nothing to apply.
                Press(screen, "Edit");
                Assert.False(accept.Enabled);

                // Choosing the fourth item, which the assertion after Accept shows to be 57600,
                // makes a change pending and enables Accept.
                OnDialog(d => { All(d).OfType<TouchListBox>().First(l => l.Visible).SelectedIndex = 3; Press(d, "OK"); });
                Press(screen, "Edit");
                Assert.True(accept.Enabled);
                Assert.Equal("9600", tags.FindByName("COM1_BAUD_RATE").ValueStr);   // not before Accept

                Press(screen, "Accept");
                Assert.Equal("57600", tags.FindByName("COM1_BAUD_RATE").ValueStr);
                // Accept writes the value and raises SV_COM1_INITIALIZE at once, while the
                // progress title arrives later and so is polled for.
                Assert.True(tags.FindByName<TagBool>("SV_COM1_INITIALIZE").Value);
                Assert.True(ShellHost.Pump(3000, () => tags.FindByName("ACTION_PROGRESS_TITLE").ValueStr == "Applying COM Port Settings..."));
            });
        }

        [Fact]
        public void LeavingTheCommScreenWithAnUnappliedChangeAsksInASentenceUnderAReadableTitle()
        {
            With("comm1", (shell, screen, tags) =>
            {
                Get<TouchListBoxA>(screen, "listBoxVars").SelectedIndex = 0;
                // The second item is picked and left unapplied; the YES answer below applies it,
                // which is why the baud rate ends at 19200.
                OnDialog(d => { All(d).OfType<TouchListBox>().First(l => l.Visible).SelectedIndex = 1; Press(d, "OK"); });
                Press(screen, "Edit");

                Label title = null;
                // The dialog's MessageBox control is found by its type name, and its first child
                // is taken as the title label.
                Func<string> texts = OnDialog(d => { title = (Label)All(d).First(c => c.GetType().Name == "MessageBox").Controls[0]; Press(d, "YES"); });
                screen.OnLostFocus();
                Assert.Contains("Changes will be lost|The changes have not been applied and will be lost. Apply them now?", texts());
                // The title counts as readable when its back colour and text colour differ in
                // ARGB.
                Assert.NotEqual(title.BackColor.ToArgb(), title.ForeColor.ToArgb());
                Assert.Equal("19200", tags.FindByName("COM1_BAUD_RATE").ValueStr);
            });
        }

        [Fact]
        public void DateTimeScreenReportsThatThePlatformRefusesToSetTheClock()
        {
            With("datetime", (shell, screen, tags) =>
            {
                tags.FindByName("INSTRUMENT_TIME").ValueStr = "03/04/2026 10:15:00";
                // btDateTime shows INSTRUMENT_TIME's text only once the screen picks up the
                // change, hence the pump.
                Assert.True(ShellHost.Pump(2000, () => Get<HmiButton>(screen, "btDateTime").Text == "03/04/2026 10:15:00"));

                Func<string> refusal = null;
                // In the picker, listLeft is moved to item 5, and a second OnDialog is armed
                // before DONE because the refusal message opens from DONE.
                OnDialog(d =>
                {
                    All(d).OfType<TouchListBox>().First(l => l.Name == "listLeft").SelectedIndex = 5;
                    refusal = OnDialog(m => Press(m, "OK"));
                    Press(d, "DONE");
                });
                Press(screen, "03/04/2026 10:15:00");
                Assert.Contains("Set Date/Time feature is not supported.", refusal());
            });
        }

        [Fact]
        public void ChoosingAnotherTimeZoneOrDaylightSavingIsReportedAsNotSupported()
        {
            With("datetime", (shell, screen, tags) =>
            {
                var zones = Get<TouchListBoxA>(screen, "tlTimeZone");
                Assert.True(zones.Items.Count > 1);
                Func<string> tz = OnDialog(m => Press(m, "OK"));
                // Moving the selection to any other zone is enough to raise the message.
                zones.SelectedIndex = zones.SelectedIndex == 0 ? 1 : 0;
                Assert.Contains("Setting the time zone is not supported.", tz());

                Func<string> dst = OnDialog(m => Press(m, "OK"));
                ShellHost.Click(Get<HmiCheckbox>(screen, "cbDST"));
                Assert.Contains("Setting daylight saving time is not supported.", dst());
            });
        }

        [Fact]
        public void ProductInfoShowsTheInstrumentsSerialNumberDriverAndFactoryOptions()
        {
            With("productinfo", (shell, screen, tags) =>
            {
                Assert.Equal("NullDriver", Get<HmiLabel>(screen, "lbValue1").Text);   // the model cylavel.xml names
                Assert.Equal("1.0.0", Get<HmiLabel>(screen, "lbValue5").Text);
                // With no instrument running, the refresh request stays raised; the system info
                // test, which starts one, sees it cleared.
                Assert.True(tags.FindByName<TagBool>("REFRESH_INSTRUMENT_SETTINGS").Value);
                // With every factory-option flag off, losing and regaining focus rebuilds the
                // list, which then holds only a placeholder item.
                foreach (TagBool fo in tags.OfType<TagBool>().Where(t => t.Groups.Contains("FO")))
                    fo.Value = false;   // no option installed
                screen.OnLostFocus();
                screen.OnGotFocus();
                var options = Get<TouchListBoxA>(screen, "tlb_factoryoptions").Items;
                Assert.Equal("No factory options added", ((TouchListDefaultItemA)options.Single()).Text);
                var option = tags.FindByName<TagBool>("FO_O3_GEN");
                // Once its flag is on, the option appears in the list under its tag's HmiLabel.
                option.HmiLabel = "O3 generator";
                option.Value = true;
                screen.OnLostFocus();
                screen.OnGotFocus();
                Assert.Equal("O3 generator", ((TouchListDefaultItemA)options.Single()).Text);

                tags.FindByName("SV_SERIAL_NUMBER").ValueStr = "1234";
                Assert.True(ShellHost.Pump(2000, () => Get<HmiLabel>(screen, "lbValue4").Text == "1234"));
            });
        }

        [Fact]
        public void SystemInfoShowsThisComputersMemoryAndDiskAsTheInstrumentReadsThemOnTheRefresh()
        {
            // MemTotal is the second token of its line in /proc/meminfo, given in kB, so this test
            // needs a Linux host.
            string total = File.ReadAllLines("/proc/meminfo").First(l => l.StartsWith("MemTotal:")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1];
            // A started instrument supplies the tags, so the screen shows what it reads; the host
            // is disposed after With returns.
            using (var host = ConfigScreenTests.StartInstrument())
                With("systeminfo", (shell, screen, tags) =>
                {
                    // For example, a MemTotal of 8000000 is expected as 8,000,000 KB, with the
                    // separator taken from the current culture.
                    Assert.Equal(int.Parse(total).ToString("#,##0") + " KB", Get<HmiLabel>(screen, "lbValue4").Text);
                    Assert.Equal(Environment.Version.ToString(), Get<HmiLabel>(screen, "lbValue3").Text);
                    Assert.NotEqual("0 KB", Get<HmiLabel>(screen, "lbValue6").Text);
                    Assert.False(tags.FindByName<TagBool>("REFRESH_INSTRUMENT_SETTINGS").Value);   // answered, ready for the next
                }, (TagsManager)host.Tags);
        }

        [Fact]
        public void CalibrateTouchAsksThePlatformWhichSaysItHasNone()
        {
            // A listener on the global Trace collects the message the platform writes; it is
            // flushed before reading and removed in finally, so later tests don't write into it.
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            try
            {
                With("display", (shell, screen, tags) => Press(screen, "Cal touch"));
                listener.Flush();
                Assert.Contains("Touch input calibration is not available on this computer.", log.ToString());
            }
            finally { Trace.Listeners.Remove(listener); }
        }

        [Fact]
        public void ConfigTransferImportIsOfferedOnlyWithATSeriesFileAndRequestsTheRead()
        {
            // Whether import is offered depends on config.bin in the root folder: once the file is
            // deleted the button must be disabled, and an empty file is enough to enable it.
            string tseries = Path.Combine(Configuration.RootFolder, "config.bin");
            File.Delete(tseries);
            With("configtransfer", (shell, screen, tags) =>
            {
                Assert.False(Get<HmiButton>(screen, "btnReadSettings").Enabled);
            });
            File.WriteAllText(tseries, "");
            try
            {
                With("configtransfer", (shell, screen, tags) =>
                {
                    OnDialog(d => Press(d, "YES"));
                    Press(screen, "Import Config Settings into NumaView");
                    // Confirming the import requests READ_CONFIG and turns on
                    // DISABLE_TAG_UPDATES_FROM_MANAGED_TO_NATIVE.
                    Assert.Equal("READ_CONFIG", tags.FindByName("PERSIST_CONFIG_CONTROL").ValueStr);
                    Assert.True(tags.FindByName<TagBool>("DISABLE_TAG_UPDATES_FROM_MANAGED_TO_NATIVE").Value);

                    // The test plays the instrument reporting success; the screen then shows the
                    // result and sets the control tag back to NONE.
                    tags.FindByName("PERSIST_CONFIG_STATE").ValueStr = "READING_SUCCESS";
                    Assert.True(ShellHost.Pump(2000, () => Get<HmiLabel>(screen, "lbStatusVal").Text == "Import succeeded."));
                    Assert.Equal("NONE", tags.FindByName("PERSIST_CONFIG_CONTROL").ValueStr);
                });
            }
            finally { File.Delete(tseries); }
        }

        [Fact]
        public void FactoryResetIsScheduledInTheResetFileAndCancelled()
        {
            string file = Path.Combine(Configuration.ConfigFolder, "InstrumentReset.txt");
            // The config folder is created first, so the screen has somewhere to write
            // InstrumentReset.txt.
            Directory.CreateDirectory(Configuration.ConfigFolder);
            With("instrumentreset", (shell, screen, tags) =>
            {
                OnDialog(d => Press(d, "YES"));
                Press(screen, "Perform instrument reset");
                Assert.Equal(Path.Combine(Configuration.ConfigFolder, "tags.xml"), File.ReadAllLines(file)[0]);
                Assert.False(Get<HmiButton>(screen, "btPerformInstrumentReset").Enabled);
                Assert.Equal("Reset pending: cycle the power.", Get<HmiLabel>(screen, "lbStatusVal").Text);

                Press(screen, "Cancel instrument reset");
                Assert.False(File.Exists(file));
                Assert.True(Get<HmiButton>(screen, "btPerformInstrumentReset").Enabled);
            });
        }

        [Fact]
        public void NetworkScreenWithoutANetworkCardSaysSoAndItsDnsSubScreenReturnsToIt()
        {
            // the tests run where loopback is the only interface: the platform finds no network card
            With("network", (shell, screen, tags) =>
            {
                Assert.Equal("No network interface", Get<HmiLabel>(screen, "lbType").Text);
                Assert.False(Get<HmiRadio>(screen, "rdStatic").Enabled);
                Assert.False(Get<HmiButton>(screen, "btApply").Enabled);
                var dnsButton = Get<HmiButton>(screen, "btDNSSettings");
                Assert.False(dnsButton.Enabled);

                ShellHost.Click(dnsButton);   // as with a card: the DNS sub-screen opens over its parent and returns
                var dns = Get<HmiSubScreen>(screen, "_dnsSettingsScreen");
                Assert.True(dns.Visible);
                Assert.Equal("0", Get<Control>(Get<Control>(dns, "dns1"), "btAddr1").Text);
                Press(dns, "Done");
                Assert.False(dns.Visible);
                Assert.Equal("0.0.0.0", ((ConfigDNSScreen)dns).DNSAddress1);
            });
        }

        [Fact]
        public void UdpBroadcastIsTurnedOnWithTheEditedAddress()
        {
            With("udpbroadcast", (shell, screen, tags) =>
            {
                var apply = Get<HmiButton>(screen, "btApply");
                Assert.False(apply.Enabled);
                // Pressing the button that reads Off enables Apply.
                Press(screen, "Off");
                Assert.True(apply.Enabled);
                // The keypad answers the click on the fourth octet: CLR, 9, ENTER sets it to 9, so
                // the first three octets already held 127.0.0.
                OnDialog(d => { Press(d, "CLR"); Press(d, "9"); Press(d, "ENTER"); });
                ShellHost.Click(Get<Control>(Get<Control>(screen, "ipAddr"), "btAddr4"));
                Press(screen, "Apply");
                Assert.True(tags.FindByName<TagBool>("UDP_BROADCAST_ENABLE").Value);
                Assert.Equal("127.0.0.9", tags.FindByName("UDP_BROADCAST_IP").ValueStr);
            });
        }

        [Fact]
        public void SyncNeedsAServerNameWhenTheManualServerIsUsed()
        {
            With("networktime", (shell, screen, tags) =>
            {
                var sync = Get<HmiButton>(screen, "btn_sync");
                Assert.True(sync.Enabled);
                Assert.False(Get<Control>(screen, "tmw_interval").Visible);
                // The checkbox in tagModifyWidget1 sets TIME_SYNC_USE_MANUAL; with no manual
                // server name yet, Sync becomes disabled, and this is polled for because it
                // follows the tag.
                ShellHost.Click(Get<Control>(Get<Control>(screen, "tagModifyWidget1"), "cb_select"));
                Assert.True(tags.FindByName<TagBool>("TIME_SYNC_USE_MANUAL").Value);
                Assert.True(ShellHost.Pump(2000, () => !sync.Enabled));
                tags.FindByName("MANUAL_TIME_SERVER").ValueStr = "127.0.0.1";
                Assert.True(ShellHost.Pump(2000, () => sync.Enabled));
            });
        }

        [Fact]
        public void SyncAsksTheTimeServerAndReportsThatThePlatformRefusesToSetTheClock()
        {
            // A UDP socket on loopback port 123, the standard NTP port, answers one request, since
            // BeginReceive is called only once.
            using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123)))
            {
                byte[] request = null;
                server.BeginReceive(r =>
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    request = server.EndReceive(r, ref from);
                    // The 48-byte reply carries the current UTC time as whole seconds since 1900
                    // at offset 40, the NTP transmit timestamp; Reverse puts BitConverter's bytes
                    // into network order on a little-endian host.
                    var reply = new byte[48];
                    reply[0] = 0x1C;   // server mode
                    BitConverter.GetBytes((uint)(DateTime.UtcNow - new DateTime(1900, 1, 1)).TotalSeconds).Reverse().ToArray().CopyTo(reply, 40);
                    server.Send(reply, 48, from);
                }, null);
                With("networktime", (shell, screen, tags) =>
                {
                    // The service locator is given this shell's tags and platform before
                    // TimeSyncer's time tags are initialized.
                    CylavelServiceLocator.Instance.Tags = tags;
                    CylavelServiceLocator.Instance.Platform = shell.Service.Platform;
                    Utility.TimeSyncer.initalizeTimeTags();
                    tags.FindByName<TagBool>("TIME_SYNC_USE_MANUAL").Value = true;
                    tags.FindByName("MANUAL_TIME_SERVER").ValueStr = "127.0.0.1";
                    Func<string> message = OnDialog(m => Press(m, "OK"));
                    Press(screen, "Sync");
                    Assert.True(ShellHost.Pump(5000, () => message() != null));
                    Utility.TimeSyncer.timestateTag = null;   // the next user looks its tags up again
                    Utility.TimeSyncer.manualTag = null;
                    Assert.Contains("Network time sync failed.", message());
                    Assert.Equal(0x1B, request[0]);
                    // Both state tags record ERROR, and the next sync time is filled in
                    // afterwards.
                    Assert.Equal("ERROR", tags.FindByName("TIME_SYNC_STATE").ValueStr);
                    Assert.Equal("ERROR", tags.FindByName("LAST_INSTRUMENT_TIME_SYNCED").ValueStr);
                    Assert.True(ShellHost.Pump(2000, () => tags.FindByName("NEXT_INSTRUMENT_TIME_SYNC").ValueStr != ""));
                });
            }
        }
    }
}
