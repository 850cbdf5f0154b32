/*
 * Exercises remote tag exchange over real sockets, with the groups, ports and TTLs read from
 * Configuration. WithPair builds an instrument tag set, opens a RemoteTagServer on it, sets
 * PUMP_SPEED to 42, connects a RemoteTagClient, passes both tag sets and the client to the test,
 * and then closes the client before the server. Asserts that follow a change without WaitFor
 * expect it to arrive by the time the call returns; WaitFor covers changes that arrive later. The
 * last tests cover the multicast trace listener and client, and the UDP debug handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Cylavel.Common;
using Cylavel.Common.Logger;
using Cylavel.Tags;
using Cylavel.Tags.Remoting;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>
    /// The instrument's RemoteTagServer and the HMI's RemoteTagClient as a pair, on the addresses of cylavel.xml.
    /// </summary>
    [Collection("Configuration")]
    public class RemotingTests
    {
        /// <summary>
        /// This polls up to 100 times at 50 ms, about 5 seconds, then checks once more for the
        /// result.
        /// </summary>
        static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
            return done();
        }

        /// <summary>
        /// A private instance field is read by reflection so the tests can check receive threads
        /// after Close.
        /// </summary>
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
        }

        // Tags get their Description through the setter (here and for tags the instrument registers from the HMI):
        // the Localizer resources are not shipped yet.
        static T Described<T>(T tag) where T : Tag
        {
            tag.Description = "TAG_DESC_" + tag.Name;
            return tag;
        }

        static TagsManager InstrumentTags()
        {
            var tm = new TagsManager();
            // Group holds a comma-separated list, which the client must receive as it stands.
            Described(tm.CreateTag<TagInt>("PUMP_SPEED", new TagInt.Properties { Units = "rpm", Group = "PUMP,SERVICE" }));
            Described(tm.CreateTag<TagDouble>("O3_CONC", new TagDouble.Properties { Units = "ppb" }));
            Described(tm.CreateTag<TagBool>("PUMP_ON"));
            Described(tm.CreateTag<TagString>("SERIAL"));
            var mode = new TagEnum.Properties();
            // SPAN carries a description and a parameter, so the test can check that enum item
            // details travel as well as names.
            mode.Enums = new List<EnumItem> { new EnumItem("STANDBY"), new EnumItem("SPAN") { Description = "span gas", Param = "2" } };
            Described(tm.CreateTag<TagEnum>("MODE", mode));
            // Tags created on the instrument after this point, including ones the HMI registers,
            // get their description set on the instrument side.
            tm.OnCreateTag += (s, e) => ((Tag)e.Tag).Description = "registered on the instrument";
            return tm;
        }

        static void WithPair(Action<TagsManager, TagsManager, RemoteTagClient> test)
        {
            var cfg = Configuration.Instance.TagRemoteService;
            var server = new RemoteTagServer(InstrumentTags(), IPAddress.Parse(cfg.TagUpdateGroup), cfg.TagUpdatePort,
                cfg.TagUpdateTTL, cfg.TagControlPort, IPAddress.Any);
            var client = new RemoteTagClient(IPAddress.Parse(cfg.TagUpdateGroup), cfg.TagUpdatePort, cfg.TagUpdateTTL,
                IPAddress.Parse(cfg.TagControlIp), cfg.TagControlPort);
            server.Open();
            try
            {
                // The value is set before Connect, so the client must get 42 in its initial load
                // rather than as an update.
                server.TagsManager.FindByName<TagInt>("PUMP_SPEED").Value = 42;
                client.Connect(true);
                test(server.TagsManager, (TagsManager)client.Tags, client);
            }
            finally
            {
                client.Close();
                server.Close();
            }
        }

        [Fact]
        public void ClientReceivesEveryDefinitionAndValue()
        {
            WithPair((server, hmi, client) =>
            {
                // Both sides must hold the same number of tags, and each tag must match on type,
                // id, units, group and value text.
                Assert.Equal(server.Tags.Length, hmi.Tags.Length);
                foreach (Tag s in server.Tags)
                {
                    var c = (Tag)hmi.FindByName(s.Name);
                    Assert.Equal(new object[] { s.TagType, s.TagID, s.Units, s.Group, s.ValueStr },
                                 new object[] { c.TagType, c.TagID, c.Units, c.Group, c.ValueStr });
                }
                Assert.Equal("42", hmi["PUMP_SPEED"].ValueStr);
                var span = hmi.FindByName<TagEnum>("MODE").Enums.Single(e => e.Name == "SPAN");
                Assert.Equal(new[] { "span gas", "2" }, new[] { span.Description, span.Param });
            });
        }

        [Fact]
        public void ValuesTravelBothWays()
        {
            WithPair((server, hmi, client) =>
            {
                server.FindByName<TagDouble>("O3_CONC").Value = 12.5;
                // A server-side change reaches the client asynchronously, so the test polls for
                // it.
                Assert.True(WaitFor(() => hmi.FindByName<TagDouble>("O3_CONC").Value == 12.5));

                hmi.FindByName<TagEnum>("MODE").Value = new EnumItem("SPAN");
                // A value set on the HMI is on the server when the setter returns, and it later
                // comes back to the HMI's copy.
                Assert.Equal("SPAN", server["MODE"].ValueStr);
                Assert.True(WaitFor(() => hmi["MODE"].ValueStr == "SPAN"));
            });
        }

        [Fact]
        public void PropertiesTravelBothWays()
        {
            WithPair((server, hmi, client) =>
            {
                ((Tag)server["PUMP_SPEED"]).Units = "Hz";
                Assert.True(WaitFor(() => ((Tag)hmi["PUMP_SPEED"]).Units == "Hz"));

                ((Tag)hmi["SERIAL"]).HmiLabel = "Serial number";
                // A property set on the HMI is expected on the server at once, without waiting.
                Assert.Equal("Serial number", ((Tag)server["SERIAL"]).HmiLabel);
            });
        }

        [Fact]
        public void CreationAndDeletionTravelBothWays()
        {
            WithPair((server, hmi, client) =>
            {
                server.RegisterTag(Described(new TagInt("FLOW")));
                Assert.True(WaitFor(() => hmi.TagExists("FLOW")));
                // A tag the server creates reaches the HMI with the same TagID.
                Assert.Equal(server["FLOW"].TagID, hmi["FLOW"].TagID);

                hmi.RegisterTag(Described(new TagBool("VALVE")));
                // A tag the HMI registers exists on the server immediately, and its copy on the
                // HMI must carry the server's TagID.
                Assert.True(server.TagExists("VALVE"));
                Assert.True(WaitFor(() => hmi.TagExists("VALVE")));
                Assert.Equal(server["VALVE"].TagID, hmi["VALVE"].TagID);

                hmi.RemoveTag(hmi["FLOW"]);
                // Removal from the HMI reaches the server at once, while removal on the server
                // reaches the HMI only asynchronously.
                Assert.False(server.TagExists("FLOW"));
                server.RemoveTag(server["VALVE"]);
                Assert.True(WaitFor(() => !hmi.TagExists("FLOW") && !hmi.TagExists("VALVE")));
            });
        }

        [Fact]
        public void TagControlCommandsAnswerWithTheirStatus()
        {
            WithPair((server, hmi, client) =>
            {
                var def = new GetTagDefinition(server["MODE"].TagID);
                client.TagControlClient.SendCommand(def);
                // SendCommand fills in the command object, which then holds the requested tag's
                // definition.
                Assert.Equal("MODE", def.Tag.Name);

                var e1 = Assert.Throws<ApplicationException>(() => client.TagControlClient.SendCommand(new GetTagValue(999)));
                var e2 = Assert.Throws<ApplicationException>(() => client.TagControlClient.SendCommand(new GetTagDefinition(999)));
                var e3 = Assert.Throws<ApplicationException>(() => client.TagControlClient.SendCommand(new GetSystemInfo()));
                // Each of these commands is expected to throw ApplicationException with the same
                // "Command FAILED!" message.
                Assert.All(new[] { e1, e2, e3 }, e => Assert.Equal("Command FAILED!", e.Message));
            });
        }

        [Fact]
        public void CloseEndsBothSides()
        {
            MulticastTagClient multicast = null;
            WithPair((server, hmi, client) => multicast = client.MulticastTagClient);
            // After WithPair has closed both sides, the multicast client's receive thread must
            // have ended.
            Assert.False(((Thread)Field(multicast, "_rxThread")).IsAlive);
            var listener = new TcpListener(IPAddress.Any, Configuration.Instance.TagRemoteService.TagControlPort);
            // TcpListener.Start throws SocketException if the port is still in use, so this passes
            // only if the server released its control port.
            listener.Start();
            listener.Stop();
        }

        [Fact]
        public void SystemLogLineReachesTheTraceClient()
        {
            var cfg = Configuration.Instance.SystemLog;
            var lines = new List<string>();
            var group = IPAddress.Parse(cfg.MulticastGroup);
            var reader = new MulticastTraceClient(null, IPAddress.Loopback, group, cfg.MulticastPort, cfg.MulticastTTL);
            reader.OnNewTrace += (s, e) => { lock (lines) lines.Add(e.Trace); };
            var sender = new MulticastTraceListener("instrument", IPAddress.Loopback, group, cfg.MulticastPort, cfg.MulticastTTL);
            reader.Open();
            sender.Open();
            Trace.Listeners.Add(sender);
            try
            {
                Trace.WriteLine("pump started", "INFO");
                // The received trace line is the sender name, the category and the message, joined
                // by colons and followed by a newline.
                Assert.True(WaitFor(() => { lock (lines) return lines.Contains("instrument:INFO: pump started" + Environment.NewLine); }));
            }
            finally
            {
                Trace.Listeners.Remove(sender);
                sender.Close();
                reader.Close();
            }
            // Closing the reader must also end its receive thread.
            Assert.False(((Thread)Field(reader, "_rxThread")).IsAlive);
        }

        [Fact]
        public void UdpDebugHandlerAnswersSubscribers()
        {
            var debug = new UDPDebugHandler("test");
            // The subscriber listens on loopback port 3501 and sends its SUB and UNS requests to
            // the handler on port 3500.
            using (var sub = new UdpClient(new IPEndPoint(IPAddress.Loopback, 3501)))
            {
                // The 2 s receive timeout turns a missing datagram into a SocketException rather
                // than a hang.
                sub.Client.ReceiveTimeout = 2000;
                var from = new IPEndPoint(IPAddress.Any, 0);
                sub.Send(Encoding.ASCII.GetBytes("SUB"), 3, new IPEndPoint(IPAddress.Loopback, 3500));
                // The pause gives the handler time to process the subscription before it writes.
                Thread.Sleep(1500);
                debug.WriteLine("hello");
                // Only the line's ending is checked; the text before the comma is not.
                Assert.EndsWith(", hello\n", Encoding.ASCII.GetString(sub.Receive(ref from)));

                sub.Send(Encoding.ASCII.GetBytes("UNS"), 3, new IPEndPoint(IPAddress.Loopback, 3500));
                Thread.Sleep(1500);
                debug.WriteLine("gone");
                // After UNS no datagram arrives, so Receive times out and throws.
                Assert.Throws<SocketException>(() => sub.Receive(ref from));
            }
            // The handler's worker thread must be a background thread, so it does not keep the
            // process alive.
            Assert.True(((Thread)Field(debug, "m_taskThread")).IsBackground);
        }
    }
}
