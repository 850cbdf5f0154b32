/*
 * Drives the USB, firmware, table, logo, report, language and remote-update screens inside an
 * instrument host started with the NullDriver, with a folder standing for the USB stick, and reads
 * their private controls by reflection. With builds the host, shell and screen for each test and
 * tears them down. Plug and Unplug create and delete the stick folder, and Shows and Enabled pump
 * the message loop until a label or button reaches the expected state. Stick files are built with
 * Kit.Packed, and firmware and table images are encrypted with FileEncryption first. Tests change
 * the shared static Configuration only inside try blocks that put it back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Cylavel;
using Cylavel.Common;
using Cylavel.DataLogger;
using Cylavel.HMI;
using Cylavel.HMI.Controls;
using Cylavel.Library;
using Cylavel.Library.Localization;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The USB, update and file-transfer screens in the shell on the instrument as the start joins them (NullDriver,
    /// datalog task, desktop platform); the USB stick is Configuration.UsbFolder.</summary>
    [Collection("HMI")]
    public class UsbScreenTests
    {
        /// <summary>
        /// Configuration.Instance is static and shared by every test in the collection, so any
        /// change to it must be undone before the test ends.
        /// </summary>
        static readonly Configuration Conf = Configuration.Instance;
        static readonly string Usb = Configuration.UsbFolder;

        /// <summary>
        /// Each call starts a fresh instrument. The NullDriver driver and tag XML are copied into
        /// the application folders, the stick is removed, and the host and shell start on the same
        /// tags. The screen is then added, initialised and navigated to before the test runs.
        /// </summary>
        static void With(string id, Action<HmiScreen, ITagsManager> test)
        {
            Configuration.applicationType = Configuration.ApplicationType.INSTRUMENT;
            Configuration.InitializeApplicationFolders();
            // Overwriting with true replaces copies left by an earlier test.
            File.Copy(Path.Combine("NullDriver", Conf.InstrumentDriver), Path.Combine(Configuration.DriverFolder, Conf.InstrumentDriver), true);
            File.Copy(Path.Combine("NullDriver", Conf.XmlTags), Conf.GetConfigurationPath(Conf.XmlTags), true);
            // Starting with no stick means each screen first sees no drive, as the first
            // assertions of several tests expect.
            Unplug();
            using (Program.Host host = Program.Host.StartInstrument(new string[0]))
            {
                HmiShellv2 shell = ShellHost.Start((TagsManager)host.Tags);
                ((ShellHost.Service)shell.Service).Platform = host.Service.Platform;
                HmiScreen screen = ScreenFactory.GetScreen(id, shell);
                try
                {
                    shell.AddScreen(screen);
                    screen.OnInitialize();
                    // The screen is shown through the shell's private _navigation field and its
                    // GoToScreen method, which takes the screen name; a renamed field makes
                    // GetField return null and the test fail here.
                    object navigation = typeof(HmiShellv2).GetField("_navigation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shell);
                    navigation.GetType().GetMethod("GoToScreen").Invoke(navigation, new object[] { screen.Name });
                    test(screen, host.Tags);
                }
                finally
                {
                    // Teardown runs even when the test fails: the screen loses focus, the shell
                    // stops and the stick is removed before the next With copies its files again.
                    screen.OnLostFocus();
                    ShellHost.Stop(shell);
                    Unplug();
                    EngineRunning();   // so that the host's end stops it
                }
            }
        }

        /// <summary>Plugs the stick in: the USB folder with the files (name, content) in it.</summary>
        static void Plug(params object[] files)
        {
            // Plug() with no arguments creates an empty stick, which enables the download buttons
            // but not those that need a file on it.
            Directory.CreateDirectory(Usb);
            // Arguments must come in name and content pairs, for example Plug("a.bin", bytes).
            for (int i = 0; i < files.Length; i += 2)
                File.WriteAllBytes(Path.Combine(Usb, (string)files[i]), (byte[])files[i + 1]);
        }

        static void Unplug()
        {
            if (Directory.Exists(Usb)) Directory.Delete(Usb, true);
        }

        /// <summary>The screen's control in the field of this name.</summary>
        static Control C(Control screen, string field)
        {
            // Reads a private instance field by name; an unknown name makes GetField return null
            // and the call throw.
            return (Control)screen.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        static void Click(HmiScreen screen, string button) { ShellHost.Click(C(screen, button)); }

        static bool Shows(HmiScreen screen, string label, string text, int ms = 5000)
        {
            // StartsWith lets the expected text match a message that carries more after it.
            return ShellHost.Pump(ms, () => C(screen, label).Text.StartsWith(text));
        }

        static bool Enabled(HmiScreen screen, string button) { return ShellHost.Pump(3000, () => C(screen, button).Enabled); }

        /// <summary>The datalog engine listens to the DAS commands once the task has started it.</summary>
        static bool EngineRunning()
        {
            // Waits up to 15 seconds; both checks are needed because Instance is null until the
            // engine exists.
            return ShellHost.Pump(15000, () => DatalogEngine.Instance != null && DatalogEngine.Instance.State == DatalogEngine.ENGINE_STATE.RUNNING);
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            // Depth first, with each control before its own children and c itself left out; a form
            // holding a panel with a button yields the panel, then the button.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        static string L(string key) { return Localizer.GetRequiredString(key); }

        static byte[] Encrypt(byte[] data)
        {
            // The encrypted copy is written to a file in a temp folder and read back as bytes for
            // packing.
            string file = Path.Combine(Kit.TempDir().FullName, "data");
            FileEncryption.EncryptFile(new MemoryStream(data), file, FileEncryption.ENCRYPTION_KEY);
            return File.ReadAllBytes(file);
        }

        /// <summary>A firmware update file: header, encrypted image, checksum.</summary>
        static byte[] Firmware(string model, string version, byte[] image)
        {
            // The image is encrypted before Kit.Packed wraps it; the tests vary only the model,
            // the version and the image.
            return Kit.Packed(null, new[] { "CYLAVEL", "NumaView", "0845", Conf.InstrumentFamily, model, version }, Encrypt(image), false);
        }

        [Fact]
        public void ConfigDownloadWritesTheTagSetToTheStickAndUploadRestoresTheClonedValue()
        {
            With("usbutility", (screen, tags) =>
            {
                // With no stick plugged, the screen asks for a drive and keeps config download
                // disabled.
                Assert.True(Shows(screen, "lbStatusVal", L("UsbInsertDrive")));
                Assert.False(C(screen, "btDownloadCfg").Enabled);
                Plug();
                Assert.True(Enabled(screen, "btDownloadCfg"));
                Assert.False(C(screen, "btUploadCfg").Enabled);   // no config file on the stick

                ITag holdOff = tags.FindByName("SV_DAS_HOLD_OFF");
                // Putting the tag in CFG and CLONE makes it part of the downloaded set, so the
                // upload below can restore it.
                holdOff.Groups = new[] { "CFG", "CLONE" };
                Click(screen, "btDownloadCfg");
                Assert.True(Shows(screen, "lbStatusValSmall", L("DownloadSuccessful"), 20000));
                // Exactly one config file is written, named after the driver.
                Assert.Single(Directory.GetFiles(Usb, "NV_NullDriver_*.tapicfg"));
                Assert.Equal("SUCCESS", tags.FindByName("CONFIG_DOWNLOAD_UPLOAD_RESULT").ValueStr);
                Assert.Equal(100, tags.FindByName<TagInt>("CONFIG_DOWNLOAD_UPLOAD_PROGRESS_PERCENT").Value);

                Click(screen, "btCancelOrDone");   // Done
                Assert.True(Enabled(screen, "btUploadCfg"));
                // The value is changed after the download, so getting 15 back (its value when
                // downloaded) proves the upload wrote it.
                holdOff.ValueStr = "42";
                Click(screen, "btUploadCfg");
                Assert.True(Shows(screen, "lbStatusValSmall", L("UploadSuccessful"), 20000));
                Assert.Equal("15", holdOff.ValueStr);
            });
        }

        [Fact]
        public void ConfigUploadOfAFileThatFailsValidationEndsInTheFailedMessage()
        {
            // A config file that carries the instrument's own family and model and 300 zero bytes.
            byte[] config = Kit.Packed(null, new[] { "CYLAVEL", "NumaView", "0845", Conf.InstrumentFamily, Conf.InstrumentModel }, new byte[300], true);
            config[config.Length - 1] ^= 1;   // a valid header, a bad checksum
            With("usbutility", (screen, tags) =>
            {
                Plug("bad.tapicfg", config);
                Assert.True(Enabled(screen, "btUploadCfg"));
                Click(screen, "btUploadCfg");
                Assert.True(Shows(screen, "lbStatusValSmall", L("UploadFailed")));
                // After a failure the cancel button turns into Done. Pressing it returns to the
                // drive-detected state, and because the file is still on the stick, upload stays
                // enabled.
                Assert.Equal(L("Done"), C(screen, "btCancelOrDone").Text);
                Click(screen, "btCancelOrDone");
                Assert.True(Shows(screen, "lbStatusVal", L("UsbDriveDetected")));
                Assert.True(C(screen, "btUploadCfg").Enabled);
            });
        }

        [Fact]
        public void FirmwareCheckFindsTheNewestUpdateAndInstallDecryptsItsImage()
        {
            // Bytes count from 0 to 255 and wrap, unlike the zero images of the other files, so
            // the installed file shows which image was decrypted.
            byte[] image = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
            string installed = Path.Combine(FirmwareUpdate.FIRMWARE_UPGRADE_PATH, FirmwareUpdate.DECRYPTED_FIRMWARE_UPGRADE_FILENAME);
            // A file left by an earlier run is removed, so the comparison below reads only what
            // this install writes.
            if (File.Exists(installed)) File.Delete(installed);
            With("usbutility", (screen, tags) =>
            {
                Plug("old.cylavel", Firmware(Conf.InstrumentModel, "1.0.0.1", new byte[3000]), "new.cylavel", Firmware(Conf.InstrumentModel, "1.2.0.0", image),
                    "other.cylavel", Firmware("T703", "9.0.0.0", new byte[3000]));
                Assert.True(Enabled(screen, "btCheckUpdate"));
                Click(screen, "btCheckUpdate");
                // The localized message has its {0} placeholder replaced by the version found.
                Assert.True(Shows(screen, "lbStatusValSmall", L("FirmwareVersionIsAvailable").Replace("{0}", "1.2.0.0")));
                Assert.True(C(screen, "btInstallUpdate").Enabled);

                Click(screen, "btInstallUpdate");
                Assert.True(Shows(screen, "lbStatusValSmall", "Firmware update complete"));
                // The installed file must equal the plain image, so install reverses what Encrypt
                // produced.
                Assert.Equal(image, File.ReadAllBytes(installed));
                Assert.Equal(100, tags.FindByName<TagInt>("FIRMWARE_UPDATE_PROGRESS_PERCENT").Value);
            });
        }

        [Fact]
        public void FirmwareCheckReportsACorruptedFileAsInvalidAndIsOffForOlderUpdates()
        {
            With("usbutility", (screen, tags) =>
            {
                Plug("fw.cylavel", Firmware(Conf.InstrumentModel, "0.0.0.0", new byte[3000]).Take(2999).ToArray());   // the running version, cut short
                Assert.True(Enabled(screen, "btCheckUpdate"));
                Click(screen, "btCheckUpdate");
                // The message names the full path of the file on the stick.
                Assert.True(Shows(screen, "lbStatusValSmall", "Firmware file " + Path.Combine(Usb, "fw.cylavel") + " is invalid"));
                Assert.False(C(screen, "btInstallUpdate").Enabled);

                Conf.Version = "0.0.0.1";   // now the update is older than the running version
                // The version is restored in finally, because later tests read the same
                // Configuration.
                try
                {
                    // Done makes the screen look at the stick again under the new version. The
                    // assertions expect config download to stay on and the check button to turn
                    // off, since the only update is older.
                    Click(screen, "btCancelOrDone");
                    Assert.True(C(screen, "btDownloadCfg").Enabled);
                    Assert.False(C(screen, "btCheckUpdate").Enabled);
                }
                finally { Conf.Version = "0.0.0.0"; }
            });
        }

        [Fact]
        public void DasDownloadAsksTheDatalogEngineForTheRowsSinceTheLastDownload()
        {
            With("usbdasdownload", (screen, tags) =>
            {
                // A log named DASTEST: a metadata file and one data file with local time, UTC time
                // and one tag column.
                string meta = Path.Combine(Configuration.DataLogFolder, "DASTEST_metadata.txt"), data = Path.Combine(Configuration.DataLogFolder, "DASTEST_1.txt");
                File.WriteAllLines(meta, new[] { "DASTEST", "100, 0", "DASTEST 1, 0" });
                File.WriteAllLines(data, new[] { "Date & Time (Local), Date & Time (UTC), SV_SERIAL_NUMBER", "01/02/2026 10:00:00 AM, 01/02/2026 03:00:00 PM, 0000" });
                var commands = new StringBuilder();
                // Records every value written to the control tag, each followed by a space, so the
                // order of commands can be checked.
                tags.FindByName("DAS_UPLOAD_CONTROL").OnTagValueChange += (s, e) => commands.Append(e.Tag.ValueStr + " ");
                // The log files are deleted in finally, so later tests start without them.
                try
                {
                    Plug();
                    Assert.True(Enabled(screen, "btDownloadDAS"));
                    // The engine must be running before the click, since it answers the DAS
                    // commands.
                    Assert.True(EngineRunning());
                    Click(screen, "btDownloadDAS");
                    Assert.True(Shows(screen, "lbStatusVal", L("DownloadSuccessful"), 10000));
                    // Each download makes one DL_ folder on the stick.
                    string folder = Assert.Single(Directory.GetDirectories(Usb, "DL_*"));
                    // The copy on the stick keeps the local time and tag columns and drops the UTC
                    // column.
                    Assert.Equal(new[] { "Date & Time (Local), SV_SERIAL_NUMBER", "01/02/2026 10:00:00 AM, 0000" }, File.ReadAllLines(Path.Combine(folder, "DASTEST.txt")));
                    // The recorded commands begin with UPLOAD_SINCE_LAST, followed by NONE.
                    Assert.StartsWith("UPLOAD_SINCE_LAST NONE", commands.ToString());

                    Click(screen, "btCancelOrDone");   // Done
                    Assert.Equal("IDLE", tags.FindByName("DAS_UPLOAD_STATE").ValueStr);
                    Assert.True(C(screen, "btDownloadDAS").Enabled);
                }
                finally { File.Delete(meta); File.Delete(data); }
            });
        }

        [Fact]
        public void TableUploadInstallsATableForThisInstrumentAndBlocksAnother()
        {
            // Builds a table file: a tag set holding only the table version tag, encoded as XML,
            // encrypted and packed with a header for the given model.
            Func<string, string, byte[]> table = (model, version) =>
            {
                var t = new TagsManager();
                t.CreateTag<TagString>(TableUpload.TABLE_VERSION_TAG).ValueStr = version;
                byte[] xml = Encoding.UTF8.GetBytes(new TagDefinitionXmlEncoder(true).EncodeTags(t));
                return Kit.Packed(null, new[] { "CYLAVEL", "NumaView", "0845", Conf.InstrumentFamily, model }, Encrypt(xml), true);
            };
            With("usbtableupload", (screen, tags) =>
            {
                Plug("LIN_T703_enc.tapitbl", table("T703", "v9"));
                // A table for another model is named on the screen without its _enc.tapitbl suffix
                // and cannot be installed.
                Assert.True(Shows(screen, "lbStatusVal", L("InvalidUpdateTableFound")));
                Assert.Equal("LIN_T703", C(screen, "lbStatusValSmall").Text);
                Assert.False(C(screen, "btUploadTable").Enabled);

                // Waiting for the insert-drive text makes sure the screen saw the removal before
                // the new stick is plugged.
                Unplug();
                Assert.True(Shows(screen, "lbStatusVal", L("UsbInsertDrive")));
                Plug("LIN_V2_enc.tapitbl", table(Conf.InstrumentModel, "v2"));
                Assert.True(Enabled(screen, "btUploadTable"));
                Click(screen, "btUploadTable");
                Assert.True(Shows(screen, "lbStatusVal", L("InstalledUpdateTableSuccess")));
                Assert.Equal("v2", tags.FindByName("CONC_LINEARIZER_VERSION").ValueStr);
                // The nested tagModifyWidget1 shows the new version in its lbl_Value label.
                Assert.True(ShellHost.Pump(2000, () => C(C(screen, "tagModifyWidget1"), "lbl_Value").Text == "v2"));
            });
        }

        [Fact]
        public void LogoUploadCopiesTheShellLogoForTheNextStart()
        {
            // The icon is deleted before and after, so the test proves this upload wrote it and
            // leaves none for later starts.
            string icon = Path.Combine(UploadLogoFiles.ICONS_PATH, "shell_logo.png");
            if (File.Exists(icon)) File.Delete(icon);
            With("uploadlogo", (screen, tags) =>
            {
                // Only the copy of these bytes is checked, not their content.
                Plug("shell_logo.png", new byte[] { 137, 80, 78, 71 });
                Assert.True(Enabled(screen, "btUploadShellLogo"));
                Assert.False(C(screen, "btUploadFullLogo").Enabled);   // no full_logo.png on the stick
                Click(screen, "btUploadShellLogo");
                Assert.True(Shows(screen, "lbStatusVal", "Shell Logo Upload Success"));
                Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(icon));
            });
            File.Delete(icon);
        }

        [Fact]
        public void ReportGenerationWritesTheReportOfTheConfiguredTagsToTheStick()
        {
            // The screen lists report configurations from this folder; daily.xml names
            // SV_DAS_HOLD_OFF with acceptable values 10-20.
            string folder = Path.Combine(Configuration.ConfigFolder, "report");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "daily.xml"), "<Report><Items><Item><TagName>SV_DAS_HOLD_OFF</TagName><AcceptableValue>10-20</AcceptableValue></Item></Items></Report>");
            try
            {
                With("reportgeneration", (screen, tags) =>
                {
                    Assert.Equal("daily.xml", C(screen, "btReportConfigurationFile").Text);
                    Assert.False(C(screen, "btDownload").Enabled);
                    Plug();
                    Assert.True(Enabled(screen, "btDownload"));
                    Click(screen, "btDownload");
                    Assert.True(Shows(screen, "lbStatusVal", L("DownloadSuccessful")));
                    string report = Assert.Single(Directory.GetFiles(Usb, "NullDriver_*.csv"));
                    // The row quotes the tag's HMI label, its value with three decimals and its
                    // units, and the acceptable range.
                    Assert.Contains("\"DAS Hold Off\",\"15.000 min\",\"10-20\"", File.ReadAllLines(report));
                    Click(screen, "btCancelOrDone");   // Done
                    Assert.Equal("NONE", tags.FindByName("REPORT_GENERATION_UPLOAD_CONTROL").ValueStr);
                    Assert.Equal("IDLE", tags.FindByName("REPORT_GENERATION_UPLOAD_STATE").ValueStr);
                });
            }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void LanguagePacksOfThisFamilyAreInstalledAndTheChoiceKeptForTheNextStart()
        {
            // Builds a pack for a family and a language name, with culture de-DE and 3000 zero
            // bytes.
            Func<string, string, byte[]> pack = (family, name) => Kit.Packed(1, new[] { family, name, "de-DE", "2026/01/02 12:00:00" }, new byte[3000], true);
            // Packs are installed into the desktop platform's languages folder, and a pack left by
            // an earlier run is deleted first.
            string languages = new DesktopPlatform().GetPathToLanguagesFolder();
            File.Delete(Path.Combine(languages, "de.tapilpk"));
            With("languageselect", (screen, tags) =>
            {
                // A pack of family T703 is not counted as new, as the first check expects.
                Plug("de.tapilpk", pack("T703", "Deutsch"));
                Assert.True(Enabled(screen, "btnCheck"));
                Click(screen, "btnCheck");
                Assert.True(Shows(screen, "lbStatusVal", "No New Language Packs Found"));

                // The stick's pack is replaced by one of the instrument's own family. Done and the
                // dialog's OK then reset the screen for a second check.
                File.WriteAllBytes(Path.Combine(Usb, "de.tapilpk"), pack(Conf.InstrumentFamily, "Deutsch"));
                Click(screen, "btCancelOrDone");
                ShellHost.PressOnDialog("OK");
                Click(screen, "btnCheck");
                Assert.True(Shows(screen, "lbStatusVal", "Found 1 New Language Pack"));
                ShellHost.PressOnDialog("OK");   // install 1 pack?
                Click(screen, "btnInstall");
                ShellHost.PressOnDialog("OK");   // installed
                Assert.True(Shows(screen, "lbStatusVal", "Install Complete"));
                // The installed pack must be a byte-for-byte copy of the one on the stick.
                Assert.Equal(File.ReadAllBytes(Path.Combine(Usb, "de.tapilpk")), File.ReadAllBytes(Path.Combine(languages, "de.tapilpk")));

                // Position of Deutsch in the supported languages, read after the install.
                int german = Language.ListSupportedLanguages(languages).FindIndex(l => l.languageName == "Deutsch");
                var timer = new Timer { Interval = 100 };   // the language list: pick Deutsch
                // The list opens from the btLanguage click, so the choice is made by a timer
                // started beforehand. Every 100 ms it looks for a visible TouchListBox outside the
                // HMI forms; once found, it disposes itself so it acts only once.
                timer.Tick += delegate
                {
                    var list = Application.OpenForms.Cast<Form>().Where(f => !(f is HmiForm) && f.Visible)
                        .SelectMany(All).OfType<mirabyte.Mobile.TouchControls2.TouchListBox>().FirstOrDefault(l => l.Visible);
                    if (list == null) return;
                    timer.Dispose();
                    list.SelectedIndex = german;
                    ShellHost.Click(All(list.FindForm()).First(c => c.Visible && c.Text == "OK"));
                };
                timer.Start();
                Click(screen, "btLanguage");
                string next;
                // The choice is stored in the registry as the next language for the next start,
                // and the button shows it at once.
                Assert.True(LanguageRegistry.Read(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.NEXT_LANGUAGE, out next));
                Assert.Equal("de-DE", next);
                Assert.Equal("Deutsch", C(screen, "btLanguage").Text);
            });
        }

        [Fact]
        public void OnARemoteHmiTheScreensOnTheInstrumentsUsbFolderSayTheyAreForItsFrontPanel()
        {
            // This test builds its own shell on fresh tags instead of using With, since it needs
            // no instrument host.
            HmiShellv2 shell = ShellHost.Start(ShellHost.NewTags());
            Configuration.ApplicationType mode = Configuration.applicationType;
            // The mode is saved first and restored in finally, because Configuration is shared.
            Configuration.applicationType = Configuration.ApplicationType.REMOTE;
            try
            {
                HmiScreen screen = ScreenFactory.GetScreen("usbutility", shell);
                shell.AddScreen(screen);
                screen.OnInitialize();
                // In REMOTE mode the factory returns an UnavailableScreen for the USB utility,
                // with its title kept and the front-panel-only text shown.
                Assert.IsType<Cylavel.HMI.Controls.Screens.UnavailableScreen>(screen);
                Assert.Equal("USB Utility", screen.Title);
                Assert.Equal(Localizer.GetRequiredString("ScreenAvailableFrontPanelOnly"), C(screen, "boxInfo").Text);
                Assert.IsType<Cylavel.HMI.Controls.Screens.RemoteUpdateScreen>(ScreenFactory.GetScreen("remoteupdate", shell));   // it works through the tags
            }
            finally
            {
                Configuration.applicationType = mode;
                ShellHost.Stop(shell);
            }
        }

        [Fact]
        public void RemoteUpdateAsksTheInstrumentToPollThenToDownload()
        {
            With("remoteupdate", (screen, tags) =>
            {
                // Download stays disabled until the instrument reports an available upgrade.
                Assert.False(C(screen, "btDownloadOrCancel").Enabled);
                Click(screen, "btCheckForUpdates");
                Assert.Equal("POLL", tags.FindByName("REMOTE_UPDATE_CONTROL").ValueStr);

                tags.FindByName("REMOTE_UPDATE_VERSION").ValueStr = "2.1.0.0";   // the instrument's answer
                tags.FindByName("REMOTE_UPDATE_STATE").ValueStr = "UPGRADE_AVAILABLE";
                Assert.True(Enabled(screen, "btDownloadOrCancel"));
                Assert.Contains("2.1.0.0", C(screen, "boxInfo").Text);
                Click(screen, "btDownloadOrCancel");
                Assert.Equal("DOWNLOAD", tags.FindByName("REMOTE_UPDATE_CONTROL").ValueStr);

                // Sizes are in bytes: 300 << 20 is 314572800 and 120 << 20 is 125829120, shown as
                // 300 MB and 120 MB, so a MB here is 1048576 bytes.
                tags.FindByName("REMOTE_UPDATE_REQUIRED_DISK_SPACE").ValueStr = (300 << 20).ToString();
                tags.FindByName("SYSTEM_AVAILABLE_DISK_SPACE").ValueStr = (120 << 20).ToString();
                tags.FindByName("REMOTE_UPDATE_STATE").ValueStr = "DOWNLOAD_ABORTED_NOT_ENOUGH_SPACE";
                Assert.True(Shows(screen, "boxInfo", "Not enough disk space: the update needs 300 MB, 120 MB are available."));
                Assert.False(C(screen, "btDownloadOrCancel").Enabled);
            });
        }
    }
}
