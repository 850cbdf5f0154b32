/*
 * Persists the digital-output mapping as a text file in the configuration folder; the mapping
 * pairs each target tag with a source tag and an invert flag. The writers take either a list of
 * raw lines or a dictionary keyed by target. Each writes a version header, then one line per entry
 * via FormatMapLine, then stamps the modification time into a service tag. The reader clears and
 * refills the caller's dictionaries by parsing each line with ParseMapLine, and also counts how
 * many targets use each source. One static lock serializes all reads and writes within the
 * process.
 */
using System.Collections.Generic;
using System.IO;
using System;
using Cylavel.Common;
using Cylavel.Library;
using Cylavel.Library.DigitalOutput;

namespace Cylavel.Library.DigitalOutput
{
    public class DigitalOutputMappingFile
    {
        /// <summary>
        /// Resolved once, when the class is first used, so Configuration.ConfigFolder must already
        /// hold its final value by then.
        /// </summary>
        static string FILEPATH = Path.Combine(Configuration.ConfigFolder, "DigitalOutputMap.txt");

        /// <summary>
        /// Goes into the header line; the reader recognises that line by the word Version, not by
        /// this value.
        /// </summary>
        static string FILE_VERSION = "1.0";

        /// <summary>
        /// Shared by both writers and the reader, so a read in this process never sees a file that
        /// another thread is halfway through writing.
        /// </summary>
        private static readonly object lockMappingData = new object();

        /// <summary>
        /// These keys are used both by FormatMapLine and as case labels in ParseMapLine, so
        /// changing one changes the file format in both directions.
        /// </summary>
        const string SOURCE_TAG = "Source";
        const string TARGET_TAG = "Target";
        const string INVERT = "Invert";

        /// <summary>
        /// One parsed or to-be-written line. All three fields are raw strings; invert holds text
        /// such as True, which the reader later parses.
        /// </summary>
        public class mappingFileLine
        {
            public string sourceTag;
            public string targetTag;
            public string invert;

            /// <summary>
            /// Empty defaults let the reader detect a missing key: a field that is still empty
            /// after parsing causes the line to be skipped.
            /// </summary>
            public mappingFileLine() : this("", "", "") { }

            public mappingFileLine(string sourceTag, string targetTag, string invert)
            {
                this.sourceTag = sourceTag;
                this.targetTag = targetTag;
                this.invert = invert;
            }
        }

        /// <summary>
        /// Overwrites the file with the given lines in list order, writing each line's strings
        /// exactly as held.
        /// </summary>
        public static void WriteMappingFile(ICylavelService service, List<mappingFileLine> mappingFileLineList)
        {
            lock (lockMappingData)
            {
                try
                {
                    // Passing false for append truncates any existing file, so the file holds only
                    // this call's entries.
                    StreamWriter sw = new StreamWriter(FILEPATH, false);
                    if (sw != null)
                    {
                        sw.WriteLine("Version: " + FILE_VERSION);
                        foreach (mappingFileLine line in mappingFileLineList)
                        {
                            sw.WriteLine(FormatMapLine(line));
                        }
                        // The timestamp tag is updated only after the writer is closed and its
                        // contents flushed.
                        sw.Close();
                        if (service != null)
                        {
                            // Stamps the write time into this tag when the service defines it; a
                            // missing tag is skipped without any message.
                            ITag tag = service.Tags.FindByName("DO_MAPPING_FILE_MODIFICATION_DATETIME");
                            if (tag != null)
                            {
                                var now = System.DateTime.Now;
                                // Both parts follow the current culture's formats, so the stored
                                // text varies with regional settings.
                                var nowDateTimeString = now.ToShortDateString() + " " + now.ToLongTimeString();
                                tag.ValueStr = nowDateTimeString;
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Failures are only logged at debug level and not rethrown, so the caller
                    // cannot tell that the write failed.
                    service.Logger.Debug(exp.StackTrace);
                }
            }
        }

        /// <summary>
        /// Produces the same format as the list overload, built from a dictionary keyed by target
        /// tag. Entries come out in the dictionary's enumeration order, and the invert flag is
        /// written via bool.ToString as True or False.
        /// </summary>
        public static void WriteMappingFile(ICylavelService service, Dictionary<string, DigitalOutputTagProperties> tagMap)
        {
            lock (lockMappingData)
            {
                try
                {
                    StreamWriter sw = new StreamWriter(FILEPATH, false);
                    if (sw != null)
                    {
                        sw.WriteLine("Version: " + FILE_VERSION);
                        foreach (KeyValuePair<string, DigitalOutputTagProperties> pair in tagMap)
                        {
                            var properties = pair.Value;

                            // Example: key DO_3 with source DI_1 and Invert true becomes
                            // Source:DI_1,Target:DO_3,Invert:True.
                            var line = new mappingFileLine(properties.SourceTagName, pair.Key, properties.Invert.ToString());

                            sw.WriteLine(FormatMapLine(line));
                        }
                        sw.Close();
                        if (service != null)
                        {
                            ITag tag = service.Tags.FindByName("DO_MAPPING_FILE_MODIFICATION_DATETIME");
                            if (tag != null)
                            {
                                var now = System.DateTime.Now;
                                var nowDateTimeString = now.ToShortDateString() + " " + now.ToLongTimeString();
                                tag.ValueStr = nowDateTimeString;
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    service.Logger.Debug(exp.StackTrace);
                }
            }
        }

        /// <summary>
        /// Convenience overload for callers that don't need the per-source counts; the counts go
        /// into a throwaway dictionary.
        /// </summary>
        public static void ReadMappingFromFile(ICylavelService service, ref Dictionary<string, DigitalOutputTagProperties> targetTagMap)
        {
            var sourceTagCountMap = new Dictionary<string, int>();
            ReadMappingFromFile(service, ref targetTagMap, ref sourceTagCountMap);
        }

        /// <summary>
        /// Both dictionaries are emptied first and then filled in place. If the file is missing or
        /// unreadable, the exception is logged and the dictionaries stay empty or partly filled.
        /// </summary>
        public static void ReadMappingFromFile(ICylavelService service, ref Dictionary<string, DigitalOutputTagProperties> targetTagMap, ref Dictionary<string, int> sourceTagCountMap)
        {
            targetTagMap.Clear();
            sourceTagCountMap.Clear();

            string strLine;
            lock (lockMappingData)
            {
                try
                {
                    var sr = new StreamReader(FILEPATH);
                    while ((strLine = sr.ReadLine()) != null)
                    {
                        // Any line containing the text Version anywhere is taken as the header and
                        // is not parsed as a mapping.
                        if (strLine.Contains("Version"))
                        {
                            var checkString = strLine.Split(new char[] { ':' });
                            var fileVersion = checkString[1];
                        }
                        else
                        {
                            var part = ParseMapLine(strLine);
                            // Lines missing any of the three keys, blank lines included, are
                            // dropped.
                            if (part.sourceTag.Length > 0 && part.targetTag.Length > 0 && part.invert.Length > 0)
                            {
                                bool invert;
                                try
                                {
                                    // bool.Parse accepts True or False in any letter case.
                                    // Anything else, such as yes or 1, falls back to not inverted.
                                    invert = bool.Parse(part.invert);
                                }
                                catch
                                {
                                    invert = false;
                                }
                                var properties = new DigitalOutputTagProperties(part.sourceTag, invert);

                                // Indexer assignment means a repeated target keeps the last line's
                                // mapping, while the source count below still counts every line.
                                targetTagMap[part.targetTag] = properties;

                                // Example: lines mapping DI_1 to DO_1 and DI_1 to DO_2 leave a
                                // count of 2 for DI_1.
                                if (sourceTagCountMap.ContainsKey(part.sourceTag))
                                {
                                    sourceTagCountMap[part.sourceTag]++;
                                }
                                else
                                {
                                    sourceTagCountMap.Add(part.sourceTag, 1);
                                }
                            }
                        }
                    }
                    sr.Close();
                }
                catch (Exception exp)
                {
                    service.Logger.Debug(exp.StackTrace);
                }
            }
        }

        /// <summary>
        /// Joins Key:value pairs with commas in source, target, invert order. Values are not
        /// escaped, so a comma inside a tag name would split that field on reading.
        /// </summary>
        static string FormatMapLine(mappingFileLine l)
        {
            var sb = new System.Text.StringBuilder();

            sb.Append(SOURCE_TAG + ":");
            sb.Append(l.sourceTag);
            sb.Append(",");
            sb.Append(TARGET_TAG + ":");
            sb.Append(l.targetTag);
            sb.Append(",");
            sb.Append(INVERT + ":");
            sb.Append(l.invert);

            return sb.ToString();
        }

        /// <summary>
        /// The parse does not depend on key order. Each comma-separated part is split at its first
        /// colon, and the key and value are trimmed. Unknown keys are ignored, and a repeated key
        /// keeps its last value.
        /// </summary>
        static mappingFileLine ParseMapLine(string line)
        {
            var parts = line.Split(new char[] { ',' });

            var l = new mappingFileLine();

            foreach (var part in parts)
            {
                // The limit of 2 keeps any further colons inside the value.
                string[] trueVals = part.Split(new char[] { ':' }, 2);
                //Double check all required parameters exist
                if (trueVals.Length >= 2)
                {
                    var val1 = trueVals[1].Trim();
                    switch (trueVals[0].Trim())
                    {
                        case SOURCE_TAG:
                            {
                                l.sourceTag = val1;
                                break;
                            }
                        case TARGET_TAG:
                            {
                                l.targetTag = val1;
                                break;
                            }
                        case INVERT:
                            {
                                l.invert = val1;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }

            return l;
        }
    }
}
