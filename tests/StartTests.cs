/*
 * Starts the instrument host on the NullDriver, as start.sh installs it, and checks behaviour
 * across starts and stops. It covers remote tag access, persistence of settings but not states,
 * messaging between client and server, language pack installation with culture selection, and
 * localized strings. InstallInstrument and WaitFor are shared by the start tests. Several tests
 * change process-wide state (Configuration.Instance, thread cultures, registry values) and put it
 * back in finally blocks.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Cylavel;
using Cylavel.Common;
using Cylavel.Common.Messaging;
using Cylavel.DataLogger;
using Cylavel.Library.Localization;
using Cylavel.Library.Service;
using Cylavel.Tags;
using Cylavel.Tags.Remoting;
using Microsoft.Win32;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters here because they share
    /// Configuration.Instance, the registry and the datalog engine.
    /// </summary>
    [Collection("Configuration")]
    public class StartTests
    {
        static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 50 times at 100 ms, about five seconds, then returns a final check.
            // Callers that ignore the result only wait.
            for (int i = 0; i < 50 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        // installs the NullDriver and its tag set as start.sh does
        static Configuration InstallInstrument()
        {
            Configuration.applicationType = Configuration.ApplicationType.INSTRUMENT;
            Configuration conf = Configuration.Instance;
            Configuration.InitializeApplicationFolders();
            File.Copy(Path.Combine("NullDriver", conf.InstrumentDriver), Path.Combine(Configuration.DriverFolder, conf.InstrumentDriver), true);
            File.Copy(Path.Combine("NullDriver", conf.XmlTags), conf.GetConfigurationPath(conf.XmlTags), true);
            return conf;
        }

        // the value of each tag in a tags.xml text but the clock's
        static string[] Values(string xml)
        {
            // Captures a Tag element's name and its Value attribute, which must come after Name in
            // the same element. INSTRUMENT_TIME is dropped because the clock differs on every
            // stop.
            return Regex.Matches(xml, "<Tag type=\"\\w+\" Name=\"([^\"]+)\"[^>]* Value=\"([^\"]*)\"").Cast<Match>()
                .Where(m => m.Groups[1].Value != "INSTRUMENT_TIME").Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value).ToArray();
        }

        [Fact]
        public void InstrumentModeServesTheDriversTagsToARemoteHmi()
        {
            Configuration conf = InstallInstrument();

            using (Program.Host host = Program.Host.StartInstrument(new string[0]))
            {
                var rs = conf.TagRemoteService;
                // The client joins the configured update group, port and TTL for values, and the
                // control address and port for writes.
                var client = new RemoteTagClient(IPAddress.Parse(rs.TagUpdateGroup), rs.TagUpdatePort, rs.TagUpdateTTL, IPAddress.Parse(rs.TagControlIp), rs.TagControlPort);
                client.Connect(true);
                try
                {
                    Assert.Equal("STANDBY", client.Tags.FindByName("INST_MODE").ValueStr);
                    ITag time = client.Tags.FindByName("INSTRUMENT_TIME");
                    string first = time.ValueStr;
                    // The clock changing within the wait shows updates keep flowing, not just the
                    // first snapshot.
                    Assert.True(WaitFor(() => time.ValueStr != first), "the instrument clock reaches the remote HMI");

                    client.Tags.FindByName("ACTIVE_SEQUENCE_NAME").ValueStr = "SEQ 1";
                    Assert.True(WaitFor(() => host.Tags.FindByName("ACTIVE_SEQUENCE_NAME").ValueStr == "SEQ 1"), "the remote write reaches the instrument");
                }
                finally
                {
                    client.Close();
                }
            }
        }

        [Fact]
        public void ARestartKeepsTheSettingsOfThePeriodicallyFlushedTagSetAndResetsTheRest()
        {
            Configuration conf = InstallInstrument();
            // A one-second flush period lets the periodic flush happen inside WaitFor's five
            // seconds; it is set back to 600 in finally.
            conf.TagsPersistence_sec = 1;
            try
            {
                using (Program.Host host = Program.Host.StartInstrument(new string[0]))
                {
                    host.Tags.FindByName("SV_DAS_HOLD_OFF").ValueStr = "20";         // a setting (non-volatile)
                    host.Tags.FindByName("ACTIVE_SEQUENCE_NAME").ValueStr = "SEQ 1";  // a state (volatile)
                    Assert.True(WaitFor(() => host.Tags.FindByName("TAGS_FLUSH_STATE").ValueStr == "SUCCESS"), "the start flushes the tag set every TagsPersistence_sec");
                }

                using (Program.Host host = Program.Host.StartInstrument(new string[0]))
                {
                    Assert.Equal("20", host.Tags.FindByName("SV_DAS_HOLD_OFF").ValueStr);
                    // The volatile state comes back empty on the next start, while the setting
                    // keeps its value.
                    Assert.Equal("", host.Tags.FindByName("ACTIVE_SEQUENCE_NAME").ValueStr);
                    WaitFor(() => DatalogEngine.Instance.State == DatalogEngine.ENGINE_STATE.RUNNING);   // the process's one datalog engine stops only once running
                }
            }
            finally
            {
                conf.TagsPersistence_sec = 600;
            }
        }

        [Fact]
        public void ASettingChangedJustBeforeANormalStopIsThereAtTheNextStart()
        {
            InstallInstrument();
            using (Program.Host host = Program.Host.StartInstrument(new string[0]))
            {
                // Changed and then stopped right away, so only the stop's own save can carry the
                // value into the next start.
                host.Tags.FindByName("SV_DAS_HOLD_OFF").ValueStr = "25";   // long before the periodic flush
                WaitFor(() => DatalogEngine.Instance.State == DatalogEngine.ENGINE_STATE.RUNNING);
            }
            using (Program.Host host = Program.Host.StartInstrument(new string[0]))
            {
                Assert.Equal("25", host.Tags.FindByName("SV_DAS_HOLD_OFF").ValueStr);
                WaitFor(() => DatalogEngine.Instance.State == DatalogEngine.ENGINE_STATE.RUNNING);
            }
        }

        class Ping : MessageBase<Ping>
        {
            public Ping() : base(1, 0) { }
            public byte[] Data = new byte[0];
            /// <summary>
            /// The message body maps straight onto Data in both directions.
            /// </summary>
            protected override byte[] Content { get { return Data; } set { Data = value; } }
        }

        [Fact]
        public void MessagesTravelBetweenClientAndServerThroughThePlatformQueues()
        {
            CylavelServiceLocator service = CylavelServiceLocator.Instance;
            service.Platform = new DesktopPlatform();
            byte[] reply = null;
            // Server and client meet on the same queue name, and the client identifies itself as
            // 7.
            using (var server = new BiDirectionalMessageServer(service, "numaview-test"))
            using (var client = new BiDirectionalMessageClient(service, "numaview-test", 7))
            {
                // The server answers the sender with the bytes reversed, so 1,2,3 comes back as
                // 3,2,1.
                server.Dispatcher.AddSupportedMessage(new Ping(), m => server.Send(m.Source, new Ping { Data = m.Data.Reverse().ToArray() }));
                client.Dispatcher.AddSupportedMessage(new Ping(), m => reply = m.Data);
                client.Send(new Ping { Source = 7, Data = new byte[] { 1, 2, 3 } });
            }
            // Checked after both ends are disposed, so the round trip has to have completed by
            // then.
            Assert.Equal(new byte[] { 3, 2, 1 }, reply);
        }

        [Fact]
        public void TheStartInstallsTheChosenLanguagePackOnceAndSetsTheCultureOfTheCurrentLanguage()
        {
            var platform = new DesktopPlatform();
            string pack = Path.Combine(platform.GetPathToLanguagesFolder(), "Francais.tapilpk"), strings = Path.Combine(Configuration.LocalizationFolder, "Cylavel.Local.Test.bin");
            byte[] content = new byte[3000];
            // Seeding the generator with 1 makes the content the same on every run.
            new Random(1).NextBytes(content);
            var zip = new MemoryStream();
            using (var z = new Ionic.Zip.ZipFile())
            {
                z.AddEntry("Cylavel.Local.Test.bin", content);
                z.Save(zip);
            }
            // The zip is wrapped as a Francais language pack in the platform's languages folder.
            File.WriteAllBytes(pack, Kit.Packed(1, new[] { "NullDriver", "Francais", "fr-FR", "2026/01/02 12:00:00" }, zip.ToArray(), true));
            string[] names = { "Current Language", "Next Language", "Copy Language Pack" };
            var key = Registry.LocalMachine.CreateSubKey(@"CYLAVEL\NumaView");
            // The three registry values are saved here and restored in finally, or deleted if they
            // did not exist.
            object[] before = names.Select(n => key.GetValue(n)).ToArray();
            key.Close();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            Configuration conf = InstallInstrument();
            string path = conf.GetConfigurationPath(conf.XmlTags);
            // Each run waits for the datalog engine before stopping and returns CAL1_FLOW_RANGE as
            // read under the current culture.
            Func<double> startAndStop = () =>
            {
                using (Program.Host host = Program.Host.StartInstrument(new string[0]))
                {
                    WaitFor(() => DatalogEngine.Instance.State == DatalogEngine.ENGINE_STATE.RUNNING);
                    return host.Tags.FindByName<TagDouble>("CAL1_FLOW_RANGE").Value;
                }
            };
            startAndStop();   // tags.xml as the stop writes it
            string[] written = Values(File.ReadAllText(path));
            Func<LanguageRegistry.REGISTRY_KEY_VALUE_NAME, string> read = name => { string value; LanguageRegistry.Read(name, out value); return value; };
            try
            {
                LanguageRegistry.Write(new[] {   // as USB > Language leaves it
                    new LanguageRegistry.RegistryKeyValuePair(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.CURRENT_LANGUAGE, "en-US"),
                    new LanguageRegistry.RegistryKeyValuePair(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.NEXT_LANGUAGE, "fr-FR"),
                    new LanguageRegistry.RegistryKeyValuePair(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.COPY_LANGUAGE_PACK, bool.TrueString) });
                // The copy flag being set makes the pack's strings file land in the localization
                // folder, with the next language becoming current and the flag cleared.
                Program.ChangeLanguage(platform);
                Assert.Equal(content, File.ReadAllBytes(strings));
                Assert.Equal("fr-FR", read(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.CURRENT_LANGUAGE));
                Assert.Equal(bool.FalseString, read(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.COPY_LANGUAGE_PACK));
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal(0.1, startAndStop());   // a comma-decimal language: the tag set keeps its numbers
                // Tag values written under the comma-decimal culture match those from the first
                // stop.
                Assert.Equal(written, Values(File.ReadAllText(path)));

                File.Delete(strings);   // the next start: nothing to copy
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                // The flag is now false, so nothing is copied. The culture is still set from the
                // current language in the registry.
                Program.ChangeLanguage(platform);
                Assert.False(File.Exists(strings));
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                key = Registry.LocalMachine.CreateSubKey(@"CYLAVEL\NumaView");
                for (int i = 0; i < names.Length; i++)
                    if (before[i] == null) key.DeleteValue(names[i], false); else key.SetValue(names[i], before[i]);
                key.Close();
                File.Delete(pack);
                File.Delete(strings);
            }
        }

        [Fact]
        public void RequiredStringsComeFromTheShippedResourceAssemblies()
        {
            Assert.Equal("No network interface", Localizer.GetRequiredString("NoNetworkInterface"));
            // Assert.Throws requires exactly Exception, not a subclass.
            Assert.Throws<Exception>(() => Localizer.GetRequiredString("NoSuchKey"));
        }

        [Fact]
        public void NoEnglishStringRepeatsItsKeyAsAPlaceholder()
        {
            Localizer.GetString("Status");     // loaded on the default family
            // Reads the private static resource manager behind Localizer through reflection, after
            // the load above.
            var common = (CylavelResourceManager)typeof(Localizer).GetField("common", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (DictionaryEntry entry in common.Generic.GetResourceSet(CultureInfo.InvariantCulture, true, true))
            {
                string text = ((string)entry.Value).ToLowerInvariant();
                // Flags any English text ending in a word such as " msg" or " title", and names
                // the offending key and value in the failure.
                Assert.False(new[] { " msg", " info", " help", " title", " symbol", " shadow" }.Any(text.EndsWith), entry.Key + "=" + entry.Value);
            }
        }
    }
}
