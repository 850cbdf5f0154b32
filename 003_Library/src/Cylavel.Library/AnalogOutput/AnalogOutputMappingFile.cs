/*
 * Stores the analog output mapping, one line per target tag, in a text file in the configuration
 * folder, and loads it back. Both write overloads write a version header followed by one
 * FormatMapLine text per entry, then stamp a modification-time tag on the service.
 * ReadMappingFromFile runs ParseMapLine on each non-header line and keeps only complete entries,
 * as AnalogOutputTagProperties keyed by target tag. Reading and writing both lock the same static
 * object, so within the process a read cannot interleave with a write. Exceptions inside the
 * locked blocks are caught and their stack trace is logged rather than passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.Library.AnalogOutput
{
    public class AnalogOutputMappingFile
    {
        // Version of file format
        private static string FILE_VERSION = "1.0";

        // Defines file path
        private static string FILEPATH = Path.Combine(Cylavel.Common.Configuration.ConfigFolder, "AnalogOutputMap.txt");

        // Defines file format keywords
        private const string SOURCE_TAG = "Source";
        private const string TARGET_TAG = "Target";
        private const string MIN_EU = "MinEU";
        private const string MAX_EU = "MaxEU";
        private const string RANGE = "Range";
        private const string OFFSET = "Offset";
        private const string TYPE = "Type";
        private const string OVERRANGE = "Overrange";

        // Lock for synchronous data read/write
        private static readonly Object lockMappingData = new Object();
        /// <summary>
        /// Holds the raw text form of one mapping line. Every field is kept as a string, so a line
        /// can be held even when its numbers do not parse.
        /// </summary>
        public class mappingFileLine
        {
            // Creates an empty line
            public mappingFileLine() : this("", "", "", "", "", "", "", "") { }

            // Creates a complete line from data types
            public mappingFileLine(string sourceTag, string targetTag, double min, double max, string range, double offset, string type, bool? overrange)
            {
                this.sourceTag = sourceTag;
                this.targetTag = targetTag;
                // Numbers are written with the invariant culture so that a decimal point, not a
                // comma, reaches the file. A comma would be read back as a field separator.
                this.minOut = min.ToString(CultureInfo.InvariantCulture);
                this.maxOut = max.ToString(CultureInfo.InvariantCulture);
                this.range = range;
                this.offset = offset.ToString(CultureInfo.InvariantCulture);
                this.type = type;
                // overrange must have a value, because .Value on a null bool? throws
                // InvalidOperationException. The flag is written as "True" or "False", which
                // bool.Parse accepts on read.
                this.overrange = overrange.Value.ToString();
            }

            // Creates a complete line from string types
            public mappingFileLine(string sourceTag, string targetTag, string min, string max, string range, string offset, string type, string overrange)
            {
                this.sourceTag = sourceTag;
                this.targetTag = targetTag;
                this.minOut = min;
                this.maxOut = max;
                this.range = range;
                this.offset = offset;
                this.type = type;
                this.overrange = overrange;
            }

            public string sourceTag;  // Source tag (e.g. CO2:1)
            public string targetTag;  // Target tag (e.g. CO2_CH1_OUT)
            public string minOut;     // Minimum EU Output
            public string maxOut;     // Maximum EU Output
            public string range;      // AO Range (e.g. Voltage 5V)
            public string offset;     // Record Offset
            public string type;       // Record Type (AUTO/MANUAL)
            public string overrange;  // Record Override (TRUE/FALSE)
        }

        /// <summary>
        /// Overwrites the whole file (append is false) with the lines exactly as given, in list
        /// order. Entries are not checked here, so incomplete ones are written and later skipped by
        /// ReadMappingFromFile.
        /// </summary>
        public static void WriteMappingFile(ICylavelService service, List<mappingFileLine> mappingFileLineList)
        {
            lock (lockMappingData)
            {
                try
                {
                    // Write map to file
                    StreamWriter sw = new StreamWriter(FILEPATH, false);
                    if (sw != null)
                    {
                        sw.WriteLine("Version: " + FILE_VERSION);
                        foreach (mappingFileLine line in mappingFileLineList)
                        {
                            sw.WriteLine(FormatMapLine(line));
                        }
                        sw.Close();

                        // Update file modification time in TCC
                        if (service != null)
                        {
                            // The tag is set only if it exists. The timestamp uses the current
                            // culture's short date and long time formats.
                            ITag tag = service.Tags.FindByName("AO_MAPPING_FILE_MODIFICATION_DATETIME");
                            if (tag != null)
                            {
                                DateTime now = DateTime.Now;
                                string time_stamp = now.ToShortDateString() + " " + now.ToLongTimeString();
                                tag.ValueStr = time_stamp;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    service.Logger.Debug(e.StackTrace);
                }
            }
        }

        // Write mapping data to a file
        public static void WriteMappingFile(ICylavelService service, Dictionary<string, AnalogOutputTagProperties> tagMap)
        {
            lock (lockMappingData)
            {
                try
                {
                    // Write map to file
                    StreamWriter sw = new StreamWriter(FILEPATH, false);
                    if (sw != null)
                    {
                        sw.WriteLine("Version: " + FILE_VERSION);
                        AnalogOutputTagProperties mapProps;
                        foreach (KeyValuePair<string, AnalogOutputTagProperties> pair in tagMap)
                        {
                            mapProps = pair.Value;
                            // The dictionary key becomes the Target field and the properties
                            // supply the rest, in the dictionary's enumeration order. The doubles
                            // go through the numeric constructor, so they are written in the
                            // invariant culture.
                            mappingFileLine line = new mappingFileLine(
                                mapProps.SourceTagName,
                                pair.Key,
                                mapProps.Min,
                                mapProps.Max,
                                mapProps.Range,
                                mapProps.Offset,
                                mapProps.Type,
                                mapProps.Overrange);
                            sw.WriteLine(FormatMapLine(line));
                        }
                        sw.Close();

                        // Update file modification time in TCC
                        if (service != null)
                        {
                            ITag tag = service.Tags.FindByName("AO_MAPPING_FILE_MODIFICATION_DATETIME");
                            if (tag != null)
                            {
                                DateTime now = DateTime.Now;
                                string time_stamp = now.ToShortDateString() + " " + now.ToLongTimeString();
                                tag.ValueStr = time_stamp;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    service.Logger.Debug(e.StackTrace);
                }
            }
        }

        // Read mapping data from a file
        public static void ReadMappingFromFile(ICylavelService service, ref Dictionary<string, AnalogOutputTagProperties> targetTagMap)
        {
            // The source counts are filled in and then dropped; callers that need counts per
            // source tag use the other overload.
            Dictionary<string, int> dummyDict = new Dictionary<string, int>();
            ReadMappingFromFile(service, ref targetTagMap, ref dummyDict);
        }

        /// <summary>
        /// Both maps are cleared before the file is opened, so if the file is missing the caller
        /// gets empty maps and the exception is only logged. A later line for the same target tag
        /// replaces the earlier entry, but the source count still rises for every kept line, so
        /// counts reflect lines rather than distinct targets.
        /// </summary>
        public static void ReadMappingFromFile(ICylavelService service, ref Dictionary<string, AnalogOutputTagProperties> targetTagMap, ref Dictionary<string, int> sourceTagCountMap)
        {
            targetTagMap.Clear();
            sourceTagCountMap.Clear();
            string line;

            lock (lockMappingData)
            {
                try
                {
                    // Read the file line-by-line
                    StreamReader sr = new StreamReader(FILEPATH);
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Read the file version
                        if (line.Contains("Version"))
                        {
                            string[] strings = line.Split(':');
                            string fileVersion = strings[1];
                        }

                        // Parse the mapping info
                        else
                        {
                            mappingFileLine mapLine = ParseMapLine(line);

                            // Make sure we have valid data
                            if (mapLine.sourceTag.Length > 0 && !mapLine.sourceTag.Equals(AnalogOut.NOT_MAPPED) &&
                                mapLine.targetTag.Length > 0 &&
                                mapLine.minOut.Length > 0 &&
                                mapLine.maxOut.Length > 0 &&
                                mapLine.range.Length > 0 &&
                                mapLine.offset.Length > 0 &&
                                mapLine.type.Length > 0 &&
                                mapLine.overrange.Length > 0)
                            {
                                // Reached only when every field is non-empty and the source is not
                                // the NOT_MAPPED marker, so unmapped outputs leave no entry.
                                // Values are not checked as numbers here; the string constructor
                                // turns unparsable numbers into 0.
                                AnalogOutputTagProperties map = new AnalogOutputTagProperties(
                                    mapLine.sourceTag,
                                    mapLine.minOut,
                                    mapLine.maxOut,
                                    mapLine.range,
                                    mapLine.offset,
                                    mapLine.type,
                                    mapLine.overrange);
                                targetTagMap[mapLine.targetTag] = map;

                                // Update the tag counter
                                if (sourceTagCountMap.ContainsKey(mapLine.sourceTag))
                                {
                                    sourceTagCountMap[mapLine.sourceTag] += 1;
                                }
                                else
                                {
                                    sourceTagCountMap.Add(mapLine.sourceTag, 1);
                                }
                            }
                        }
                    }
                    sr.Close();
                }
                catch (Exception e)
                {
                    service.Logger.Debug(e.StackTrace);
                }
            }
        }

        // Format a line for the map
        private static string FormatMapLine(mappingFileLine l)
        {
            // Produces comma-separated Key:Value pairs in a fixed order, for example
            // "Source:CO2:1,Target:CO2_CH1_OUT,MinEU:0,MaxEU:5,Range:Voltage
            // 5V,Offset:0,Type:AUTO,Overrange:False". Values are not escaped, so a comma inside a
            // value would split that field when it is read back.
            StringBuilder str = new StringBuilder();

            str.Append(SOURCE_TAG);
            str.Append(":");
            str.Append(l.sourceTag);
            str.Append(",");

            str.Append(TARGET_TAG);
            str.Append(":");
            str.Append(l.targetTag);
            str.Append(",");

            str.Append(MIN_EU);
            str.Append(":");
            str.Append(l.minOut);
            str.Append(",");

            str.Append(MAX_EU);
            str.Append(":");
            str.Append(l.maxOut);
            str.Append(",");

            str.Append(RANGE);
            str.Append(":");
            str.Append(l.range);
            str.Append(",");

            str.Append(OFFSET);
            str.Append(":");
            str.Append(l.offset);
            str.Append(",");

            str.Append(TYPE);
            str.Append(":");
            str.Append(l.type);
            str.Append(",");

            str.Append(OVERRANGE);
            str.Append(":");
            str.Append(l.overrange);

            return str.ToString();
        }

        // Parse data in a line for the map
        private static mappingFileLine ParseMapLine(string line)
        {
            // The line is split on commas first, and each field is split only at its first colon,
            // so "Source:CO2:1" keeps the value "CO2:1". Keys may appear in any order. Unknown
            // keys and pieces without a colon are ignored, and a repeated key keeps its last
            // value.
            string[] strings = line.Split(',');
            // Every field starts empty, so a key missing from the line stays "" and fails the
            // completeness check in ReadMappingFromFile.
            mappingFileLine l = new mappingFileLine();

            foreach (string str in strings)
            {
                string[] pieces = str.Split(new char[] { ':' }, 2);
                if (pieces.Length >= 2)
                {
                    // Key and value are both trimmed, so spaces around the separators do not
                    // matter.
                    string value = pieces[1].Trim();
                    switch (pieces[0].Trim())
                    {
                        case SOURCE_TAG:
                            l.sourceTag = value;
                            break;
                        case TARGET_TAG:
                            l.targetTag = value;
                            break;
                        case MIN_EU:
                            l.minOut = value;
                            break;
                        case MAX_EU:
                            l.maxOut = value;
                            break;
                        case RANGE:
                            l.range = value;
                            break;
                        case OFFSET:
                            l.offset = value;
                            break;
                        case TYPE:
                            l.type = value;
                            break;
                        case OVERRANGE:
                            l.overrange = value;
                            break;
                    }
                }

            }

            return l;
        }
    }
}
