/*
 * Rebuilds tag definitions from XML read off a StreamReader. The public entry points scan with an
 * XmlReader for a Tag, Property or CYLAVEL/Tags element, and each Tag element goes through
 * decodeNodeTag, which picks a per-type reader from the type attribute. Each per-type reader first
 * calls initCommonTagAttributes to fill the shared properties on a fresh Properties object, then
 * reads its own attributes and builds the tag with the returned ID. The parseValue flag, fixed at
 * construction, decides whether the Value attribute is applied. Many failures are swallowed, so
 * bad input usually yields fewer tags, null or fallback values rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Cylavel.Tags.Serializer
{
    public class TagDefinitionXmlDecoder : ITagDecoder<System.IO.StreamReader>
    {
		/// <summary>
		/// Set once by the constructors and read only in decodeNodeTag, to decide whether the Value
		/// attribute is copied into the decoded tag.
		/// </summary>
		private bool parseValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="Cylavel.Tags.Serializer.TagDefinitionXmlDecoder"/> class.
		/// By default value decoding is disabled.
		/// </summary>
		public TagDefinitionXmlDecoder()
			: this(false)
		{
		}

		public TagDefinitionXmlDecoder(bool decodeTagValue)
		{
			this.parseValue = decodeTagValue;
		}

		#region ITagDecoder<StreamReader> Members

		/// <summary>
		/// Returns the first Tag element in the stream. A Tag whose type is missing or unknown
		/// decodes to null, which ends the scan, so both that case and a stream with no Tag throw
		/// ApplicationException; exceptions from the per-type readers propagate unchanged.
		/// </summary>
		public Cylavel.Common.ITag Decode(StreamReader data)
        {
            using (XmlReader tagXml = XmlReader.Create(data))
            {
                while (tagXml.Read())
                {
                    if (tagXml.NodeType == XmlNodeType.Element &&
                        tagXml.Name == "Tag")
                    {
                        Tag tag = this.decodeNodeTag(tagXml);
                        if (tag == null)
                        {
                            break;
                        }

                        return tag;
                    }
                }
            }
            throw new ApplicationException("Unrecognized tag data (invalid?)");
        }

		/// <summary>
		/// Reads the first Property element, the shape EncodeProperty writes, and returns its
		/// TagID. Name and Value go out through the ref parameters and are null when absent, while
		/// a missing or non-numeric TagID throws. Returns 0 and leaves the ref values untouched
		/// when no Property element appears.
		/// </summary>
		public int DecodeProperty(StreamReader data, ref string property, ref string value)
        {
            using (XmlReader tagXml = XmlReader.Create(data))
            {
                while (tagXml.Read())
                {
                    if (tagXml.NodeType == XmlNodeType.Element &&
                        tagXml.Name == "Property")
                    {
						property = tagXml.GetAttribute("Name");
						value = tagXml.GetAttribute("Value");
                        return Int32.Parse(tagXml.GetAttribute("TagID"));
                    }
                }
            }
            return 0;
        }

		/// <summary>
		/// Decodes every tag, then registers each with the manager, which must be a TagsManager.
		/// All exceptions are swallowed, including a failed cast or a null list from DecodeTags, so
		/// registration can stop partway with the earlier tags already registered.
		/// </summary>
		public void DecodeTags(Cylavel.Common.ITagsManager tags, StreamReader data)
        {
			IList<Cylavel.Common.ITag> newTags = this.DecodeTags(data);
			try
			{
				TagsManager manager = (TagsManager)tags;
				foreach (Cylavel.Common.ITag iTag in newTags)
				{
					manager.RegisterTag(iTag, false);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Returns the list from a Tags element inside a CYLAVEL element. Once CYLAVEL is found,
		/// the inner loop reads on to the end of the document, so a later non-empty Tags element
		/// replaces an earlier list. Returns null when there is no CYLAVEL element, when Tags is
		/// self-closing, or when an exception occurs before any list is assigned, since exceptions
		/// are swallowed.
		/// </summary>
		public IList<Cylavel.Common.ITag> DecodeTags(StreamReader data)
        {
            List<Cylavel.Common.ITag> tags = null;

            try
            {
                using (XmlReader tagXml = XmlReader.Create(data))
                {
                    while (tagXml.Read())
                    {
                        // Incoming tag usually resides in its own element
                        if (tagXml.NodeType == XmlNodeType.Element && tagXml.Name == "CYLAVEL")
                        {
                            while (tagXml.Read())
                            {
                                if (tagXml.NodeType == XmlNodeType.Element && tagXml.Name == "Tags")
                                {
                                    if (!tagXml.IsEmptyElement)
                                    {
                                        if (tagXml.NodeType != XmlNodeType.EndElement)
                                        {
                                            // Process tags; the <tags> element is current
                                            tags = this.processTags(tagXml);
                                        }
                                    }
                                }
                            }
                        }
                        else if (tagXml.NodeType == XmlNodeType.EndElement && tagXml.Name == "CYLAVEL")
                        {
                            break;
                        }
                    }
                } //XmlTextReader
            }
            catch (Exception)
            {
            }

            return tags;
        } 
        #endregion

        #region Private Members
        /// <summary>
        /// Decodes the tag.
        /// </summary>
        /// <param name="xml">The XML.</param>
        private Tag decodeNodeTag(XmlReader xml)
        {
            // The reader must be on a Tag start element. Returns null for a missing or
            // unrecognised type attribute, so callers can skip the element.
            Tag tag = null;
            string tagValue = null;
            string tagType = null;

            // Illformed xml will cause exceptions
            if (this.parseValue)
            {
                try
                {
					// Value is read before the type switch because xmlTagEnum moves the reader
					// into the element's children, after which the Tag's attributes can no longer
					// be read. A missing attribute gives null, so no value is applied.
					tagValue = xml.GetAttribute("Value");
				}
                catch
                {
                    // Do nothing - value list may be empty
                }
            }
            
            // If tag type is missing from XML, continue
            tagType = xml.GetAttribute("type");
            // These type names must match the TagType strings the encoder writes. Both list types
            // share xmlTagList, which picks the Properties class from the name.
            switch (tagType)
            {
                case "TagBool":
                    tag = this.xmlTagBool(xml);
                    break;

                case "TagString":
                    tag = this.xmlTagString(xml);
                    break;

                case "TagEnum":
                    tag = this.xmlTagEnum(xml);
                    break;

                case "TagInt":
                    tag = this.xmlTagInt(xml);
                    break;

                case "TagDouble":
                    tag = this.xmlTagDouble(xml);
                    break;

                case "TagDatalog":
                    tag = this.xmlTagDatalog(xml);
                    break;

                case "TagEvent":
					tag = this.xmlTagEvent(xml);
                    break;

				case "TagListDouble":
				case "TagListInt":
					tag = (Tag)this.xmlTagList(xml, tagType);
					break;

                default:
                    tag = null;
                    break;
            }

			// The value goes in through the ValueStr setter after construction. A failed
			// conversion is ignored and the tag is still returned.
			if (tag != null && tagValue != null)
			{
				try
				{
					tag.ValueStr = tagValue;
				}
				catch { /* value may not type match */ }
			}
           return tag;
        }
        
        /// <summary>
        /// Fills the attributes shared by every tag type into p and returns the Id. Each attribute
        /// is read in its own try, and the property is assigned only after a successful parse, so a
        /// missing or malformed attribute (ReadOnly="yes", say) leaves p's existing value. Id falls
        /// back to 0. Default is handed back raw in defaultStr, unchanged when absent, for the
        /// caller to parse by its own type.
        /// </summary>
        private int initCommonTagAttributes(XmlReader xml, Tag.Properties p, ref string defaultStr)
        {
            // attempt to read ID first
            int ID = 0;
            string str = string.Empty;
            try
            {
                str = xml.GetAttribute("Id");
                ID = str != null ? Int32.Parse(str) : 0;
            }
            catch (Exception)
            {
                //do nothing - default ID value OK
            }

            // now read all the other properties
            try { str = xml.GetAttribute("Name"); p.Name = str != null ? str : p.Name; } catch (Exception) { }
            try { str = xml.GetAttribute("Group"); p.Group = str != null ? str : p.Group; } catch (Exception) { }
            try { str = xml.GetAttribute("ReadOnly"); p.IsReadOnly = str != null ? Boolean.Parse(str) : p.IsReadOnly; } catch (Exception) { }
			try { str = xml.GetAttribute("CanDashboard"); p.CanDashboard = str != null ? Boolean.Parse(str) : p.CanDashboard; } catch (Exception) { }
			try { str = xml.GetAttribute("Dashboard"); p.IsDashboard = str != null ? Boolean.Parse(str) : p.IsDashboard; } catch (Exception) { }
			try { str = xml.GetAttribute("Net"); p.IsNetwork = str != null ? Boolean.Parse(str) : p.IsNetwork; } catch (Exception) { }
            try { str = xml.GetAttribute("IsVisible"); p.IsVisible = str != null ? Boolean.Parse(str) : p.IsVisible; } catch (Exception) { }
            try { str = xml.GetAttribute("IsNonVolatile"); p.IsNonVolatile = str != null ? Boolean.Parse(str) : p.IsNonVolatile; } catch (Exception) { }
            try { str = xml.GetAttribute("HmiLabel"); p.HmiLabel = str != null ? str : p.HmiLabel; } catch (Exception) { }
            try { str = xml.GetAttribute("Units"); p.Units = str != null ? str : p.Units; } catch (Exception) { }
            try { str = xml.GetAttribute("Description"); p.Description = str != null ? str : p.Description; } catch (Exception) { }
            try { str = xml.GetAttribute("IsValueValid"); p.IsValueValid = str != null ? Boolean.Parse(str) : p.IsValueValid; } catch (Exception) { }
            try
            {
                str = xml.GetAttribute("Default");
                defaultStr = str != null ? str : defaultStr;
            }
            catch (Exception)
            {
                str = string.Empty;
                defaultStr = str;
            }
   
            return ID;
        }

        /// <summary>
        /// Default is parsed only when non-empty. A non-boolean Default throws out of this method,
        /// which drops the tag in processTags. HmiValueMap is null when the attribute is absent.
        /// </summary>
        private TagBool xmlTagBool(XmlReader xml)
        {
            string defaultStr = string.Empty;
            TagBool.Properties p = new TagBool.Properties();
            int ID = this.initCommonTagAttributes(xml, p, ref defaultStr);

            // tag specific properties
            if (!string.IsNullOrEmpty(defaultStr))
            {
                p.Default = Boolean.Parse(defaultStr);
            }
            p.HmiValueMap = xml.GetAttribute("HmiValueMap");

            // and return our array
            return new TagBool(p.Name, p) { TagID = ID };
        }

        private TagString xmlTagString(XmlReader xml)
        {
            string defaultStr = string.Empty;
            TagString.Properties p = new TagString.Properties();
            int ID = this.initCommonTagAttributes(xml, p, ref defaultStr);

            // tag specific properties
            if (!string.IsNullOrEmpty(defaultStr))
            {
                p.Default = defaultStr;
            }
            // and return our array
            return new TagString(p.Name, p) { TagID = ID };
        }

        /// <summary>
        /// Reads the common attributes, then the EnumItem children of an Items element. For Items
        /// holding EnumItems named On and Off with Default "Off", items holds both entries and
        /// p.Default is the second. If no item name equals Default, p.Default keeps whatever the
        /// Properties constructor set.
        /// </summary>
        private TagEnum xmlTagEnum(XmlReader xml)
        {
            string defaultStr = string.Empty;
            TagEnum.Properties p = new TagEnum.Properties();
            int ID = this.initCommonTagAttributes(xml, p, ref defaultStr);

            // parse items
            xml.IsStartElement();
            if (xml.IsEmptyElement)
            {
                return new TagEnum(p.Name, p);
            }

            List<EnumItem> items = new List<EnumItem>();
            // Reading stops at the Tag's end element, leaving the reader there so processTags
            // resumes with the next sibling. Elements other than Items are passed over.
            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.Element &&
                    xml.Name == "Items")
                {
                    while (xml.Read())
                    {
                        if (xml.NodeType == XmlNodeType.Element &&
                            xml.Name == "EnumItem")
                        {
                            EnumItem e = new EnumItem();
                            e.Name = xml.GetAttribute("Name");
                            e.Description = xml.GetAttribute("Description");
                            e.Param = xml.GetAttribute("Param");
                            items.Add(e);

                            // Matching is by exact, case-sensitive name, and a later item with the
                            // same name replaces an earlier match.
                            if (defaultStr == e.Name)
                            {
                                p.Default = e;
                            }
                        }
                        else if (xml.NodeType == XmlNodeType.EndElement &&
                            xml.Name == "Items")
                        {
                            break;
                        }
                    }
                }
                else if (xml.NodeType == XmlNodeType.EndElement &&
                    xml.Name == "Tag")
                {
                    break;
                }
            }

            // and return our array
            return new TagEnum(p.Name, p) { TagID = ID, Enums = items };
        }

        /// <summary>
        /// Range limits fall back to Int32.MinValue and Int32.MaxValue when missing or unparsable,
        /// because Int32.Parse throws on null and the catch supplies the extreme. A Default that
        /// isn't an integer throws out of the method.
        /// </summary>
        private TagInt xmlTagInt(XmlReader xml)
        {
            string defaultStr = string.Empty;
            TagInt.Properties p = new TagInt.Properties();
            int ID = this.initCommonTagAttributes(xml, p, ref defaultStr);

            // tag specific properties
            if (!string.IsNullOrEmpty(defaultStr))
            {
                p.Default = Int32.Parse(defaultStr);
            }
            try
            {
                p.RawMin = Int32.Parse(xml.GetAttribute("RawMin"));
            }
            catch
            {
                // default value is Int32.MinValue which cannot be read in here
                p.RawMin = Int32.MinValue;
            }
            try
            {
                p.RawMax = Int32.Parse(xml.GetAttribute("RawMax"));
            }
            catch
            {
                // default value is Int32.MaxValue which cannot be read in here
                p.RawMax = Int32.MaxValue;
            }

            try
            {
                p.EuMin = Int32.Parse(xml.GetAttribute("EuMin"));
            }
            catch
            {
                // default value is Int32.MinValue which cannot be read in here
                p.EuMin = Int32.MinValue;
            }
            try
            {
                p.EuMax = Int32.Parse(xml.GetAttribute("EuMax"));
            }
            catch
            {
                // default value is Int32.MaxValue which cannot be read in here
                p.EuMax = Int32.MaxValue;
            }
            try
            {
                // GetAttribute returns null for a missing EuTag rather than throwing, so p.EuTag
                // can end up null.
                p.EuTag = xml.GetAttribute("EuTag");
            }
            catch
            {
                p.EuTag = string.Empty;
            }

            // and return our array
            return new TagInt(p.Name, p) { TagID = ID };
        }

        /// <summary>
        /// Mirrors xmlTagInt with doubles, falling back to Double.MinValue and Double.MaxValue. It
        /// also reads HmiPrecision, defaulting to TagDouble.DefaultHmiPrecision. Double.Parse uses
        /// the current culture, as does the encoder's ToString, so text written and read under the
        /// same culture round-trips.
        /// </summary>
        private TagDouble xmlTagDouble(XmlReader xml)
        {
            string defaultStr = string.Empty;
            TagDouble.Properties p = new TagDouble.Properties();
            int ID = this.initCommonTagAttributes(xml, p, ref defaultStr);

            // tag specific properties
            if (!string.IsNullOrEmpty(defaultStr))
            {
                p.Default = Double.Parse(defaultStr);
            }

            try
            {
                p.RawMin = Double.Parse(xml.GetAttribute("RawMin"));
            }
            catch
            {
                p.RawMin = Double.MinValue;
            }
            try
            {
                p.RawMax = Double.Parse(xml.GetAttribute("RawMax"));
            }
            catch
            {
                p.RawMax = Double.MaxValue;
            }

            try
            {
                p.EuMin = Double.Parse(xml.GetAttribute("EuMin"));
            }
            catch
            {
                p.EuMin = Double.MinValue;
            }
            try
            {
                p.EuMax = Double.Parse(xml.GetAttribute("EuMax"));
            }
            catch
            {
                p.EuMax = Double.MaxValue;
            }
            try
            {
                p.EuTag = xml.GetAttribute("EuTag");
            }
            catch
            {
                p.EuTag = string.Empty;
            }

			try
			{
				p.Precision = Int32.Parse(xml.GetAttribute("HmiPrecision"));
			}
			catch
			{
				p.Precision = TagDouble.DefaultHmiPrecision;
			}
            // and return our array
            return new TagDouble(p.Name, p) { TagID = ID };
        }

        /// <summary>
        /// IsEnabled defaults to true and WaitForWarmup to false when absent. LogLevel,
        /// TriggerCondition and IsLatching are required: a missing one throws, and processTags then
        /// skips the tag. Enum names are matched case-insensitively.
        /// </summary>
        private TagEvent xmlTagEvent(XmlReader xml)
        {
            string defaultStr = string.Empty;
            TagEvent.Properties p = new TagEvent.Properties();
            int ID = this.initCommonTagAttributes(xml, p, ref defaultStr);

            // tag specific properties
            if (!string.IsNullOrEmpty(defaultStr))
            {
                p.Default = Boolean.Parse(defaultStr);
            }

            p.IsEnabled = xml.GetAttribute("IsEnabled") == null ? 
                true : Boolean.Parse(xml.GetAttribute("IsEnabled"));
            p.LogLevel = (TagEvent.Level)Enum.Parse(typeof(TagEvent.Level), 
                xml.GetAttribute("LogLevel"), true); 
            p.TriggerTag = xml.GetAttribute("TriggerTag");
            p.TriggerCondition = (TagEvent.TagTriggerCondition)Enum.Parse(typeof(TagEvent.TagTriggerCondition),
                xml.GetAttribute("TriggerCondition"), true);
            p.TriggerThresholdValue1 = xml.GetAttribute("TriggerThresholdValue1");
            p.TriggerThresholdValue2 = xml.GetAttribute("TriggerThresholdValue2");
            p.IsLatching = Boolean.Parse(xml.GetAttribute("IsLatching"));
            p.WaitForWarmup = xml.GetAttribute("WaitForWarmup") == null ?
                false : Boolean.Parse(xml.GetAttribute("WaitForWarmup"));

            // and return our array
            return new TagEvent(p.Name, p) { TagID = ID };
        }
        
        /// <summary>
        /// Category is required and matched case-insensitively; it decides which extra attributes
        /// are read further down.
        /// </summary>
        private TagDatalog xmlTagDatalog(XmlReader xml)
        {
            string defaultStr = string.Empty;
            TagDatalog.Properties p = new TagDatalog.Properties();
            int ID = this.initCommonTagAttributes(xml, p, ref defaultStr);

            // tag specific properties
            if (!string.IsNullOrEmpty(defaultStr))
            {
                p.Default = defaultStr;
            }

            p.IsEnabled = xml.GetAttribute("IsEnabled") == null ? 
                true : Boolean.Parse(xml.GetAttribute("IsEnabled"));
            p.Category = (TagDatalog.CategoryType)Enum.Parse(typeof(TagDatalog.CategoryType), 
                xml.GetAttribute("Category"), true);

            // DateTime conversion - the configuration X can exist in internal or external format
            // so we have to handle checking for both forms. Legacy form is "mm/dd/yyyy hh:mm:ss" or "hh:mm:ss"
            // or invalid.            
            string startTimeStr = xml.GetAttribute("StartTime") ?? string.Empty;
            DateTime temp;
            // Only the form with both '/' and ':' is treated as UTC. DateTime.Parse yields an
            // Unspecified kind, which ToLocalTime converts as if it were UTC, matching the
            // encoder's ToUniversalTime output.
            if (startTimeStr.Contains('/') && startTimeStr.Contains(':'))
            {
                // internal format "mm/dd/yyyy hh:mm:ss" (UTC time)
                DateTime dt = DateTime.Parse(startTimeStr);
                temp = dt.ToLocalTime();
            }
            else if (startTimeStr.Contains(':'))
            {
                // external format "hh:mm:ss" in local time - this is deprecated form
                string day = DateTime.Now.AddDays(-2).ToShortDateString();
                string time = startTimeStr;
                temp = DateTime.Parse(String.Format("{0} {1}", day, time));
            }
            else
            {
                // invalid/missing
                string day = DateTime.Now.ToShortDateString();
                string time = "12:00:00 AM";
                temp = DateTime.Parse(String.Format("{0} {1}", day, time));
            }
            // Seconds and milliseconds are always cut off, so every start time falls on a whole
            // minute.
            p.StartTime = new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour, temp.Minute, 0);
             
                        
            int recs;
            try
            {
                string val = xml.GetAttribute("MaxRecords");
                recs = Int32.Parse(val);
            }
            catch (Exception)
            {
                // A missing or non-numeric MaxRecords falls back to
                // TagDatalog.DEFAULT_MAX_RECORDS_EXISTING.
                recs = TagDatalog.DEFAULT_MAX_RECORDS_EXISTING;
            }
            p.MaxRecords = recs;

            switch (p.Category)
            {
                case TagDatalog.CategoryType.PeriodicInterval:
                    // Interval is in whole minutes: "15" gives a 15-minute TimeSpan, while a
                    // missing or fractional value throws.
                    p.Interval = TimeSpan.FromMinutes(Int32.Parse(xml.GetAttribute("Interval")));
                    p.IsAveraged = (xml.GetAttribute("IsAveraged") == null ? 
                        false : Boolean.Parse(xml.GetAttribute("IsAveraged")));
                    break;

                case TagDatalog.CategoryType.SpecificTimes:
                    // SpecificTimes is a comma-separated list, with each entry trimmed and parsed
                    // on its own. "08:00:00, 17:30:00" yields two times, each on the current date,
                    // since DateTime.Parse supplies today for a time-only string. A missing
                    // attribute throws.
                    string[] parts = xml.GetAttribute("SpecificTimes").Split(',');
                    List<DateTime> parsedTimes = new List<DateTime>();
                    foreach (string p1 in parts)
                    {
                        parsedTimes.Add(DateTime.Parse(p1.Trim()));
                    }
                    p.SpecificTimes = parsedTimes.ToArray();
                    break;

                case TagDatalog.CategoryType.TagTrigger:
                    p.TriggerTag = xml.GetAttribute("TriggerTag");
                    p.TriggerCondition = (TagDatalog.TagTriggerCondition)Enum.Parse(typeof(TagDatalog.TagTriggerCondition), 
                        xml.GetAttribute("TriggerCondition"), true);
                    p.TriggerThresholdValue1 = xml.GetAttribute("TriggerThresholdValue1");
                    p.TriggerThresholdValue2 = xml.GetAttribute("TriggerThresholdValue2");
                    break;
            }
            // LogTags is read for every category and is null when absent.
            p.LogTags = xml.GetAttribute("LogTags");

            // and return our array
            return new TagDatalog(p.Name, p) { TagID = ID };
        }
			
		/// <summary>
		/// Handles both list types. The raw Default text is converted with the Properties'
		/// fromCsvString and also kept unchanged as DefaultValueStr. Only TagListDouble reads
		/// HmiPrecision, defaulting to TagListDouble.DefaultPrecision, and any other type name
		/// returns null.
		/// </summary>
		private Cylavel.Common.ITagList xmlTagList(XmlReader xml, string tagType)
		{
			int ID;
			string defaultStr = string.Empty;

			switch (tagType)
			{
				case "TagListInt":
					TagListInt.Properties pi = new TagListInt.Properties();
					ID = this.initCommonTagAttributes(xml, pi, ref defaultStr);
					pi.Default = pi.fromCsvString(defaultStr);
					return new TagListInt(pi.Name, pi) { TagID = ID, DefaultValueStr = defaultStr };

				case "TagListDouble":
					TagListDouble.Properties pd = new TagListDouble.Properties();
					ID = this.initCommonTagAttributes(xml, pd, ref defaultStr);
					pd.Default = pd.fromCsvString(defaultStr);
					try
					{
						pd.Precision = Int32.Parse(xml.GetAttribute("HmiPrecision"));
					}
					catch
					{
						pd.Precision = TagListDouble.DefaultPrecision;
					}
					return new TagListDouble(pd.Name, pd) { TagID = ID, DefaultValueStr = defaultStr };
			}
			return null;
		}

        // Fill tag list with tags from Xml
        private List<Cylavel.Common.ITag> processTags(XmlReader xml)
        {
            // Reads sibling nodes until the Tags end element. Each Tag is decoded inside its own
            // try, so a tag that throws or has an unknown type is left out and the rest are still
            // read. The list is empty, not null, when no tag survives.
            List<Cylavel.Common.ITag> tagList = new List<Cylavel.Common.ITag>();
            Cylavel.Common.ITag tag = null;
            
            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.EndElement &&
                    xml.Name == "Tags")
                {
                    break;
                }

                if (xml.NodeType == XmlNodeType.Element &&
                    xml.Name == "Tag")
                {
                    try
                    {
                        tag = this.decodeNodeTag(xml);
                        if (tag != null)
                        {
                            tagList.Add(tag);
                        }
                    }
                    catch (Exception)
                    {
					}
                }
            }
            return tagList;
        } 
        #endregion


    }
}
