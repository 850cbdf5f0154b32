/*
 * Checks the tag serializers on a ten-tag set covering every tag type. The XML definition encoder
 * and decoder are round-tripped through a file and compared field by field via reflection.
 * Malformed XML is checked to load only the tags it can parse, and malformed JSON is rejected with
 * ArgumentException. The JSON value encoder and decoder are round-tripped both for the whole set
 * and for a single tag.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using Xunit;

namespace NumaView.Tests
{
    public class SerializerTests
    {
        // one tag of each type, as an instrument's tags.xml holds them
        static TagsManager TagSet()
        {
            // Properties cover ranges, groups, read-only, precision, units, value maps, enum
            // descriptions and params, event triggers, and both datalog categories, so the round
            // trip exercises each of them.
            var tm = new TagsManager();
            tm.CreateTag<TagBool>("PUMP_ON", new TagBool.Properties { HmiValueMap = "True=On,False=Off", Default = true });
            tm.CreateTag<TagInt>("FLOW", new TagInt.Properties { RawMin = 0, RawMax = 5000, Group = "CFG,LOG", IsReadOnly = true }).Value = 42;
            tm.CreateTag<TagDouble>("O3_CONC", new TagDouble.Properties { Precision = 2, Units = "PPB", EuTag = "O3_UNITS", IsValueValid = true }).Value = 1.25;
            // The string holds a backslash, quotes and angle brackets, which both XML and JSON
            // must escape.
            tm.CreateTag<TagString>("SITE").Value = @"C:\data ""A"" <1>";
            tm.CreateTag<TagEnum>("O3_UNITS", new TagEnum.Properties { Enums = new[] { new EnumItem("PPB"), new EnumItem("UGM") { Description = "ug/m3", Param = "2" } } }).ValueStr = "UGM";
            tm.CreateTag<TagListInt>("RANGES").ValueStr = "1,20,300";
            tm.CreateTag<TagListDouble>("SPANS", new TagListDouble.Properties { Precision = 1 }).ValueStr = "0.5,80";
            tm.CreateTag<TagEvent>("FLOW_HIGH", new TagEvent.Properties { TriggerTag = "FLOW", TriggerCondition = TagEvent.TagTriggerCondition.OutOfRange,
                TriggerThresholdValue1 = "1", TriggerThresholdValue2 = "9", WaitForWarmup = true, LogLevel = TagEvent.Level.Warning });
            tm.CreateTag<TagDatalog>("LOG1", new TagDatalog.Properties { Category = TagDatalog.CategoryType.PeriodicInterval, Interval = TimeSpan.FromMinutes(15),
                IsAveraged = true, StartTime = new DateTime(2026, 1, 2, 3, 4, 0), LogTags = "O3_CONC,FLOW", MaxRecords = 1000 });
            tm.CreateTag<TagDatalog>("LOG2", new TagDatalog.Properties { Category = TagDatalog.CategoryType.SpecificTimes, StartTime = new DateTime(2026, 7, 1),
                SpecificTimes = new[] { DateTime.Today.AddHours(6), DateTime.Today.AddHours(18.5) } });
            foreach (Tag t in tm)
            {
                // Set after creation so every tag has a text the XML carries and the dump
                // compares.
                t.Description = t.Name + " text";                   // no language pack in the tests
                t.HmiLabel = t.Name + " label";
            }
            return tm;
        }

        // every field of a tag's properties, its id and value
        static string Dump(ITagsManager tm)
        {
            var sb = new StringBuilder();
            foreach (Tag t in tm)
            {
                // Public fields of the properties object are sorted by name, so both sets dump
                // them in the same order.
                object p = t.GetProperties();
                sb.AppendFormat("{0} {1} {2}={3}", t.TagType, t.TagID, t.Name, t.ValueStr);
                foreach (var f in p.GetType().GetFields().OrderBy(f => f.Name))
                {
                    object v = f.GetValue(p);
                    var list = v as IEnumerable;
                    // Collections are joined with commas to compare by content. A string is also
                    // IEnumerable, so it is excluded and printed whole.
                    sb.AppendFormat(" {0}:{1}", f.Name, list != null && !(v is string) ? string.Join(",", list.Cast<object>()) : v);
                }
                // Enum items are appended as name/description/param, since each item's fields
                // would not show in the joined list.
                if (t is TagEnum)
                    sb.Append(" " + string.Join(",", ((TagEnum)t).Enums.Select(e => e.Name + "/" + e.Description + "/" + e.Param)));
                sb.AppendLine();
            }
            return sb.ToString();
        }

        [Fact]
        public void XmlDefinitionFileRoundTripsAWholeTagSet()
        {
            var tm = TagSet();
            string path = Path.Combine(Path.GetTempPath(), "numaview-tags.xml");
            // The XML text goes to a temporary file, read back as the instrument's tags.xml would
            // be.
            File.WriteAllText(path, new TagDefinitionXmlEncoder().EncodeTags(tm));
            var loaded = new TagsManager();
            using (var sr = new StreamReader(path))
                new TagDefinitionXmlDecoder(true).DecodeTags(loaded, sr);
            // All ten tags come back, and the dumps match on type, id, value and every property.
            Assert.Equal(10, loaded.Tags.Length);
            Assert.Equal(Dump(tm), Dump(loaded));
            // The encoder puts the XML declaration straight before the root with no whitespace,
            // and writes tags in creation order.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?><CYLAVEL><Tags><Tag type=\"TagBool\" Name=\"PUMP_ON\"", File.ReadAllText(path));
        }

        [Fact]
        public void BadXmlLoadsOnlyTheGoodTags()
        {
            var tm = new TagsManager();
            // A skips nothing; B has an unknown type; C's default cannot be read as an integer.
            // Only A is kept, with its own Id.
            Decode(tm, "<CYLAVEL><Tags><Tag type=\"TagInt\" Name=\"A\" Id=\"7\"/><Tag type=\"TagFoo\" Name=\"B\"/>" +
                "<Tag type=\"TagInt\" Name=\"C\" Default=\"x\"/></Tags></CYLAVEL>");
            Assert.Equal(new[] { "A" }, tm.Select(t => t.Name));
            Assert.Equal(7, tm.FindByName("A").TagID);
            var log = new TagsManager();
            Decode(log, "<CYLAVEL><Tags><Tag type=\"TagDatalog\" Name=\"LOG\" Category=\"PeriodicInterval\" Interval=\"15\"/></Tags></CYLAVEL>");
            Assert.Equal(DateTime.Today, log.FindByName<TagDatalog>("LOG").StartTime);   // no StartTime: today at midnight
            var empty = new TagsManager();
            // Truncated XML loads no tags at all, not even the complete first one, and DecodeTags
            // does not throw.
            Decode(empty, "<CYLAVEL><Tags><Tag type=\"TagInt\" Name=\"A\"");
            Assert.Empty(empty.Tags);
            // Decode, unlike DecodeTags, throws on an element other than a tag list.
            Assert.Throws<ApplicationException>(() => new TagDefinitionXmlDecoder().Decode(Reader("<Property TagID=\"1\"/>")));
        }

        static void Decode(ITagsManager tm, string xml)
        {
            // Uses the decoder without the constructor flag passed in the file round trip.
            new TagDefinitionXmlDecoder().DecodeTags(tm, Reader(xml));
        }

        static StreamReader Reader(string s)
        {
            return new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(s)));
        }

        [Fact]
        public void JsonValuesRoundTrip()
        {
            var tm = TagSet();
            var values = new TagValueJsonDecoder().DecodeTags(new TagValueJsonEncoder().EncodeTags(tm));
            // Each decoded value must print like a TagValue built from the tag's id, validity,
            // value and last update.
            Assert.Equal(tm.Select(t => new TagValue(t.TagID, t.IsValueValid, t.ValueStr, t.LastUpdated).ToString()), values.Select(v => v.ToString()));
            var site = (Tag)tm.FindByName("SITE");
            // A single-tag encode and decode keeps the escaped characters of SITE.
            Assert.Equal(site.ValueStr, new TagValueJsonDecoder().Decode(new TagValueJsonEncoder().Encode(site)).Value);
        }

        /// <summary>
        /// The cases are a truncated array, a bare object, and a complete array whose item has only
        /// Id, IsValueValid and Value.
        /// </summary>
        [Theory]
        [InlineData("[{\"Id\":\"1\",")]
        [InlineData("{\"Id\":\"1\"}")]
        [InlineData("[{\"Id\":\"1\",\"IsValueValid\":\"True\",\"Value\":\"2\"}]")]
        public void BadJsonIsRejected(string json)
        {
            Assert.Throws<ArgumentException>(() => new TagValueJsonDecoder().DecodeTags(json));
        }
    }
}
