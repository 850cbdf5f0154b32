/*
 * Exercises library services without a UI: configuration download and upload with their packed
 * file format, report generation and upload, language packs and the language registry values, the
 * datalog reader, output mapping files, filters, file encryption, firmware headers, alternate tag
 * files, Modbus calibration requests, screen configuration expressions, NTP time sync, feature
 * licensing, and the remote software's calls to the instrument. Most tests start from
 * Kit.NewService and add only the tags the code under test reads; background work is awaited with
 * Kit.WaitFor. Network tests run their own loopback servers on threads. Shared state, such as
 * configuration values, files in the configuration folder and registry values, is restored or
 * deleted in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Cylavel.Common;
using Cylavel.Library;
using Cylavel.Library.AnalogOutput;
using Cylavel.Library.DigitalOutput;
using Cylavel.Library.Localization;
using Cylavel.Library.Opc;
using Cylavel.Library.Service;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>
    /// Tests in one collection run one after another, which matters here because they share the
    /// configuration folders and static events.
    /// </summary>
    [Collection("Library")]
    public class LibraryTests
    {
        [Fact]
        public void ConfigDownloadToUsbThenUploadAppliesOnlyCloneTags()
        {
            var tm = Kit.NewService();
            var flush = Kit.Enum(tm, "TAGS_FLUSH_CONTROL", "IDLE", "FLUSH");
            var flushState = Kit.Enum(tm, "TAGS_FLUSH_STATE", "IDLE", "SUCCESS", "FAILED");
            var clone = Kit.Tag<TagDouble>(tm, "GAS_FLOW", "5");
            clone.Group = "CLONE";
            var local = Kit.Tag<TagDouble>(tm, "SV_OTHER", "7");
            // The instrument answers a flush by writing its tag file (Configuration/tags.xml) and reporting SUCCESS.
            flush.OnTagValueChange += (s, e) =>
            {
                // The handler fires on every change, including changes back to IDLE, so only the
                // FLUSH request is answered.
                if (flush.ValueStr != "FLUSH") return;
                // Every tag of the manager, including SV_OTHER, is written, so the download has to
                // choose which tags to apply when it is uploaded again.
                File.WriteAllText(Path.Combine(Configuration.ConfigFolder, "tags.xml"), new TagDefinitionXmlEncoder(true).EncodeTags(tm));
                flushState.ValueStr = "SUCCESS";
            };
            // Download needs both folders to exist.
            Directory.CreateDirectory(Configuration.ConfigFolder);
            Directory.CreateDirectory(Configuration.TempFolder);
            DirectoryInfo usb = Kit.TempDir();
            var cud = new ConfigUploadDownload();
            ConfigUploadDownload.ConfigDownloadUploadEventArgs done = null, found = null, uploaded = null;
            cud.OnDownloadConfigComplete += (s, e) => done = e;
            cud.OnLatestUploadConfigFileFound += (s, e) => found = e;
            cud.OnUploadConfigComplete += (s, e) => uploaded = e;

            // The download runs in the background; its result arrives only through
            // OnDownloadConfigComplete.
            cud.StartDownload(usb, "123", "FAM", "MOD", tm);
            Assert.True(Kit.WaitFor(() => done != null, 30));
            Assert.Equal(ConfigUploadDownload.Result.SUCCESS, done.Result);
            // The config file is written directly into the given directory, not into a subfolder.
            Assert.Equal(usb.FullName, Path.GetDirectoryName(done.FileName));
            byte[] cfg = File.ReadAllBytes(done.FileName);
            // The header's fields are UTF-16LE strings, so read as ASCII every second byte is
            // zero, and a zero character separates the first two fields.
            Assert.Equal("C\0Y\0L\0A\0V\0E\0L\0\0\0N\0u\0m\0a\0V\0i\0e\0w\0", Encoding.ASCII.GetString(cfg, 0, 32));
            // The Int16 six bytes from the end is the offset of the payload; a zip starts with
            // 'P', so the byte at that offset must be 'P'.
            Assert.Equal((byte)'P', cfg[BitConverter.ToInt16(cfg, cfg.Length - 6)]); // the zip ("PK") starts after the header
            // The last four bytes hold the sum of every byte before them as an Int32. For example,
            // bytes 1, 2, 3 followed by the trailer would store 6.
            Assert.Equal(cfg.Take(cfg.Length - 4).Sum(b => b), BitConverter.ToInt32(cfg, cfg.Length - 4));

            // Both values change after the download, so the upload's effect can be seen on each.
            clone.Value = 1;
            local.Value = 1;
            cud.StartFindMostRecentConfigFile(usb, "FAM", "MOD");
            Assert.True(Kit.WaitFor(() => found != null, 10));
            Assert.Equal(ConfigUploadDownload.Result.SUCCESS, found.Result);
            cud.StartUpload("FAM", "MOD", found.FileName);
            Assert.True(Kit.WaitFor(() => uploaded != null, 30));
            Assert.Equal(ConfigUploadDownload.Result.SUCCESS, uploaded.Result);
            // The CLONE tag goes back to its downloaded value of 5, while the tag outside that
            // group keeps 1.
            Assert.Equal(5, clone.Value);
            Assert.Equal(1, local.Value);
            // Removed so that later tests do not read this test's tag file.
            File.Delete(Path.Combine(Configuration.ConfigFolder, "tags.xml"));
        }

        [Fact]
        public void ConfigDownloadEndsFailedWhenTheFlushFails()
        {
            var tm = Kit.NewService();
            var flush = Kit.Enum(tm, "TAGS_FLUSH_CONTROL", "IDLE", "FLUSH");
            var flushState = Kit.Enum(tm, "TAGS_FLUSH_STATE", "IDLE", "SUCCESS", "FAILED");
            // Any change of the flush control is answered with FAILED, so the download's flush
            // never succeeds.
            flush.OnTagValueChange += (s, e) => flushState.ValueStr = "FAILED";
            DirectoryInfo usb = Kit.TempDir();
            var cud = new ConfigUploadDownload();
            ConfigUploadDownload.ConfigDownloadUploadEventArgs done = null;
            cud.OnDownloadConfigComplete += (s, e) => done = e;
            cud.StartDownload(usb, "123", "FAM", "MOD", tm);
            Assert.True(Kit.WaitFor(() => done != null, 30));
            Assert.Equal(ConfigUploadDownload.Result.FAILED_UNKNOWN, done.Result);
            // A failed download leaves no file behind.
            Assert.Empty(usb.GetFiles());
        }

        [Fact]
        public void ConfigFileWithAChangedByteIsRejected()
        {
            DirectoryInfo dir = Kit.TempDir();
            string file = Path.Combine(dir.FullName, "NV_MOD.tapicfg");
            // Kit.Packed builds the same layout as a download: header strings, then a payload of
            // 300 zero bytes, then the trailer.
            byte[] cfg = Kit.Packed(null, new[] { "CYLAVEL", "NumaView", "1", "FAM", "MOD" }, new byte[300], true);
            File.WriteAllBytes(file, cfg);
            Assert.True(ConfigUploadDownload.ValidateConfigFile(file, "FAM", "MOD", true, true));
            // The header's family and model must both match; a different model fails.
            Assert.False(ConfigUploadDownload.ValidateConfigFile(file, "FAM", "OTHER", true, true));
            // Changing any byte before the trailer raises the byte sum by one, so the stored
            // checksum no longer matches.
            cfg[200] = 1;
            File.WriteAllBytes(file, cfg);
            Assert.False(ConfigUploadDownload.ValidateConfigFile(file, "FAM", "MOD", true, true));
        }

        [Fact]
        public void UploadOfAConfigWhoseContentIsNotAZipEndsFailed()
        {
            Kit.NewService();
            Directory.CreateDirectory(Configuration.TempFolder);
            string file = Path.Combine(Kit.TempDir().FullName, "NV_MOD.tapicfg");
            // The header and the checksum are valid, but the payload of zero bytes is not a zip.
            File.WriteAllBytes(file, Kit.Packed(null, new[] { "CYLAVEL", "NumaView", "1", "FAM", "MOD" }, new byte[300], true));
            var cud = new ConfigUploadDownload();
            ConfigUploadDownload.ConfigDownloadUploadEventArgs uploaded = null;
            cud.OnUploadConfigComplete += (s, e) => uploaded = e;
            cud.StartUpload("FAM", "MOD", file);
            Assert.True(Kit.WaitFor(() => uploaded != null, 30));
            // The failure is reported as a config file validation failure, not as an unknown
            // error.
            Assert.Equal(ConfigUploadDownload.Result.UPLOAD_FAILED_CONFIG_FILE_VALIDATION, uploaded.Result);
        }

        /// <summary>
        /// Sets up the header fields, one gas row and the state enum through which the report
        /// generator reports its progress.
        /// </summary>
        private static TagEnum ReportTags(TagsManager tm)
        {
            Kit.Tag<TagString>(tm, "SV_SERIAL_NUMBER", "SN42");
            Kit.Tag<TagString>(tm, "PACKAGE_VERSION", "1.2.3");
            Kit.Tag<TagString>(tm, "NETWORK_IP_ADDRESS", "10.0.0.5");
            var o3 = Kit.Tag<TagDouble>(tm, "O3_CONC", "12.5");
            o3.HmiLabel = "Ozone";
            o3.Units = "ppb";
            o3.IsValueValid = true;
            return Kit.Enum(tm, "REPORT_GENERATION_UPLOAD_STATE", "IDLE", "GENERATING", "UPLOADING", "NO_ROOM", "SUCCESS", "FAILED");
        }

        private static string ReportConfig()
        {
            string xml = Path.Combine(Kit.TempDir().FullName, "report.xml");
            // One item names a real tag with an acceptable range; the other names a tag that does
            // not exist and adds no row, which is why the report has five lines.
            File.WriteAllText(xml, "<Report><Items><Item><TagName>O3_CONC</TagName><AcceptableValue>10-15</AcceptableValue></Item>" +
                "<Item><TagName>NO_SUCH_TAG</TagName><AcceptableValue>1</AcceptableValue></Item></Items></Report>");
            return xml;
        }

        [Fact]
        public void ReportIsGeneratedAsCsvAndCopiedToUsb()
        {
            var tm = Kit.NewService();
            var state = ReportTags(tm);
            Directory.CreateDirectory(Configuration.UsbFolder);
            // Removing old reports lets Single below find exactly this run's file.
            if (Directory.Exists(Configuration.ReportFolder)) Directory.Delete(Configuration.ReportFolder, true);

            new ReportGeneration(CylavelServiceLocator.Instance).GenerateReport(ReportConfig(), true);
            Assert.True(Kit.WaitFor(() => state.ValueStr == "SUCCESS", 10));
            // The report is named after the model and the serial number, followed by a variable
            // part.
            string report = Directory.GetFiles(Configuration.ReportFolder, Configuration.Instance.InstrumentModel + "_SN42_*.csv").Single();
            string[] lines = File.ReadAllLines(report);
            Assert.Equal("\"Model\",\"Version\",\"Serial Number\",\"IP Address\"", lines[0]);
            Assert.Equal("\"" + Configuration.Instance.InstrumentModel + "\",\"1.2.3\",\"SN42\",\"10.0.0.5\"", lines[1]);
            Assert.Equal("", lines[2]);
            Assert.Equal("\"Parameter\",\"Recorded Value\",\"Acceptable Value\"", lines[3]);
            // The row uses the tag's label, shows the value with three decimals and its units, and
            // copies the acceptable range text.
            Assert.Equal("\"Ozone\",\"12.500 ppb\",\"10-15\"", lines[4]);
            // Model header, model row, blank line, parameter header and one parameter row make
            // five lines.
            Assert.Equal(5, lines.Length);
            // The copy on the USB folder matches the generated file byte for byte.
            Assert.Equal(File.ReadAllText(report), File.ReadAllText(Path.Combine(Configuration.UsbFolder, Path.GetFileName(report))));
        }

        [Fact]
        public void ReportWithoutRoomOnUsbEndsInNoRoom()
        {
            var tm = Kit.NewService();
            var state = ReportTags(tm);
            // With only 10 bytes free reported by the platform, the report cannot fit.
            Kit.Platform.FreeBytes = 10;
            new ReportGeneration(CylavelServiceLocator.Instance).GenerateReport(ReportConfig(), true);
            Assert.True(Kit.WaitFor(() => state.ValueStr == "NO_ROOM", 10));
            // After another 200 ms the state is still NO_ROOM, so no later state replaces it.
            Thread.Sleep(200);
            Assert.Equal("NO_ROOM", state.ValueStr);
        }

        [Fact]
        public void ReportThatCannotBeCopiedToUsbEndsInFailed()
        {
            var state = ReportTags(Kit.NewService());
            if (Directory.Exists(Configuration.UsbFolder)) Directory.Delete(Configuration.UsbFolder, true);   // the stick was pulled
            try
            {
                new ReportGeneration(CylavelServiceLocator.Instance).GenerateReport(ReportConfig(), true);
                Assert.True(Kit.WaitFor(() => state.ValueStr == "FAILED", 10));
            }
            finally
            {
                // Recreated so later tests find the USB folder again.
                Directory.CreateDirectory(Configuration.UsbFolder);
            }
        }

        [Fact]
        public void ReportUploadPostsEncryptedReportToTheConfiguredService()
        {
            // Binding to port 0 makes the system pick a free port; the listener is stopped so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            string url = null, apiKey = null;
            byte[] body = null;
            // Serves exactly one request, recording its path and query, the x-api-key header and
            // the raw body.
            var server = new Thread(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                url = ctx.Request.Url.PathAndQuery;
                apiKey = ctx.Request.Headers["x-api-key"];
                var ms = new MemoryStream();
                ctx.Request.InputStream.CopyTo(ms);
                body = ms.ToArray();
                ctx.Response.StatusCode = 200;
                ctx.Response.Close();
            });
            server.Start();
            string saved = Configuration.Instance.ReportUploadUrl;
            try
            {
                // A base URL with a path: the upload appends its own segment and query to it.
                Configuration.Instance.ReportUploadUrl = string.Format("http://127.0.0.1:{0}/prod", port);
                string csv = Path.Combine(Kit.TempDir().FullName, "MOD_SN1_20200101_000000.csv");
                File.WriteAllText(csv, "\"Model\",\"Version\"\r\n");
                AWSServices.uploadReport(csv);
                // The server thread ends after one request, so joining within 5 s shows the upload
                // arrived.
                Assert.True(server.Join(5000));
                // Only the report's file name, without its folder, goes into the query.
                Assert.Equal("/prod/uploadreport?reportName=MOD_SN1_20200101_000000.csv", url);
                Assert.Equal("REPORT_API_KEY_PLACEHOLDER", apiKey);
                // SimpleEncryption: XOR chain from 147 plus a checksum byte; decrypting gives the UTF-16 report back.
                var decrypt = typeof(AWSServices).Assembly.GetType("Cylavel.Library.SimpleEncryption").GetMethod("Decrypt");
                // The decryptor is looked up in the library's assembly through reflection and
                // invoked as a static method (null target) with key 147.
                Assert.Equal(Encoding.Unicode.GetBytes(File.ReadAllText(csv)), (byte[])decrypt.Invoke(null, new object[] { body, (byte)147 }));
                // The chain starts with key 147, so the first body byte is the first plaintext
                // byte XOR 147.
                Assert.Equal((byte)(body[0] ^ 147), Encoding.Unicode.GetBytes("\"")[0]);
            }
            finally
            {
                Configuration.Instance.ReportUploadUrl = saved;
                listener.Close();
            }
        }

        /// <summary>
        /// Builds a language pack: a zip with one 3000-byte entry, from a fixed seed so the content
        /// repeats across runs, packed with family, name, culture and creation time, and named
        /// family.culture.tapilpk.
        /// </summary>
        private static string LanguagePackFile(DirectoryInfo dir, string family, string name, string culture, string created)
        {
            var zip = new MemoryStream();
            using (var z = new Ionic.Zip.ZipFile())
            {
                byte[] text = new byte[3000];
                new Random(1).NextBytes(text);
                z.AddEntry("Cylavel.Local.Common/strings.bin", text);
                z.Save(zip);
            }
            string file = Path.Combine(dir.FullName, string.Format("{0}.{1}.tapilpk", family, culture));
            File.WriteAllBytes(file, Kit.Packed(1, new[] { family, name, culture, created }, zip.ToArray(), true));
            return file;
        }

        [Fact]
        public void LanguagePacksAreCheckedListedInstalledAndUnzipped()
        {
            Kit.NewService();
            DirectoryInfo current = Kit.TempDir(), usb = Kit.TempDir(), local = Kit.TempDir();
            LanguagePackFile(current, "640", "Deutsch", "de-DE", "2009/12/01 12:00:00");
            LanguagePackFile(usb, "640", "Deutsch", "de-DE", "2010/01/01 12:00:00");
            LanguagePackFile(usb, "640", "Francais", "fr-FR", "2009/12/01 12:00:00");
            LanguagePackFile(usb, "703", "Espanol", "es-ES", "2009/12/01 12:00:00");
            // 4096 zero bytes under a language pack name; it has no valid header and must be
            // passed over.
            File.WriteAllBytes(Path.Combine(usb.FullName, "bad.it-IT.tapilpk"), new byte[4096]);

            var langs = Language.ListSupportedLanguages(current.FullName);
            // Only the pack in the current folder is listed before installing.
            Assert.Equal("Deutsch/de-DE", string.Join(";", langs.Select(l => l.languageName + "/" + l.languageCultureCode)));

            LanguagePack.LanguagePackUpdateEventArgs found = null, installed = null;
            // The handlers are kept in variables so that finally can unsubscribe them from these
            // static events, which would otherwise outlive the test.
            EventHandler<LanguagePack.LanguagePackUpdateEventArgs> onFound = (s, e) => found = e, onInstalled = (s, e) => installed = e;
            LanguagePack.OnFindingNewLanguagePacksComplete += onFound;
            LanguagePack.OnInstallingNewLanguagePacksComplete += onInstalled;
            try
            {
                // For family 640 it finds Deutsch, whose creation time is later than the installed
                // copy's, and Francais; the 703 pack and the zero-filled file are left out.
                LanguagePack.CheckForNewLanguagePackFiles("640", usb, current);
                Assert.True(Kit.WaitFor(() => found != null, 10));
                Assert.Equal(LanguagePack.Result.SUCCESS, found.Result);
                // The order in which packs are found is not fixed, so the names are sorted before
                // comparing.
                Assert.Equal(new[] { "Deutsch", "Francais" }, found.Languages.OrderBy(l => l));

                LanguagePack.InstallNewLanguagePackFiles(found.FileNames, found.Languages, current);
                Assert.True(Kit.WaitFor(() => installed != null, 10));
                Assert.Equal(LanguagePack.Result.SUCCESS, installed.Result);
            }
            finally
            {
                LanguagePack.OnFindingNewLanguagePacksComplete -= onFound;
                LanguagePack.OnInstallingNewLanguagePacksComplete -= onInstalled;
            }
            // After the install, Deutsch and Francais are listed.
            Assert.Equal(2, Language.ListSupportedLanguages(current.FullName).Count);

            string pack;
            Assert.True(Language.IsLanguagePackAvailable("fr-FR", current.FullName, out pack));
            // Unzips the installed French pack into a separate folder.
            Assert.True(LanguagePack.UnzipLanguagePack(Kit.Platform, pack, local.FullName, false));
            // The entry comes back with its folder path and all 3000 bytes.
            Assert.Equal(3000, new FileInfo(Path.Combine(local.FullName, "Cylavel.Local.Common/strings.bin")).Length);
        }

        [Fact]
        public void LanguageRegistryKeepsTheNextLanguage()
        {
            string[] names = { "Next Language", "Copy Language Pack" };
            // CreateSubKey opens the key, or creates it if it is missing; writing under
            // LocalMachine needs administrator rights.
            var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"CYLAVEL\NumaView");
            // GetValue returns null for an absent value, which the restore below treats as delete.
            object[] before = names.Select(n => key.GetValue(n)).ToArray();
            try
            {
                Assert.True(LanguageRegistry.Write(new[] {
                    new LanguageRegistry.RegistryKeyValuePair(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.NEXT_LANGUAGE, "fr-FR"),
                    new LanguageRegistry.RegistryKeyValuePair(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.COPY_LANGUAGE_PACK, bool.TrueString) }));
                string next, copy;
                Assert.True(LanguageRegistry.Read(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.NEXT_LANGUAGE, out next));
                Assert.True(LanguageRegistry.Read(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.COPY_LANGUAGE_PACK, out copy));
                Assert.Equal("fr-FR", next);
                // The flag comes back as the text of bool.TrueString.
                Assert.Equal("True", copy);
            }
            finally
            {
                // Reopened for the restore: values that were absent before are deleted (false
                // means no error if they are gone), and the others get their old values back.
                key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"CYLAVEL\NumaView");
                for (int i = 0; i < names.Length; i++)
                    if (before[i] == null) key.DeleteValue(names[i], false); else key.SetValue(names[i], before[i]);
                key.Close();
            }
        }

        [Fact]
        public void DatalogReaderGivesPagesAndTimeRanges()
        {
            var tm = Kit.NewService();
            Kit.Enum(tm, "DL_FLUSH", "IDLE", "REQUEST_FLUSH", "FLUSHING");
            Kit.Tag<TagString>(tm, "DL_LAST_FLUSHED", DateTime.Now.ToString());
            var log = tm.CreateTag<TagDatalog>("DL_LIB");
            string dir = Configuration.DataLogFolder;
            Directory.CreateDirectory(dir);
            string head = "Date & Time (Local), Date & Time (UTC), A";
            // row(h) is a line stamped 2020-01-01 at h:00 with value h.
            Func<int, string> row = h => new DateTime(2020, 1, 1, h, 0, 0).ToString() + ", -, " + h;
            // The current file holds 10:00 and 11:00; the backup bk001 holds the older 8:00 and
            // 9:00.
            File.WriteAllLines(Path.Combine(dir, "DL_LIB.txt"), new[] { head, row(10), row(11) });
            File.WriteAllLines(Path.Combine(dir, "DL_LIB_bk001.txt"), new[] { head, row(8), row(9) });
            // Metadata lines: a title, then the total of 4 entries with the first and last row,
            // then one line per file with its index, entry count, first time and last time.
            File.WriteAllLines(Path.Combine(dir, "DL_LIB_metadata.txt"), new[] { "Meta-data for DL_LIB", "4," + row(8) + "," + row(11),
                "DL_LIB,0,2," + new DateTime(2020, 1, 1, 10, 0, 0) + "," + new DateTime(2020, 1, 1, 11, 0, 0),
                "DL_LIB_bk001,1,2," + new DateTime(2020, 1, 1, 8, 0, 0) + "," + new DateTime(2020, 1, 1, 9, 0, 0) });
            try
            {
                var reader = new DatalogFileReader(CylavelServiceLocator.Instance, log);
                // Page 1 of size 3 lists newest first and crosses from the current file into the
                // backup: 11, 10, 9, with the header line first.
                Assert.Equal(new[] { head, row(11), row(10), row(9) }, reader.GetPage(1, 3));
                // The time range is inclusive at both ends and oldest first: 9:00 from the backup,
                // 10:00 from the current file.
                Assert.Equal(new[] { head, row(9), row(10) }, reader.GetLogByTimeRange(new DateTime(2020, 1, 1, 9, 0, 0), new DateTime(2020, 1, 1, 10, 0, 0), 100));
                Assert.Equal(new DateTime(2020, 1, 1, 8, 0, 0), reader.GetOldestTimestamp());
                Assert.Equal(new DateTime(2020, 1, 1, 11, 0, 0), reader.GetNewestTimestamp());
                Assert.Equal(4, reader.EstimateNumberOfEntries(new DateTime(2020, 1, 1, 8, 30, 0), new DateTime(2020, 1, 1, 10, 30, 0)));
            }
            finally
            {
                // Removes the log, its backup and its metadata, all named with the DL_LIB prefix.
                foreach (string f in Directory.GetFiles(dir, "DL_LIB*")) File.Delete(f);
            }
        }

        [Fact]
        public void OutputMappingFilesAreWrittenAndReadBack()
        {
            var tm = Kit.NewService();
            // Both stamps start empty; writing a mapping file stamps its modification time.
            var aoStamp = Kit.Tag<TagString>(tm, "AO_MAPPING_FILE_MODIFICATION_DATETIME", "");
            var doStamp = Kit.Tag<TagString>(tm, "DO_MAPPING_FILE_MODIFICATION_DATETIME", "");
            Directory.CreateDirectory(Configuration.ConfigFolder);
            var svc = CylavelServiceLocator.Instance;

            // The output CO2_CH1_OUT takes CO2:1 with min 0, max 100, a 5 V range, offset 0.5,
            // type AUTO and overrange on.
            var ao = new Dictionary<string, AnalogOutputTagProperties> { { "CO2_CH1_OUT", new AnalogOutputTagProperties("CO2:1", 0, 100, "Voltage 5V", 0.5, "AUTO", true) } };
            AnalogOutputMappingFile.WriteMappingFile(svc, ao);
            var aoRead = new Dictionary<string, AnalogOutputTagProperties>();
            // Filled with how many outputs use each source tag.
            var counts = new Dictionary<string, int>();
            AnalogOutputMappingFile.ReadMappingFromFile(svc, ref aoRead, ref counts);
            var p = aoRead["CO2_CH1_OUT"];
            Assert.Equal("CO2:1", p.SourceTagName);
            // Each property is read back with the value and type it was written with, overrange as
            // a nullable bool.
            Assert.Equal(new object[] { 0.0, 100.0, "Voltage 5V", 0.5, "AUTO", (bool?)true }, new object[] { p.Min, p.Max, p.Range, p.Offset, p.Type, p.Overrange });
            Assert.Equal(1, counts["CO2:1"]);
            Assert.NotEqual("", aoStamp.ValueStr);

            var dout = new Dictionary<string, DigitalOutputTagProperties> { { "DO_1", new DigitalOutputTagProperties("ALARM:2", true) } };
            DigitalOutputMappingFile.WriteMappingFile(svc, dout);
            var doRead = new Dictionary<string, DigitalOutputTagProperties>();
            DigitalOutputMappingFile.ReadMappingFromFile(svc, ref doRead);
            Assert.Equal("ALARM:2", doRead["DO_1"].SourceTagName);
            Assert.True(doRead["DO_1"].Invert);
            Assert.NotEqual("", doStamp.ValueStr);
            // The map files are removed so later tests start without them.
            foreach (string map in new[] { "AnalogOutputMap.txt", "DigitalOutputMap.txt" }) File.Delete(Path.Combine(Configuration.ConfigFolder, map));
        }

        [Fact]
        public void FiltersAverageAndBuffer()
        {
            var box = new BoxCarFilter(3);
            box.AddValue(1, true);
            // A value flagged invalid still takes a slot in the window.
            box.AddValue(100, false);
            box.AddValue(3, true);
            box.AddValue(5, true); // pushes out 1
            // The window now holds 100 (invalid), 3 and 5; the average of the two valid values is
            // (3 + 5) / 2 = 4.
            Assert.Equal(4, box.ReadFilter);
            Assert.Equal(2, box.ValidEntries);
            // Full because all three slots are used, even though one holds an invalid value.
            Assert.True(box.IsFull);

            var avg = new AverageFilter(3);
            foreach (double v in new[] { 2.0, 4.0, 6.0, 8.0 }) avg.AddValue(v);
            // Only the last three values count: 4, 6 and 8 average 6.
            Assert.Equal(6, avg.RollingAverage);
            // Deviations of -2, 0 and 2 give squares summing to 8, and 8 / (3 - 1) = 4, whose
            // square root is 2; compared to 9 decimals.
            Assert.Equal(2, avg.StandardDeviation(), 9);

            var ring = new CircularBuffer<int>(2);
            ring.Add(1); ring.Add(2); ring.Add(3);
            // With capacity 2, adding 3 drops 1; ToArray lists oldest first.
            Assert.Equal(new[] { 2, 3 }, ring.ToArray());

            // Keeps the sums of the last two signal arrays.
            var accum = new AccumBuffer(2);
            for (ushort k = 1; k <= 3; k++)
            {
                var s = new SignalArrays();
                s.AmplitudeArray[0] = k;
                s.LengthArray[255] = (ushort)(10 * k);
                accum.AddValue(s);
            }
            // The first array has dropped out: amplitudes 2 + 3 = 5, and lengths 20 + 30 = 50.
            Assert.Equal(5, accum.AmplitudeCount);
            Assert.Equal(50, accum.LengthCount);
            Assert.Equal(50, accum.ReadAccums().LengthArray[255]);
            // Shrinking the size to 1 also trims the held entries down to 1.
            accum.Size = 1;
            Assert.Equal(1, accum.Size);
            Assert.Equal(1, accum.Count);
        }

        [Fact]
        public void FileEncryptionRoundTripsAndReportsProgress()
        {
            var tm = Kit.NewService();
            var percent = Kit.Tag<TagInt>(tm, "FIRMWARE_UPDATE_PROGRESS_PERCENT", "0");
            string dir = Kit.TempDir().FullName;
            string plain = Path.Combine(dir, "fw.bin"), enc = Path.Combine(dir, "fw.enc"), dec = Path.Combine(dir, "fw.dec");
            // Seventy thousand bytes from a fixed seed, so the data repeats across runs.
            byte[] data = new byte[70000];
            new Random(2).NextBytes(data);
            File.WriteAllBytes(plain, data);
            bool cancel = false;
            Assert.True(FileEncryption.EncryptFile(plain, enc, FileEncryption.ENCRYPTION_KEY));
            // The encrypted start differs from the plaintext.
            Assert.NotEqual(data.Take(16), File.ReadAllBytes(enc).Take(16));
            // Progress is reported within 10 to 90 percent and ends at 90 on success.
            Assert.True(FileEncryption.DecryptFile(enc, dec, FileEncryption.ENCRYPTION_KEY, ref cancel, 10, 90));
            Assert.Equal(data, File.ReadAllBytes(dec));
            Assert.Equal(90, percent.Value);

            // The stream overload encrypts to the same kind of file, and the stream DecryptFile
            // returns the plaintext as a stream.
            var ms = new MemoryStream(Encoding.ASCII.GetBytes("MODEL\nMAC\n"));
            Assert.True(FileEncryption.EncryptFile(ms, enc, FileEncryption.ENCRYPTION_KEY));
            Assert.Equal("MODEL\nMAC\n", Encoding.ASCII.GetString(FileEncryption.DecryptFile(new MemoryStream(File.ReadAllBytes(enc)), FileEncryption.ENCRYPTION_KEY).ToArray()));
        }

        [Fact]
        public void FirmwareUpdateFileHeaderIsValidated()
        {
            string file = Path.Combine(Kit.TempDir().FullName, "fw_encrypted.cylavel");
            // Header fields: company, application, part, family, model and version; the payload is
            // 3000 zero bytes.
            File.WriteAllBytes(file, Kit.Packed(null, new[] { "CYLAVEL", "NumaView", "0845", "640", "T640", "2.1.7.99" }, new byte[3000], false));
            Assert.True(FirmwareUpdate.ValidateFirmwareUpdateFile(file, "640", "T640", true, true));
            Assert.False(FirmwareUpdate.ValidateFirmwareUpdateFile(file, "640", "T703", true, true));
            // With the last argument false, the model is not checked, so the mismatch that failed
            // above passes.
            Assert.True(FirmwareUpdate.ValidateFirmwareUpdateFile(file, "640", "T703", true, false));
            string company, app, part, family, model, version;
            Assert.True(FirmwareUpdate.ReadHeader(file, out company, out app, out part, out family, out model, out version));
            Assert.Equal("0845/640/T640/2.1.7.99", string.Join("/", part, family, model, version));
            // The third parts decide: 6 < 7 gives -1, whatever the fourth parts are.
            Assert.Equal(-1, FirmwareUpdate.CompareApplicationVersion("2.1.6.100", version));
            byte[] bytes = File.ReadAllBytes(file);
            // Flipping one bit in the file makes validation fail, although the header is
            // untouched.
            bytes[1000] ^= 0x10;
            File.WriteAllBytes(file, bytes);
            Assert.False(FirmwareUpdate.ValidateFirmwareUpdateFile(file, "640", "T640", true, true));
        }

        [Fact]
        public void TagsAreKeptInAlternateFilesAndACorruptFileIsPassedOver()
        {
            var tm = Kit.NewService();
            Kit.Tag<TagString>(tm, "SV_SERIAL_NUMBER", "SN7");
            for (int i = 0; i < 30; i++) Kit.Tag<TagDouble>(tm, "T" + i, i.ToString());
            Directory.CreateDirectory(Configuration.ConfigFolder);
            // The tag file alternates between these two names.
            string a = Configuration.Instance.GetConfigurationPath("tags_A.xml"), b = Configuration.Instance.GetConfigurationPath("tags_B.xml");
            // Deleted first so both writes start from no file.
            foreach (string f in new[] { a, b }) File.Delete(f);
            TagsManager read;
            bool exists;
            string from;
            try
            {
                string first = TagsReadWrite.WriteToFile(tm);
                tm.FindByName<TagDouble>("T3").Value = 33;
                string second = TagsReadWrite.WriteToFile(tm);
                // Two writes land in two different files; which one comes first is not fixed, so
                // the names are sorted.
                Assert.Equal(new[] { "tags_A.xml", "tags_B.xml" }, new[] { first, second }.OrderBy(f => f));
                // Ageing a leaves b as the newest file, and b is the one read.
                File.SetLastWriteTime(a, DateTime.Now.AddMinutes(-1));
                Assert.True(TagsReadWrite.ReadFromFile(out read, out exists, out from));
                Assert.Equal(b, from);
                Assert.Equal("33", read.FindByName("T3").ValueStr);

                // Editing the serial number inside b makes b unusable, so reading falls back to a,
                // which keeps SN7.
                File.WriteAllText(b, File.ReadAllText(b).Replace("\"SN7\"", "\"SN8\""));
                Assert.True(TagsReadWrite.ReadFromFile(out read, out exists, out from));
                Assert.Equal(a, from);
                Assert.Equal("SN7", read.FindByName("SV_SERIAL_NUMBER").ValueStr);

                File.WriteAllText(b, "<Tags><Tag");
                // a is made older again, which shows that the broken b is skipped even though it
                // is the newest file.
                File.SetLastWriteTime(a, DateTime.Now.AddMinutes(-1));
                Assert.True(TagsReadWrite.ReadFromFile(out read, out exists, out from));
                Assert.Equal(a, from);
            }
            finally
            {
                foreach (string f in new[] { a, b }) File.Delete(f);
            }
        }

        [Fact]
        public void ModbusCalibrationRequestsDriveTheCalibrationTags()
        {
            var tm = Kit.NewService();
            foreach (string n in new[] { "MB_ZERO_CAL_RANGE1", "MB_SPAN_CAL_RANGE1", "MB_ZERO_CAL_RANGE2", "MB_SPAN_CAL_RANGE2" }) Kit.Tag<TagBool>(tm, n, "False");
            Kit.Enum(tm, "SV_RANGE_MODE", "SINGLE", "DUAL");
            var source = Kit.Enum(tm, "CAL_SOURCE", "NONE", "REMOTE");
            var control = Kit.Enum(tm, "CONC_CAL_CONTROL", "CANCEL", "CHECK_ZERO", "CHECK_SPAN");
            var range = Kit.Enum(tm, "CAL_RANGE", "RANGE1", "RANGE2");
            // Must run after the tags exist, since it hooks the request tags created above.
            new CalibrationInterface().Initalize();

            tm.FindByName<TagBool>("MB_SPAN_CAL_RANGE1").Value = true;
            // One request sets source, range and control together.
            Assert.Equal("REMOTE/RANGE1/CHECK_SPAN", source.ValueStr + "/" + range.ValueStr + "/" + control.ValueStr);

            // a second request replaces the first, which is reset
            tm.FindByName<TagBool>("MB_ZERO_CAL_RANGE2").Value = true;
            Assert.Equal("REMOTE/RANGE2/CHECK_ZERO", source.ValueStr + "/" + range.ValueStr + "/" + control.ValueStr);
            // A second request resets the first one's flag.
            Assert.False(tm.FindByName<TagBool>("MB_SPAN_CAL_RANGE1").Value);

            tm.FindByName<TagBool>("MB_ZERO_CAL_RANGE2").Value = false;
            // Clearing the active request cancels it and returns source and range to their first
            // values.
            Assert.Equal("NONE/RANGE1/CANCEL", source.ValueStr + "/" + range.ValueStr + "/" + control.ValueStr);
        }

        [Fact]
        public void ScreenConfigurationOrdersAndHidesItemsByExpression()
        {
            var tm = Kit.NewService();
            Kit.Enum(tm, "GAS_MODE", "OFF", "ON");
            Kit.Tag<TagString>(tm, "UNIT", "PPB");
            string file = Path.Combine(Kit.TempDir().FullName, "screen.xml");
            // Sort order C, A, B, and one visibility expression each for B, C and D; the XML
            // comment is ignored.
            File.WriteAllText(file, "<Screen><SortOrder><i>C</i><i>A</i><i>B</i></SortOrder><Visibility><!-- note -->" +
                "<i TagName=\"B\" Expression=\"GAS_MODE=ON and UNIT!=ppm\"/><i TagName=\"C\" Expression=\"GAS_MODE=ON or UNIT=ppb\"/>" +
                "<i TagName=\"D\" Expression=\"GAS_MODE=ON\"/></Visibility></Screen>");
            Dictionary<string, int> order = null;
            Dictionary<string, string> hide = null;
            List<string> dependent = null, removed;
            Utility.ReadScreenConfigurationFile(file, ref order, ref hide, ref dependent);
            // Each tag named in an expression is listed once, in the order first seen.
            Assert.Equal(new[] { "GAS_MODE", "UNIT" }, dependent);

            var items = new List<string> { "A", "B", "C", "D", "E" };
            // With GAS_MODE OFF, C stays because UNIT=ppb matches PPB, B and D are hidden, and E
            // has no sort entry so it follows the sorted items.
            Assert.Equal(new[] { "C", "A", "E" }, Utility.ReorderListAndRemoveItems(items, order, hide, out removed));
            Assert.Equal(new[] { "B", "D" }, removed);
            tm.FindByName("GAS_MODE").ValueStr = "ON";
            // Once GAS_MODE is ON, B and D pass as well; the items without a sort entry keep their
            // original order after C, A and B.
            Assert.Equal(new[] { "C", "A", "B", "D", "E" }, Utility.ReorderListAndRemoveItems(items, order, hide, out removed));
            // With no tag named NO_TAG that comparison is false, and UNIT is PPB rather than ppm,
            // so the result is false whichever way and and or are grouped.
            Assert.False(new Utility.LogicalExpression("GAS_MODE=ON and NO_TAG=X or UNIT=ppm").Evaluate());
        }

        [Fact]
        public void TimeIsSyncedFromTheManualNtpServer()
        {
            var tm = Kit.NewService();
            Kit.Tag<TagBool>(tm, "TIME_SYNC", "True");
            Kit.Tag<TagBool>(tm, "TIME_SYNC_USE_MANUAL", "True");
            Kit.Tag<TagString>(tm, "MANUAL_TIME_SERVER", "127.0.0.1");
            var last = Kit.Tag<TagString>(tm, "LAST_INSTRUMENT_TIME_SYNCED", "");
            var next = Kit.Tag<TagString>(tm, "NEXT_INSTRUMENT_TIME_SYNC", "");
            var state = Kit.Enum(tm, "TIME_SYNC_STATE", "IDLE", "ACTIVE", "OK", "ERROR");
            Kit.Tag<TagBool>(tm, "TIME_SYNC_PASSING", "False");
            Kit.Tag<TagInt>(tm, "TIME_SYNC_INTERVAL", "24");
            DateTime serverTime = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);
            // The NTP server listens on the standard UDP port 123 on loopback, so that port must
            // be free.
            using (var ntp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123)))
            {
                var server = new Thread(() =>
                {
                    IPEndPoint client = null;
                    byte[] request = ntp.Receive(ref client);
                    byte[] reply = new byte[48];
                    reply[0] = 0x1C; // LI 0, version 3, server mode
                    // NTP time counts seconds from 1900-01-01 and is sent big-endian in the
                    // transmit timestamp, bytes 40 to 43.
                    uint seconds = (uint)(serverTime - new DateTime(1900, 1, 1)).TotalSeconds;
                    byte[] be = BitConverter.GetBytes(seconds).Reverse().ToArray();
                    Array.Copy(be, 0, reply, 40, 4);
                    // Answers only a client request, whose first byte is 0x1B (LI 0, version 3,
                    // client mode 3).
                    if (request[0] == 0x1B) ntp.Send(reply, 48, client);
                });
                server.Start();
                // syncTime returns only after the exchange, so the server thread can be joined
                // right after.
                Utility.TimeSyncer.syncTime();
                Assert.True(server.Join(5000));
            }
            // The platform records the time it was asked to set, converted to local time.
            Assert.Equal(serverTime.ToLocalTime(), Kit.Platform.LocalTimeSet);
            Assert.Equal("OK", state.ValueStr);
            Assert.NotEqual("ERROR", last.ValueStr);
            // The next sync is scheduled 24 hours ahead, following TIME_SYNC_INTERVAL; only the
            // date part is compared.
            Assert.Equal(DateTime.Now.AddHours(24).ToString("MM/dd/yyyy"), next.ValueStr.Substring(0, 10));

            using (new UdpClient(new IPEndPoint(IPAddress.Loopback, 123)))   // a server that does not answer
            {
                var sync = new Thread(Utility.TimeSyncer.syncTime) { IsBackground = true };
                sync.Start();
                // syncTime must give up and return within 15 s when nothing answers.
                Assert.True(sync.Join(15000));
            }
            Assert.Equal("ERROR", state.ValueStr);
        }

        [Fact]
        public void UnlicensedFactoryOptionStaysOffAndReadOnly()
        {
            var tm = Kit.NewService();
            // The option starts on, so the test can show that licensing turns it off.
            var option = Kit.Tag<TagBool>(tm, "FO_PM1", "True");
            string family = Configuration.Instance.InstrumentFamily;
            Directory.CreateDirectory(Configuration.ConfigFolder);
            try
            {
                Configuration.Instance.InstrumentFamily = "640";
                // No license is found for 640, so the unlicensed option is forced off, made
                // read-only and put in the FO group.
                FeatureLicense.UpdateLicensedFeatures();
            }
            finally
            {
                Configuration.Instance.InstrumentFamily = family;
            }
            Assert.False(option.Value);
            Assert.True(((Tag.Properties)option.GetProperties()).IsReadOnly);
            Assert.Equal(new[] { "FO" }, option.Groups);
            Assert.Empty(FeatureLicense.licenses);
        }

        /// <summary>The instrument's web API on loopback: each request is recorded; getFiles answers the named file
        /// of <paramref name="files"/> (404 when it has none), every other path answers <paramref name="status"/>.</summary>
        static HttpListener InstrumentWebApi(Dictionary<string, string> files, HttpStatusCode status, List<string> requests, out int port)
        {
            // Same free-port probe as in the report upload test.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    // Serves requests until the listener is closed; GetContext then throws, the
                    // catch ends the thread.
                    while (true)
                    {
                        HttpListenerContext ctx = listener.GetContext();
                        // Locked because the test reads the list from its own thread.
                        lock (requests) requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath);
                        string path = ctx.Request.QueryString["path"], content;
                        // Requests without a path parameter answer the status given by the caller.
                        if (path == null) ctx.Response.StatusCode = (int)status;
                        else if (files.TryGetValue(path.Split('\\', '/').Last(), out content))
                            ctx.Response.OutputStream.Write(Encoding.UTF8.GetBytes(content), 0, Encoding.UTF8.GetByteCount(content));
                        else ctx.Response.StatusCode = 404;
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }   // closed
            }) { IsBackground = true }.Start();
            // The caller's using closes the listener, which ends the serving thread.
            return listener;
        }

        /// <summary>
        /// Encodes a tag file holding only an instrument time and a marker telling which file was
        /// read.
        /// </summary>
        static string TagFile(string instrumentTime, string source)
        {
            var tm = new TagsManager();
            tm.CreateTag<TagString>("INSTRUMENT_TIME").Value = instrumentTime;
            tm.CreateTag<TagString>("SOURCE").Value = source;
            return new TagDefinitionXmlEncoder(true).EncodeTags(tm);
        }

        [Fact]
        public void RemoteSoftwareReadsTheInstrumentsTagFileWithTheNewestTime()
        {
            string download = Kit.TempDir().FullName;
            var files = new Dictionary<string, string> { { "tags_B.xml", TagFile("01/02/2020 10:00:00", "B") } };
            int port;
            using (InstrumentWebApi(files, HttpStatusCode.OK, new List<string>(), out port))
            {
                // only one of the alternate files: it is read, and the missing one is no file
                Assert.False(MelsaRa.Utility.ReadFileFromInstrument("127.0.0.1", port, @"\Hard Disk\Configuration", download, "tags_A.xml"));
                // B is the only file present, so its tags are read.
                Assert.Equal("B", MelsaRa.Utility.ReadTagsManagerFromFile("127.0.0.1", port, download).FindByName("SOURCE").ValueStr);
                // both: the one without a time gives way
                files["tags_A.xml"] = TagFile("", "A");
                // B still wins: it has a time and A's is empty.
                Assert.Equal("B", MelsaRa.Utility.ReadTagsManagerFromFile("127.0.0.1", port, download).FindByName("SOURCE").ValueStr);
            }
        }

        [Fact]
        public void RemoteFirmwareUpdateStopsAtAChunkTheInstrumentDoesNotAccept()
        {
            string firmware = Path.Combine(Kit.TempDir().FullName, "fw.cylavel");
            // 40000 zero bytes, two chunks by the test's count.
            File.WriteAllBytes(firmware, new byte[40000]);   // two chunks
            var requests = new List<string>();
            var events = new List<string>();
            int port;
            // Every call without a path is answered 202 Accepted.
            using (InstrumentWebApi(new Dictionary<string, string>(), HttpStatusCode.Accepted, requests, out port))
            {
                var update = new MelsaRa.Utility.FirmwareUpdateRemote();
                EventHandler<MelsaRa.Utility.FirmwareUpdateRemote.RemoteFirmwareUpdateEventArgs> record = (s, e) => { lock (events) events.Add(e.Action); };
                update.OnRemoteFirmwareUpdateFirmwareSendError += record;
                update.OnRemoteFirmwareUpdateFirmwareSendComplete += record;
                update.OnRemoteFirmwareUpdateRestartingInstrument += record;
                update.performRemoteFirmwareUpdate("127.0.0.1", port, firmware, "640", "640", "1.2.3");
                Assert.True(Kit.WaitFor(() => { lock (events) return events.Count > 0; }, 10));
                // Waits a further second so that any later request or event would be caught.
                Thread.Sleep(1000);
                lock (events) Assert.Equal(new[] { MelsaRa.Utility.FirmwareUpdateRemote.FIRMWARE_SEND_ERROR_ENCOUNTERED }, events);
                // Only the first chunk was posted; the second was never sent.
                lock (requests) Assert.Equal(new[] { "POST /api/putFirmware" }, requests);
            }
        }

        [Fact]
        public void RemoteSoftwareProbeOfAnInstrumentThatAbortsTheConnectionReturns()
        {
            // Accepts one connection and aborts it.
            var instrument = new TcpListener(IPAddress.Loopback, 0);
            instrument.Start();
            new Thread(() =>
            {
                Socket client = instrument.AcceptSocket();
                client.LingerState = new LingerOption(true, 0);   // too many clients: abort
                client.Close();
            }) { IsBackground = true }.Start();
            try
            {
                // Record.Exception returns null when the call throws nothing.
                Assert.Null(Record.Exception(() => MelsaRa.Utility.AreThereTooManyRemoteClientsOnInstrument("127.0.0.1", ((IPEndPoint)instrument.LocalEndpoint).Port)));
            }
            finally
            {
                instrument.Stop();
            }
        }
    }
}
