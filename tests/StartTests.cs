using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Cylavel;
using Cylavel.Common;
using Cylavel.Common.Messaging;
using Cylavel.Library.Service;
using Cylavel.Tags.Remoting;
using Xunit;

namespace NumaView.Tests
{
    [Collection("Configuration")]
    public class StartTests
    {
        static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 50 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void InstrumentModeServesTheDriversTagsToARemoteHmi()
        {
            // install the NullDriver and its tag set as start.sh does
            Configuration.applicationType = Configuration.ApplicationType.INSTRUMENT;
            Configuration conf = Configuration.Instance;
            Configuration.InitializeApplicationFolders();
            File.Copy(Path.Combine("NullDriver", conf.InstrumentDriver), Path.Combine(Configuration.DriverFolder, conf.InstrumentDriver), true);
            File.Copy(Path.Combine("NullDriver", conf.XmlTags), conf.GetConfigurationPath(conf.XmlTags), true);

            using (Program.Host host = Program.Host.StartInstrument(new string[0]))
            {
                var rs = conf.TagRemoteService;
                var client = new RemoteTagClient(IPAddress.Parse(rs.TagUpdateGroup), rs.TagUpdatePort, rs.TagUpdateTTL, IPAddress.Parse(rs.TagControlIp), rs.TagControlPort);
                client.Connect(true);
                try
                {
                    Assert.Equal("STANDBY", client.Tags.FindByName("INST_MODE").ValueStr);
                    ITag time = client.Tags.FindByName("INSTRUMENT_TIME");
                    string first = time.ValueStr;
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

        class Ping : MessageBase<Ping>
        {
            public Ping() : base(1, 0) { }
            public byte[] Data = new byte[0];
            protected override byte[] Content { get { return Data; } set { Data = value; } }
        }

        [Fact]
        public void MessagesTravelBetweenClientAndServerThroughThePlatformQueues()
        {
            CylavelServiceLocator service = CylavelServiceLocator.Instance;
            service.Platform = new DesktopPlatform();
            byte[] reply = null;
            using (var server = new BiDirectionalMessageServer(service, "numaview-test"))
            using (var client = new BiDirectionalMessageClient(service, "numaview-test", 7))
            {
                server.Dispatcher.AddSupportedMessage(new Ping(), m => server.Send(m.Source, new Ping { Data = m.Data.Reverse().ToArray() }));
                client.Dispatcher.AddSupportedMessage(new Ping(), m => reply = m.Data);
                client.Send(new Ping { Source = 7, Data = new byte[] { 1, 2, 3 } });
            }
            Assert.Equal(new byte[] { 3, 2, 1 }, reply);
        }

        [Fact]
        public void RequiredStringsComeFromTheShippedResourceAssemblies()
        {
            Assert.Equal("No network interface", Localizer.GetRequiredString("NoNetworkInterface"));
            Assert.Throws<Exception>(() => Localizer.GetRequiredString("NoSuchKey"));
        }

        [Fact]
        public void NoEnglishStringRepeatsItsKeyAsAPlaceholder()
        {
            Localizer.GetString("Status");     // loaded on the default family
            var common = (CylavelResourceManager)typeof(Localizer).GetField("common", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (DictionaryEntry entry in common.Generic.GetResourceSet(CultureInfo.InvariantCulture, true, true))
            {
                string text = ((string)entry.Value).ToLowerInvariant();
                Assert.False(new[] { " msg", " info", " help", " title", " symbol", " shadow" }.Any(text.EndsWith), entry.Key + "=" + entry.Value);
            }
        }
    }
}
