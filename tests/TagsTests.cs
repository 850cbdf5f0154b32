/*
 * Tests the tag library on its own, without a shell. It covers TagsManager's creation, lookup,
 * events and removal, the resetting of volatile values, remote writes, each tag type's text
 * parsing, the enum, double, bool, event and datalog properties, engineering-unit conversion and
 * the history kept for a tag group. Every test builds its own TagsManager, so the tests share no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.EU;
using Cylavel.Tags.Historical;
using Xunit;

namespace NumaView.Tests
{
    public class TagsTests
    {
        [Fact]
        public void ManagerCreatesFindsRaisesEventsAndRemoves()
        {
            var tm = new TagsManager();
            var log = new List<string>();
            tm.OnCreateTag += (s, e) => log.Add("create " + e.Tag.Name);
            tm.OnDeleteTag += (s, e) => log.Add("delete " + e.Tag.Name);
            tm.OnTagValueChanged += (s, e) => log.Add("changed " + e.ValueStr);
            tm.OnTagValueUpdated += (s, e) => log.Add("updated " + e.ValueStr);
            // OnUpdateTag reports each property change by name and value.
            tm.OnUpdateTag += (s, e) => log.Add(e.Property + "=" + e.Value);

            var pump = tm.CreateTag<TagBool>("PUMP_ON");
            var flow = (TagInt)tm.CreateTag(new TagInt("FLOW"));
            Assert.Same(pump, tm.FindByName("PUMP_ON"));
            Assert.Same(flow, tm.FindById(flow.TagID));
            Assert.Same(pump, tm.CreateTag<TagBool>("PUMP_ON"));   // an existing name gives the existing tag
            // FLOW, the second tag created on a new manager, gets TagID 101.
            Assert.Equal(101, flow.TagID);

            pump.Value = true;
            pump.Value = true;                                    // same value: updated only
            // For a property the tag lacks, SetProperty returns false and raises no event.
            Assert.True(pump.SetProperty("HmiLabel", "Pump"));
            Assert.False(pump.SetProperty("NoSuchProperty", "x"));
            tm.RemoveTag(pump);
            tm.RemoveTag(pump);                                   // already gone: nothing happens

            // The first write raises changed and then updated, while the repeat raises only
            // updated; the property change and the one real removal add one entry each.
            Assert.Equal(new[] { "create PUMP_ON", "create FLOW", "changed True", "updated True", "updated True",
                "HmiLabel=Pump", "delete PUMP_ON" }, log);
            Assert.False(tm.TagExists("PUMP_ON"));
            // A missing name behaves differently in each lookup: FindByName throws, FindById
            // returns null and TryFindByName returns false. Assert.Throws checks the exact
            // exception type.
            Assert.Throws<ApplicationException>(() => tm.FindByName("PUMP_ON"));
            Assert.Null(tm.FindById(999));
            ITag none;
            Assert.False(tm.TryFindByName("NOPE", out none));
        }

        [Fact]
        public void InitializeResetsVolatileValuesAndMarksNativeTagsInvalid()
        {
            var tm = new TagsManager();
            var kept = tm.CreateTag<TagInt>("KEPT", new TagInt.Properties { IsNonVolatile = true, IsReadOnly = true, Default = 5 });
            var reset = tm.CreateTag<TagInt>("RESET", new TagInt.Properties { IsReadOnly = true, Default = 5 });
            kept.Value = 9;
            reset.Value = 9;
            // OnInitialize leaves the non-volatile tag at 9 and valid, puts the other back to its
            // default of 5 and marks it invalid, so it shows '-----'.
            tm.OnInitialize();
            Assert.Equal(new[] { 9, 5 }, new[] { kept.Value, reset.Value });
            Assert.True(kept.IsValueValid);
            Assert.False(reset.IsValueValid);
            Assert.Equal("-----", reset.HmiValueStr);
        }

        [Fact]
        public void RemoteReadOnlyTagRejectsWritesAndRemoteWritesGoToTheServer()
        {
            var tm = new TagsManager();
            var ro = tm.CreateTag<TagInt>("RO", new TagInt.Properties { IsReadOnly = true });
            var rw = tm.CreateTag<TagInt>("RW");
            ro.IsOwner = false;
            string sent = null;
            tm.IsRemote = true;
            tm.OnClientTagValueChanged += (s, e) => sent = e.Tag.Name + "=" + e.Value;
            // A remote, not-owned, read-only tag refuses the write with exactly Exception; the
            // writable tag hands the value to OnClientTagValueChanged instead of taking it.
            Assert.Throws<Exception>(() => ro.Value = 1);
            rw.Value = 7;
            Assert.Equal("RW=7", sent);
            Assert.Equal(0, rw.Value);                            // applied only when the server echoes it
        }

        [Theory]
        [InlineData(typeof(TagBool), "True", "yes")]
        [InlineData(typeof(TagInt), "-42", "4.2")]
        [InlineData(typeof(TagDouble), "2.5", "abc")]
        [InlineData(typeof(TagString), "any text", null)]
        [InlineData(typeof(TagListInt), "1,2,3", "1,x")]
        [InlineData(typeof(TagListDouble), "1.5,-2", "1.5;2")]
        public void EachTagTypeParsesItsValueText(Type type, string good, string bad)
        {
            var tm = new TagsManager();
            // Each type is built by reflection with the name T and then registered. The good text
            // must round-trip through ValueStr, and the bad text must throw FormatException and
            // leave the good value in place, for example '4.2' for TagInt. TagString has no bad
            // text, so that check is skipped.
            var tag = (Tag)tm.CreateTag((ITag)Activator.CreateInstance(type, "T"));
            Assert.IsType(type, tag);
            tag.ValueStr = good;
            Assert.Equal(good, tag.ValueStr);
            if (bad != null)
                Assert.Throws<FormatException>(() => tag.ValueStr = bad);
            Assert.Equal(good, tag.ValueStr);
        }

        [Fact]
        public void EnumTagAcceptsOnlyItsItems()
        {
            var p = new TagEnum.Properties { Enums = new[] { new EnumItem("PPB"), new EnumItem("PPM") } };
            var tag = new TagsManager().CreateTag<TagEnum>("UNITS", p);
            Assert.Equal("PPB", tag.DefaultValueStr);              // first item when no default is named
            tag.ValueStr = "PPM";
            Assert.Equal(2, tag.Enums.Count);
            // The value is the very EnumItem instance held in the list.
            Assert.Same(tag.Enums[1], tag.Value);
            // A name not in the list throws ArgumentException, while 'Empty' is accepted and gives
            // EnumItem.Empty.
            Assert.Throws<ArgumentException>(() => tag.ValueStr = "UGM");
            tag.ValueStr = "Empty";
            Assert.Same(EnumItem.Empty, tag.Value);
        }

        [Fact]
        public void DoubleTagShowsItsPrecision()
        {
            var tm = new TagsManager();
            var d = tm.CreateTag<TagDouble>("D", new TagDouble.Properties { Precision = 1, IsValueValid = true });
            // Precision 1 rounds 3.14159 to '3.1'; HmiPrecision 4, set as text, gives '3.1416'; an
            // invalid value shows '-----'.
            d.Value = 3.14159;
            Assert.Equal("3.1", d.HmiValueStr);
            Assert.True(d.SetProperty("HmiPrecision", "4"));
            Assert.Equal("3.1416", d.HmiValueStr);
            d.IsValueValid = false;
            Assert.Equal("-----", d.HmiValueStr);
        }

        [Fact]
        public void BoolTagMapsHmiText()
        {
            // The map pairs values with HMI text: false shows 'Off', writing 'On' sets true, and
            // HmiValueList gives the texts in map order.
            var b = new TagsManager().CreateTag<TagBool>("B", new TagBool.Properties { HmiValueMap = "True=On, False=Off" });
            Assert.Equal("Off", b.HmiValueStr);
            b.HmiValueStr = "On";
            Assert.True(b.Value);
            Assert.Equal(new[] { "On", "Off" }, b.HmiValueList);
        }

        [Fact]
        public void EventAndDatalogTagsTakeTheirSettingsAsText()
        {
            var tm = new TagsManager();
            var ev = tm.CreateTag<TagEvent>("EV");
            var dl = tm.CreateTag<TagDatalog>("DL");
            // Settings arrive as text. The enum name 'greaterthan' matches GreaterThan despite its
            // case, Interval parses as a TimeSpan, and SpecificTimes is a comma list whose hours
            // are 1 and 13. An unknown condition name throws ArgumentException.
            Assert.True(ev.SetProperty("TriggerCondition", "greaterthan"));
            Assert.True(ev.SetProperty("LogLevel", "Warning"));
            Assert.True(ev.SetProperty("WaitForWarmup", "True"));
            Assert.True(dl.SetProperty("Category", "PeriodicInterval"));
            Assert.True(dl.SetProperty("Interval", "00:15:00"));
            Assert.True(dl.SetProperty("SpecificTimes", "01:00:00,13:30:00"));
            Assert.Equal(TagEvent.TagTriggerCondition.GreaterThan, ev.TriggerCondition);
            Assert.Equal(TagEvent.Level.Warning, ev.LogLevel);
            Assert.True(ev.WaitForWarmup);
            Assert.Equal(TagDatalog.CategoryType.PeriodicInterval, dl.Category);
            Assert.Equal(TimeSpan.FromMinutes(15), dl.Interval);
            Assert.Equal(new[] { 1, 13 }, dl.SpecificTimes.Select(t => t.Hour));
            Assert.Throws<ArgumentException>(() => ev.SetProperty("TriggerCondition", "sometimes"));
        }

        [Fact]
        public void EngineeringUnitFollowsTheUnitTag()
        {
            var tm = new TagsManager();
            var units = tm.CreateTag<TagEnum>("O3_UNITS", new TagEnum.Properties { Enums = new[] { new EnumItem("UGM"), new EnumItem("PPM") } });
            var conc = tm.CreateTag<TagDouble>("O3_CONC", new TagDouble.Properties { Units = "PPB", EuTag = "O3_UNITS" });
            // After OnInitialize the EU follows O3_UNITS, whose value is its first item, UGM,
            // rather than the tag's own Units of PPB.
            tm.OnInitialize();
            // 100 ppb native is expected as 214.14 ug/m3 in EU.
            conc.Value = 100;
            Assert.Equal("UGM", conc.EU.Units);
            Assert.Equal(214.14, conc.EU.Value, 2);               // 1 ppb O3 = 2.14 ug/m3 at 0 C, 1 atm
            // Switching the unit tag to PPM gives an EU value of 100 / 1000 = 0.1.
            units.ValueStr = "PPM";
            Assert.Equal(0.1, conc.EU.Value, 6);
            // Writing the EU value converts back, so 0.25 ppm becomes 250 ppb native.
            conc.EU.Value = 0.25;
            Assert.Equal(250, conc.Value, 6);
        }

        [Theory]
        [InlineData("PPB", "PPM", 0, 0, 0.001)]
        [InlineData("UGM", "PPB", 25, 1, 0.466975764 * 298 / 273)]
        [InlineData("%", "PPM", 0, 0, 10000)]
        [InlineData("kPa", "mmHg", 0, 0, 7.50061561303)]
        [InlineData("PPB", "furlong", 0, 0, 1)]
        public void ConverterScalesNativeToEu(string native, string eu, double temp, double pres, double scale)
        {
            // The arguments are the native unit, the EU unit, O3, a temperature and a pressure.
            // Each row's scale must turn 2 into 2 × scale, and ToNative must undo ToEu; the
            // furlong row expects a factor of 1.
            var c = EuConverterFactory<double>.CreateConverter(native, eu, "O3", temp, pres);
            Assert.Equal(scale * 2, c.ToEu(2), 9);
            Assert.Equal(2, c.ToNative(c.ToEu(2)), 9);
        }

        [Fact]
        public void HistoryKeepsTheLastValidValuesOfItsGroup()
        {
            var tm = new TagsManager();
            // Group takes a comma list, so T belongs to both CFG and HIST, while OTHER belongs to
            // neither.
            var t = tm.CreateTag<TagDouble>("T", new TagDouble.Properties { Group = "CFG,HIST", IsValueValid = true });
            tm.CreateTag<TagDouble>("OTHER");
            // Keeps 2 values per tag of group HIST: 1, 2 and 3 are recorded and the 1 drops out,
            // while the 4, written while the tag is invalid, is not recorded.
            var history = new TagHistoryManager(tm, "HIST", 2);
            t.Value = 1;
            t.Value = 2;
            t.Value = 3;
            t.IsValueValid = false;
            t.Value = 4;
            Assert.Equal(new double[] { 2, 3 }, history["T"].Data.Select(d => d.Value));
            // A tag outside the group has no history, so asking for it throws ArgumentException.
            Assert.Throws<ArgumentException>(() => history["OTHER"]);
            tm.CreateTag<TagBool>("B", new TagBool.Properties { Group = "HIST" });
            // Once HIST also holds a TagBool, building a manager over that group throws
            // ApplicationException.
            Assert.Throws<ApplicationException>(() => new TagHistoryManager(tm, "HIST", 2));
        }
    }
}
