using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Cylavel;
using Cylavel.Common;
using Cylavel.HMI;
using Cylavel.HMI.Controls;
using Cylavel.Library;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>
    /// The USB, update and file-transfer screens in the shell on the instrument as the program's start joins them (the
    /// NullDriver with its tag set, the datalog task, the desktop platform); the USB stick is Configuration.UsbFolder.
    /// </summary>
    [Collection("HMI")]
    public class UsbScreenTests
    {
        static readonly Configuration Conf = Configuration.Instance;
        static readonly string Usb = Configuration.UsbFolder;

        static void With(string id, Action<HmiScreen, ITagsManager> test)
        {
            Configuration.applicationType = Configuration.ApplicationType.INSTRUMENT;
            Configuration.InitializeApplicationFolders();
            File.Copy(Path.Combine("NullDriver", Conf.InstrumentDriver), Path.Combine(Configuration.DriverFolder, Conf.InstrumentDriver), true);
            File.Copy(Path.Combine("NullDriver", Conf.XmlTags), Conf.GetConfigurationPath(Conf.XmlTags), true);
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
                    object navigation = typeof(HmiShellv2).GetField("_navigation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shell);
                    navigation.GetType().GetMethod("GoToScreen").Invoke(navigation, new object[] { screen.Name });
                    test(screen, host.Tags);
                }
                finally
                {
                    screen.OnLostFocus();
                    ShellHost.Stop(shell);
                    Unplug();
                }
            }
        }

        /// <summary>Plugs the stick in: the USB folder with the files (name, content) in it.</summary>
        static void Plug(params object[] files)
        {
            Directory.CreateDirectory(Usb);
            for (int i = 0; i < files.Length; i += 2)
                File.WriteAllBytes(Path.Combine(Usb, (string)files[i]), (byte[])files[i + 1]);
        }

        static void Unplug()
        {
            if (Directory.Exists(Usb)) Directory.Delete(Usb, true);
        }

        static T Get<T>(object screen, string field)
        {
            return (T)screen.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        static void Click(HmiScreen screen, string button) { ShellHost.Click(Get<Control>(screen, button)); }

        static bool Shows(HmiScreen screen, string label, string text, int ms = 5000)
        {
            return ShellHost.Pump(ms, () => Get<Control>(screen, label).Text.StartsWith(text));
        }

        static bool Enabled(HmiScreen screen, string button) { return ShellHost.Pump(3000, () => Get<Control>(screen, button).Enabled); }

        static string L(string key) { return Localizer.GetRequiredString(key); }

        static byte[] Encrypt(byte[] data)
        {
            string file = Path.Combine(Kit.TempDir().FullName, "data");
            FileEncryption.EncryptFile(new MemoryStream(data), file, FileEncryption.ENCRYPTION_KEY);
            return File.ReadAllBytes(file);
        }

        /// <summary>A firmware update file: header, encrypted image, checksum.</summary>
        static byte[] Firmware(string model, string version, byte[] image)
        {
            return Kit.Packed(null, new[] { "CYLAVEL", "NumaView", "0845", Conf.InstrumentFamily, model, version }, Encrypt(image), false);
        }

        [Fact]
        public void ConfigDownloadWritesTheTagSetToTheStickAndUploadRestoresItsClonedValues()
        {
            With("usbutility", (screen, tags) =>
            {
                Assert.True(Shows(screen, "lbStatusVal", L("UsbInsertDrive")));
                Assert.False(Get<Control>(screen, "btDownloadCfg").Enabled);
                Plug();
                Assert.True(Enabled(screen, "btDownloadCfg"));
                Assert.False(Get<Control>(screen, "btUploadCfg").Enabled);   // no config file on the stick

                ITag holdOff = tags.FindByName("SV_DAS_HOLD_OFF");
                holdOff.Groups = new[] { "CFG", "CLONE" };
                Click(screen, "btDownloadCfg");
                Assert.True(Shows(screen, "lbStatusValSmall", L("DownloadSuccessful"), 20000));
                string file = Assert.Single(Directory.GetFiles(Usb, "NV_NullDriver_*.tapicfg"));
                Assert.True(ConfigUploadDownload.ValidateConfigFile(file, Conf.InstrumentFamily, Conf.InstrumentModel, true, true));
                Assert.Equal("SUCCESS", tags.FindByName("CONFIG_DOWNLOAD_UPLOAD_RESULT").ValueStr);

                Click(screen, "btCancelOrDone");   // Done
                Assert.True(Enabled(screen, "btUploadCfg"));
                holdOff.ValueStr = "42";
                Click(screen, "btUploadCfg");
                Assert.True(Shows(screen, "lbStatusValSmall", L("UploadSuccessful"), 20000));
                Assert.Equal("15", holdOff.ValueStr);
            });
        }

        [Fact]
        public void UsbUtilityDasDownloadAsksTheDatalogEngineForAllRows()
        {
            With("usbutility", (screen, tags) =>
            {
                Plug();
                Assert.True(Enabled(screen, "btDownloadDAS"));
                Click(screen, "btDownloadDAS");
                Assert.True(Shows(screen, "lbStatusVal", "DOWNLOAD SUCCESS", 10000));
                Assert.Single(Directory.GetDirectories(Usb, "DL_*"));
                Assert.Equal("NONE", tags.FindByName("DAS_UPLOAD_CONTROL").ValueStr);
                Click(screen, "btCancelOrDone");   // Done
                Assert.Equal("IDLE", tags.FindByName("DAS_UPLOAD_STATE").ValueStr);
                Assert.True(Shows(screen, "lbStatusVal", L("UsbDriveDetected")));
            });
        }

        [Fact]
        public void FirmwareCheckValidatesTheNewestUpdateAndInstallDecryptsItsImageForThePowerUp()
        {
            byte[] image = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
            string installed = Path.Combine(FirmwareUpdate.FIRMWARE_UPGRADE_PATH, FirmwareUpdate.DECRYPTED_FIRMWARE_UPGRADE_FILENAME);
            if (File.Exists(installed)) File.Delete(installed);
            With("usbutility", (screen, tags) =>
            {
                Plug("old.cylavel", Firmware(Conf.InstrumentModel, "1.0.0.1", new byte[3000]), "new.cylavel", Firmware(Conf.InstrumentModel, "1.2.0.0", image),
                    "other.cylavel", Firmware("T703", "9.0.0.0", new byte[3000]));
                Assert.True(Enabled(screen, "btCheckUpdate"));
                Click(screen, "btCheckUpdate");
                Assert.True(Shows(screen, "lbStatusValSmall", L("FirmwareVersionIsAvailable").Replace("{0}", "1.2.0.0")));
                Assert.True(Get<Control>(screen, "btInstallUpdate").Enabled);

                Click(screen, "btInstallUpdate");
                Assert.True(Shows(screen, "lbStatusValSmall", "Firmware update complete"));
                Assert.Equal(image, File.ReadAllBytes(installed));
                Assert.Equal(100, tags.FindByName<TagInt>("FIRMWARE_UPDATE_PROGRESS_PERCENT").Value);
            });
        }

        [Fact]
        public void FirmwareCheckIsOffForOlderUpdatesAndReportsACorruptedFileAsInvalid()
        {
            With("usbutility", (screen, tags) =>
            {
                Plug("old.cylavel", Firmware(Conf.InstrumentModel, "0.0.0.0", new byte[3000]).Take(2999).ToArray());   // the running version, cut short
                Assert.True(Enabled(screen, "btDownloadCfg"));
                Assert.True(Get<Control>(screen, "btCheckUpdate").Enabled);   // same version: offered again
                Click(screen, "btCheckUpdate");
                Assert.True(Shows(screen, "lbStatusValSmall", "Firmware file " + Path.Combine(Usb, "old.cylavel") + " is invalid"));
                Assert.False(Get<Control>(screen, "btInstallUpdate").Enabled);
            });
            Conf.Version = "2.0.0.0";
            try
            {
                With("usbutility", (screen, tags) =>
                {
                    Plug("fw.cylavel", Firmware(Conf.InstrumentModel, "1.9.9.9", new byte[3000]));
                    Assert.True(Enabled(screen, "btDownloadCfg"));
                    Assert.False(Get<Control>(screen, "btCheckUpdate").Enabled);
                });
            }
            finally { Conf.Version = "0.0.0.0"; }
        }

        [Fact]
        public void DasDownloadAsksTheDatalogEngineForTheRowsSinceTheLastDownloadAndDoneResetsIt()
        {
            With("usbdasdownload", (screen, tags) =>
            {
                string meta = Path.Combine(Configuration.DataLogFolder, "DASTEST_metadata.txt"), data = Path.Combine(Configuration.DataLogFolder, "DASTEST_1.txt");
                File.WriteAllLines(meta, new[] { "DASTEST", "100, 0", "DASTEST 1, 0" });
                File.WriteAllLines(data, new[] { "Date & Time (Local), Date & Time (UTC), SV_SERIAL_NUMBER", "01/02/2026 10:00:00 AM, 01/02/2026 03:00:00 PM, 0000" });
                var commands = new StringBuilder();
                tags.FindByName("DAS_UPLOAD_CONTROL").OnTagValueChange += (s, e) => commands.Append(e.Tag.ValueStr + " ");
                try
                {
                    Plug();
                    Assert.True(Enabled(screen, "btDownloadDAS"));
                    Click(screen, "btDownloadDAS");
                    Assert.True(Shows(screen, "lbStatusVal", L("DownloadSuccessful"), 10000));
                    string folder = Assert.Single(Directory.GetDirectories(Usb, "DL_*"));
                    Assert.Equal(new[] { "Date & Time (Local), SV_SERIAL_NUMBER", "01/02/2026 10:00:00 AM, 0000" }, File.ReadAllLines(Path.Combine(folder, "DASTEST.txt")));
                    Assert.StartsWith("UPLOAD_SINCE_LAST NONE", commands.ToString());
                    Assert.NotEqual("", tags.FindByName("DL_LAST_DOWNLOAD_TIME").ValueStr);

                    Click(screen, "btCancelOrDone");   // Done
                    Assert.Equal("IDLE", tags.FindByName("DAS_UPLOAD_STATE").ValueStr);
                    Assert.True(Get<Control>(screen, "btDownloadDAS").Enabled);
                }
                finally { File.Delete(meta); File.Delete(data); }
            });
        }

        [Fact]
        public void TableUploadInstallsATableMadeForThisInstrumentAndBlocksAnother()
        {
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
                Assert.True(Shows(screen, "lbStatusVal", L("InvalidUpdateTableFound")));
                Assert.Equal("LIN_T703", Get<Control>(screen, "lbStatusValSmall").Text);
                Assert.False(Get<Control>(screen, "btUploadTable").Enabled);

                Unplug();
                Assert.True(Shows(screen, "lbStatusVal", L("UsbInsertDrive")));
                Plug("LIN_V2_enc.tapitbl", table(Conf.InstrumentModel, "v2"));
                Assert.True(Enabled(screen, "btUploadTable"));
                Click(screen, "btUploadTable");
                Assert.True(Shows(screen, "lbStatusVal", L("InstalledUpdateTableSuccess")));
                Assert.Equal("v2", tags.FindByName("CONC_LINEARIZER_VERSION").ValueStr);
            });
        }

        [Fact]
        public void LogoUploadCopiesTheShellLogoForTheNextStart()
        {
            string icon = Path.Combine(UploadLogoFiles.ICONS_PATH, "shell_logo.png");
            if (File.Exists(icon)) File.Delete(icon);
            With("uploadlogo", (screen, tags) =>
            {
                Plug("shell_logo.png", new byte[] { 137, 80, 78, 71 });
                Assert.True(Enabled(screen, "btUploadShellLogo"));
                Assert.False(Get<Control>(screen, "btUploadFullLogo").Enabled);   // no full_logo.png on the stick
                Click(screen, "btUploadShellLogo");
                Assert.True(Shows(screen, "lbStatusVal", "Shell Logo Upload Success"));
                Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(icon));
            });
            File.Delete(icon);
        }

        [Fact]
        public void ReportGenerationWritesTheReportOfTheConfiguredTagsToTheStick()
        {
            string folder = Path.Combine(Configuration.ConfigFolder, "report");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "daily.xml"), "<Report><Items><Item><TagName>SV_DAS_HOLD_OFF</TagName><AcceptableValue>10-20</AcceptableValue></Item></Items></Report>");
            try
            {
                With("reportgeneration", (screen, tags) =>
                {
                    Assert.Equal("daily.xml", Get<Control>(screen, "btReportConfigurationFile").Text);
                    Assert.False(Get<Control>(screen, "btDownload").Enabled);
                    Plug();
                    Assert.True(Enabled(screen, "btDownload"));
                    Click(screen, "btDownload");
                    Assert.True(Shows(screen, "lbStatusVal", L("DownloadSuccessful")));
                    string report = Assert.Single(Directory.GetFiles(Usb, "NullDriver_*.csv"));
                    Assert.Contains("\"DAS Hold Off\",\"15.000 min\",\"10-20\"", File.ReadAllLines(report));
                    Click(screen, "btCancelOrDone");   // Done
                    Assert.Equal("NONE", tags.FindByName("REPORT_GENERATION_UPLOAD_CONTROL").ValueStr);
                    Assert.Equal("IDLE", tags.FindByName("REPORT_GENERATION_UPLOAD_STATE").ValueStr);
                });
            }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void LanguageCheckFindsThePacksOfThisFamilyAndInstallCopiesThem()
        {
            Func<string, string, byte[]> pack = (family, name) => Kit.Packed(1, new[] { family, name, "de-DE", "2026/01/02 12:00:00" }, new byte[3000], true);
            string languages = new DesktopPlatform().GetPathToLanguagesFolder();
            foreach (string f in Directory.GetFiles(languages)) File.Delete(f);
            With("languageselect", (screen, tags) =>
            {
                Plug("de.tapilpk", pack("T703", "Deutsch"));
                Assert.True(Enabled(screen, "btnCheck"));
                Click(screen, "btnCheck");
                Assert.True(Shows(screen, "lbStatusVal", "No New Language Packs Found"));

                File.WriteAllBytes(Path.Combine(Usb, "de.tapilpk"), pack(Conf.InstrumentFamily, "Deutsch"));
                Click(screen, "btCancelOrDone");
                ShellHost.PressOnDialog("OK");
                Click(screen, "btnCheck");
                Assert.True(Shows(screen, "lbStatusVal", "Found 1 New Language Pack"));
                ShellHost.PressOnDialog("OK");   // install 1 pack?
                Click(screen, "btnInstall");
                ShellHost.PressOnDialog("OK");   // installed
                Assert.True(Shows(screen, "lbStatusVal", "Install Complete"));
                Assert.Equal(File.ReadAllBytes(Path.Combine(Usb, "de.tapilpk")), File.ReadAllBytes(Path.Combine(languages, "de.tapilpk")));
            });
        }

        [Fact]
        public void RemoteUpdateAsksTheInstrumentToPollThenToDownloadTheVersionItFound()
        {
            With("remoteupdate", (screen, tags) =>
            {
                Assert.False(Get<Control>(screen, "btDownloadOrCancel").Enabled);
                Click(screen, "btCheckForUpdates");
                Assert.Equal("POLL", tags.FindByName("REMOTE_UPDATE_CONTROL").ValueStr);

                tags.FindByName("REMOTE_UPDATE_VERSION").ValueStr = "2.1.0.0";   // the instrument's answer
                tags.FindByName("REMOTE_UPDATE_STATE").ValueStr = "UPGRADE_AVAILABLE";
                Assert.True(Enabled(screen, "btDownloadOrCancel"));
                Assert.Contains("2.1.0.0", Get<Control>(screen, "boxInfo").Text);
                Click(screen, "btDownloadOrCancel");
                Assert.Equal("DOWNLOAD", tags.FindByName("REMOTE_UPDATE_CONTROL").ValueStr);

                tags.FindByName("REMOTE_UPDATE_REQUIRED_DISK_SPACE").ValueStr = (300 << 20).ToString();
                tags.FindByName("SYSTEM_AVAILABLE_DISK_SPACE").ValueStr = (120 << 20).ToString();
                tags.FindByName("REMOTE_UPDATE_STATE").ValueStr = "DOWNLOAD_ABORTED_NOT_ENOUGH_SPACE";
                Assert.True(ShellHost.Pump(3000, () => Get<Control>(screen, "boxInfo").Text.Contains("300 MB") && Get<Control>(screen, "boxInfo").Text.Contains("120 MB")));
                Assert.False(Get<Control>(screen, "btDownloadOrCancel").Enabled);
            });
        }
    }
}
