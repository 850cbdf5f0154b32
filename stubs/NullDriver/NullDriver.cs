// Stand-in for the instrument's hardware and native firmware (a device, not rebuilt): the driver
// Cylavel.Instruments.NullDriver that cylavel.xml names. It owns the instrument's TagsManager, into which the program
// loads the tag set (tags.xml beside this file, installed as ConfigFolder/tags.xml, in the project's own tag XML
// format); it reports its native tags, keeps INSTRUMENT_TIME ticking, prints each tag write it receives so that a run shows a command
// arrived, answers a TAGS_FLUSH_CONTROL=FLUSH request by writing the tag set back to tags.xml, and answers each
// TABLE_EDIT_CONTROL command of the table handshake (LITableSync) with BUSY and then its done state, and each select or
// config command on its sequences, steps and levels (SEQUENCE_/STEP_/LEVEL_ SELECT_/CONFIG_ CONTROL) with its done state in
// the matching _STATE tag. It keeps the one sequence, step and level its tag set holds; it measures and computes nothing else.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;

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
                if (Array.IndexOf(ConfigControls, e.Tag.Name) >= 0)
                    answerConfig(e.Tag.Name, e.Tag.ValueStr);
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

        // the select and config commands on sequences, steps and levels, and the done state of each
        private static readonly string[] ConfigControls =
        {
            "SEQUENCE_SELECT_CONTROL", "SEQUENCE_CONFIG_CONTROL", "STEP_SELECT_CONTROL", "STEP_CONFIG_CONTROL",
            "LEVEL_SELECT_CONTROL", "LEVEL_CONFIG_CONTROL",
        };

        private static readonly Dictionary<string, string> ConfigDone = new Dictionary<string, string>
        {
            { "IDLE", "NONE" }, { "APPLY", "APPLIED" }, { "INSERT", "INSERTED" }, { "DELETE", "DELETED" },
        };

        private void answerConfig(string control, string command)
        {
            Tag state = (Tag)_tags.FindByName(control.Replace("_CONTROL", "_STATE"));
            state.RemotingServerSetValue(true, ConfigDone[command], DateTime.Now);
        }

        public void Dispose()
        {
            if (_clock != null) _clock.Dispose();
            _clock = null;
        }
    }
}
