// Stand-in for the instrument's hardware and native firmware (a device, not rebuilt): the driver
// Cylavel.Instruments.NullDriver that cylavel.xml names. It owns the instrument's TagsManager, into which the program
// loads the tag set (tags.xml beside this file, installed as ConfigFolder/tags.xml, in the project's own tag XML
// format); it reports its native tags, keeps INSTRUMENT_TIME ticking, prints each tag write it receives so that a run shows a command
// arrived, answers a TAGS_FLUSH_CONTROL=FLUSH request by writing the tag set back to tags.xml, and answers each
// TABLE_EDIT_CONTROL command of the table handshake (LITableSync) with BUSY and then its done state, and each select or
// config command on its sequences, steps, levels, Hessen gases and cylinder ports (SEQUENCE_/STEP_/LEVEL_/HESSEN_GAS_
// SELECT_/CONFIG_ CONTROL, PORT_CONFIG_CONTROL) with its done state in the matching _STATE tag. It keeps the one sequence,
// step and level its tag set holds, and a Hessen gas list (at first the HESSEN_GAS_COUNT entries of the tag set's gas),
// whose entry it shows on a select. It answers REFRESH_INSTRUMENT_SETTINGS with the figures of the computer it runs on,
// read at that moment: runtime, memory, the run folder's disk, the first network card. It measures and computes nothing else.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using OpenNETCF.Net.NetworkInformation;

namespace Cylavel.Instruments
{
    public class NullDriver : IInstrument, IDisposable
    {
        private readonly TagsManager _tags;
        private Timer _clock;

        public NullDriver(ICylavelService service)
        {
            Service = service;
            _tags = new TagsManager(this);
            _tags.OnTagValueChanged += (s, e) =>
            {
                if (e.Tag.Name != "INSTRUMENT_TIME")
                    Console.WriteLine("NullDriver: {0} = {1}", e.Tag.Name, e.Tag.ValueStr);
                if (e.Tag.Name == "TAGS_FLUSH_CONTROL" && e.Tag.ValueStr == "FLUSH")
                    flushTags();
                if (e.Tag.Name == "TABLE_EDIT_CONTROL")
                    answerTableEdit(e.Tag.ValueStr);
                if (e.Tag.Name == "HESSEN_GAS_SELECT_CONTROL" || e.Tag.Name == "HESSEN_GAS_CONFIG_CONTROL")
                    editHessenGases(e.Tag.Name, e.Tag.ValueStr);
                if (Array.IndexOf(ConfigControls, e.Tag.Name) >= 0)
                    answerConfig(e.Tag.Name, e.Tag.ValueStr);
                if (e.Tag.Name == "REFRESH_INSTRUMENT_SETTINGS" && e.Tag.ValueStr == "True")
                    refreshSettings();
            };
            _clock = new Timer(tick, null, 0, 1000);
        }

        public ICylavelService Service { get; private set; }
        public string InstrumentType { get { return "NullDriver"; } }
        public bool IsRunning { get { return _clock != null; } }
        public ITagsManager Tags { get { return _tags; } }

        // the device reports its native (read-only) tags: the clock each second, the others as they are
        private void tick(object state)
        {
            foreach (Tag t in _tags)
            {
                if (t.Name == "INSTRUMENT_TIME")
                    t.RemotingServerSetValue(true, DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), DateTime.Now);
                else if (t.IsNative && !t.IsValueValid)
                    t.RemotingServerSetValue(true, t.ValueStr, DateTime.Now);
            }
        }

        // the instrument keeps its tag set in ConfigFolder/tags.xml: write it when asked to flush
        private void flushTags()
        {
            Configuration conf = Configuration.Instance;
            File.WriteAllText(conf.GetConfigurationPath(conf.XmlTags), new TagDefinitionXmlEncoder(true).EncodeTags(_tags));
            _tags.FindByName("TAGS_FLUSH_STATE").ValueStr = "SUCCESS";
            _tags.FindByName("TAGS_FLUSH_CONTROL").ValueStr = "IDLE";
        }

        // the done state of each table-handshake command
        private static readonly Dictionary<string, string> TableEditDone = new Dictionary<string, string>
        {
            { "IDLE", "IDLE" }, { "SELECT_TABLE", "SELECTED" }, { "LOAD_TABLE", "LOADED" },
            { "CLEAR_TABLE", "CLEARED" }, { "SAVE_POINT", "SAVED" }, { "SAVE_TABLE", "SAVED" },
        };

        private void answerTableEdit(string command)
        {
            Tag state = (Tag)_tags.FindByName("TABLE_EDIT_STATE");
            state.RemotingServerSetValue(true, "BUSY", DateTime.Now);
            state.RemotingServerSetValue(true, TableEditDone[command], DateTime.Now);
        }

        // the select and config commands on sequences, steps, levels, Hessen gases and cylinder ports, and the done state of each
        private static readonly string[] ConfigControls =
        {
            "SEQUENCE_SELECT_CONTROL", "SEQUENCE_CONFIG_CONTROL", "STEP_SELECT_CONTROL", "STEP_CONFIG_CONTROL",
            "LEVEL_SELECT_CONTROL", "LEVEL_CONFIG_CONTROL", "HESSEN_GAS_SELECT_CONTROL", "HESSEN_GAS_CONFIG_CONTROL",
            "PORT_CONFIG_CONTROL",
        };

        private static readonly Dictionary<string, string> ConfigDone = new Dictionary<string, string>
        {
            { "IDLE", "NONE" }, { "APPLY", "APPLIED" }, { "INSERT", "INSERTED" }, { "DELETE", "DELETED" },
            { "INSERTBEFORE", "INSERTED" }, { "INSERTAFTER", "INSERTED" },
        };

        private void answerConfig(string control, string command)
        {
            Tag state = (Tag)_tags.FindByName(control.Replace("_CONTROL", "_STATE"));
            state.RemotingServerSetValue(true, ConfigDone[command], DateTime.Now);
        }

        // the Hessen gas list: each entry the values of these tags; a select shows the selected entry in them, an apply keeps
        // them in it, an insert adds them as a new entry before or after it, a delete removes it
        private static readonly string[] HessenGasTags = { "HESSEN_GAS_NAME", "HESSEN_GAS_ID", "HESSEN_GAS_RANGE", "HESSEN_GAS_REPORTED" };
        private List<string[]> _hessenGases;

        private void editHessenGases(string control, string command)
        {
            TagInt count = _tags.FindByName<TagInt>("HESSEN_GAS_COUNT");
            int select = _tags.FindByName<TagInt>("HESSEN_GAS_SELECT").Value;
            string[] entry = Array.ConvertAll(HessenGasTags, n => _tags.FindByName(n).ValueStr);
            if (_hessenGases == null)
                _hessenGases = new List<string[]>(Enumerable.Repeat(entry, count.Value));
            if (control == "HESSEN_GAS_SELECT_CONTROL" && command == "APPLY")
            {
                for (int i = 0; i < HessenGasTags.Length; i++)
                    ((Tag)_tags.FindByName(HessenGasTags[i])).RemotingServerSetValue(true, _hessenGases[select][i], DateTime.Now);
            }
            else if (control == "HESSEN_GAS_CONFIG_CONTROL" && command == "APPLY")
                _hessenGases[select] = entry;
            else if (command == "INSERTBEFORE" || command == "INSERTAFTER")
                _hessenGases.Insert(Math.Min(command == "INSERTAFTER" ? select + 1 : select, _hessenGases.Count), entry);
            else if (command == "DELETE")
                _hessenGases.RemoveAt(select);
            count.RemotingServerSetValue(true, _hessenGases.Count.ToString(), DateTime.Now);
        }

        // the system and network information: this computer's, read when asked for
        private void refreshSettings()
        {
            ICylavelPlatform platform = Service.Platform;
            ulong free, total, totalFree;
            platform.GetDiskFreeSpace(Configuration.RootFolder, out free, out total, out totalFree);
            Dictionary<string, string> values = new Dictionary<string, string>
            {
                { "OS_PLATFORM", Environment.OSVersion.Platform.ToString() },
                { "OS_VERSION", Environment.OSVersion.Version.ToString() },
                { "CFNET_VERSION", Environment.Version.ToString() },
                { "SYSTEM_TOTAL_RAM", (platform.GetTotalPhysicalRam() / 1024).ToString() },
                { "SYSTEM_FREE_RAM", (platform.GetFreePhysicalRam() / 1024).ToString() },
                { "SYSTEM_TOTAL_DISK_SIZE", (total / 1024).ToString() },
                { "SYSTEM_AVAILABLE_DISK_SPACE", (free / 1024).ToString() },
            };
            INetworkInterface nic = platform.GetNic();
            if (nic != null)
            {
                IPInterfaceProperties ip = nic.GetIPProperties();
                values["NETWORK_ADDRESS_TYPE"] = ip.GetIPv4Properties().IsDhcpEnabled ? "DHCP" : "Static";
                values["NETWORK_IP_ADDRESS"] = nic.CurrentIpAddress.ToString();
                values["NETWORK_SUBNET_MASK"] = nic.CurrentSubnetMask.ToString();
                values["NETWORK_DEFAULT_GATEWAY"] = ip.GatewayAddresses.Count > 0 ? ip.GatewayAddresses[0].Address.ToString() : "";
                values["NETWORK_DNS1"] = ip.DnsAddresses.Count > 0 ? ip.DnsAddresses[0].ToString() : "";
                values["NETWORK_DNS2"] = ip.DnsAddresses.Count > 1 ? ip.DnsAddresses[1].ToString() : "";
            }
            foreach (KeyValuePair<string, string> v in values)
                ((Tag)_tags.FindByName(v.Key)).RemotingServerSetValue(true, v.Value, DateTime.Now);
            ((Tag)_tags.FindByName("REFRESH_INSTRUMENT_SETTINGS")).RemotingServerSetValue(true, "False", DateTime.Now);
        }

        public void Dispose()
        {
            if (_clock != null) _clock.Dispose();
            _clock = null;
        }
    }
}
