/*
 * Serializes tags to XML strings in the shape TagDefinitionXmlDecoder reads. Each public method
 * opens a Utf8StringWriter wrapped in an XmlTextWriter and hands it to a private writer.
 * XmlTagCommon starts the Tag element and writes the attributes shared by the types; the
 * type-specific writer then appends its own attributes and any child elements, and closes the
 * element. EncodeTags wraps every tag of a manager in CYLAVEL and Tags elements, the layout
 * DecodeTags looks for, and encode dispatches on TagType to the right writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Cylavel.Tags.Serializer
{
	public class TagDefinitionXmlEncoder : ITagEncoder<string>
	{
		private bool persistValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="Cylavel.Tags.Serializer.TagDefinitionXmlEncoder"/> class.
		/// By default the tag value is not encoded.
		/// </summary>
		public TagDefinitionXmlEncoder()
			: this(false)
		{
		}

		public TagDefinitionXmlEncoder(bool persistTagValue)
		{
			this.persistValue = persistTagValue;
        }

        #region ITagEncoder<string> Members

        /// <summary>
        /// Writes a single Property element with TagID, Name and Value, the layout DecodeProperty
        /// reads back.
        /// </summary>
        public string EncodeProperty(int tagID, string property, string value)
        {
            using (TextWriter s = new Utf8StringWriter())
            {
                using (XmlWriter xml = new XmlTextWriter(s))
                {
                    xml.WriteStartElement("Property");
                    xml.WriteAttributeString("TagID", tagID.ToString());
                    xml.WriteAttributeString("Name", property);
					xml.WriteAttributeString("Value", value);
					xml.WriteEndElement();
                    return s.ToString();
                }
            }
        }

        /// <summary>
        /// Dispatches on the tag's TagType, so a tag of any supported type can pass through this
        /// overload; the typed overloads below call their writer directly.
        /// </summary>
        public string Encode(Tag t)
        {
            using (TextWriter s = new Utf8StringWriter())
            {
                using (XmlWriter xml = new XmlTextWriter(s))
                {
                    this.encode(xml, t);
                    return s.ToString();
                }
            }
        }

		public string Encode(Cylavel.Common.ITagList t)
		{
			using (TextWriter s = new Utf8StringWriter())
			{
				using (XmlWriter xml = new XmlTextWriter(s))
				{
					this.encodeList(xml, t);
					return s.ToString();
				}
			}
		}

        public string Encode(TagEvent t)
        {
            using (TextWriter s = new Utf8StringWriter())
            {
                using (XmlWriter xml = new XmlTextWriter(s))
                {
                    this.encodeEvent(xml, t);
                    return s.ToString();
                }
            }
        }

        public string Encode(TagDatalog t)
        {
            using (TextWriter s = new Utf8StringWriter())
            {
                using (XmlWriter xml = new XmlTextWriter(s))
                {
                    this.encodeDatalog(xml, t);
                    return s.ToString();
                }
            }
        }

        public string Encode(TagBool t)
        {
            using (TextWriter s = new Utf8StringWriter())
            {
                using (XmlWriter xml = new XmlTextWriter(s))
                {
                    this.encodeBool(xml, t);
                    return s.ToString();
                }
            }
        }

        public string Encode(TagDouble t)
        {
            using (TextWriter s = new Utf8StringWriter())
            {
                using (XmlWriter xml = new XmlTextWriter(s))
                {
                    this.encodeDouble(xml, t);
                    return s.ToString();
                }
            }
        }

        public string Encode(TagInt t)
        {
            using (TextWriter s = new Utf8StringWriter())
            {
                using (XmlWriter xml = new XmlTextWriter(s))
                {
                    this.encodeInt(xml, t);
                    return s.ToString();
                }
            }
        }

        public string Encode(TagString t)
        {
            using (TextWriter s = new Utf8StringWriter())
            {
                using (XmlWriter xml = new XmlTextWriter(s))
                {
                    this.encodeString(xml, t);
                    return s.ToString();
                }
            }
        }

        public string Encode(TagEnum t)
        {
            using (TextWriter s = new Utf8StringWriter())
            {
                using (XmlWriter xml = new XmlTextWriter(s))
                {
                    this.encodeEnum(xml, t);
                    return s.ToString();
                }
            }
        }

        /// <summary>
        /// Produces a full document for a tag manager: the declaration, the root CYLAVEL element
        /// and a Tags wrapper around one Tag element per tag.
        /// </summary>
        public string EncodeTags(Cylavel.Common.ITagsManager t)
        {
            using (TextWriter s = new Utf8StringWriter())
            {
                using (XmlWriter xml = new XmlTextWriter(s))
                {
                    // No WriteStartDocument call is made, so the declaration is written raw; it
                    // has to come before the root element.
                    xml.WriteRaw("<?xml version=\"1.0\" encoding=\"utf-8\"?>"); 
                    xml.WriteStartElement("CYLAVEL");
                    xml.WriteStartElement("Tags");
                    
                    // foreach casts each item of the manager to Tag. encode throws
                    // ApplicationException for an unknown TagType, which abandons the whole
                    // string.
                    foreach (Tag tag in t)
                    {
                        this.encode(xml, tag);
                    }
                    
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    return s.ToString();
                }
            }
        }

        #endregion

        #region Private Methods
        private void encode(XmlWriter xml, Tag t)
        {
            // These type strings are the ones decodeNodeTag switches on, so a new type needs a
            // case here and a matching reader there.
            switch (t.TagType)
            {
                case "TagDouble":
                    this.encodeDouble(xml, (TagDouble)t);
                    break;
                case "TagInt":
                    this.encodeInt(xml, (TagInt)t);
                    break;
                case "TagBool":
                    this.encodeBool(xml, (TagBool)t);
                    break;
                case "TagString":
                    this.encodeString(xml, (TagString)t);
                    break;
                case "TagEnum":
                    this.encodeEnum(xml, (TagEnum)t);
                    break;
                case "TagEvent":
                    this.encodeEvent(xml, (TagEvent)t);
                    break;
                case "TagDatalog":
                    this.encodeDatalog(xml, (TagDatalog)t);
                    break;
				case "TagListDouble":
				case "TagListInt":
					this.encodeList(xml, (Cylavel.Common.ITagList)t);
					break;
				default:
                    throw new ApplicationException("Unknown tag type!");
            }
        }
		private void encodeList(XmlWriter xml, Cylavel.Common.ITagList t)
		{
			this.XmlTagCommon(xml, (Tag)t);
			// This is an exact type comparison, so only a TagListDouble itself, not a subclass,
			// gets HmiPrecision, which xmlTagList reads back for the double list only.
			if (((Cylavel.Common.ITag)t).GetType() == typeof(TagListDouble))
			{
				TagListDouble td = t as TagListDouble;
				xml.WriteAttributeString("HmiPrecision", td.Precision.ToString());
			}
			xml.WriteEndElement();
		}

        /// <summary>
        /// Booleans are written by ToString as "True" or "False", which Boolean.Parse accepts when
        /// decoding. LogLevel, TriggerCondition and IsLatching are always written, and xmlTagEvent
        /// throws if any of them is missing.
        /// </summary>
        private void encodeEvent(XmlWriter xml, TagEvent t)
        {
            this.XmlTagCommon(xml, (Tag)t);
            xml.WriteAttributeString("IsEnabled", t.IsEnabled.ToString());
            xml.WriteAttributeString("LogLevel", t.LogLevel.ToString());
            xml.WriteAttributeString("TriggerTag", t.TriggerTag.ToString());
            xml.WriteAttributeString("TriggerCondition", t.TriggerCondition.ToString());
            xml.WriteAttributeString("TriggerThresholdValue1", t.TriggerThresholdValue1.ToString());
            xml.WriteAttributeString("TriggerThresholdValue2", t.TriggerThresholdValue2.ToString());
            xml.WriteAttributeString("IsLatching", t.IsLatching.ToString());
            xml.WriteAttributeString("WaitForWarmup", t.WaitForWarmup.ToString());
            xml.WriteEndElement();
        }

        private void encodeDatalog(XmlWriter xml, TagDatalog t)
        {
            this.XmlTagCommon(xml, (Tag)t);
            xml.WriteAttributeString("IsEnabled", t.IsEnabled.ToString());
            xml.WriteAttributeString("Category", t.Category.ToString());
            // StartTime is stored in UTC. The resulting string contains '/' and ':', so
            // xmlTagDatalog parses it as UTC and converts it back to local time.
            xml.WriteAttributeString("StartTime", t.StartTime.ToUniversalTime().ToString());
            xml.WriteAttributeString("MaxRecords", t.MaxRecords.ToString());

            switch (t.Category)
            {
                case TagDatalog.CategoryType.PeriodicInterval:
                    // TotalMinutes of a 15-minute interval is written as "15", which the decoder
                    // parses as a whole number of minutes.
                    xml.WriteAttributeString("Interval", t.Interval.TotalMinutes.ToString());
                    xml.WriteAttributeString("IsAveraged", t.IsAveraged.ToString());
                    break;

                case TagDatalog.CategoryType.SpecificTimes:
                    List<string> ts = new List<string>();
                    foreach (DateTime val in t.SpecificTimes)
                    {
                        // Only the time of day is kept, and the times are joined with commas. The
                        // decoder splits on the commas, and each time comes back on the decoding
                        // day.
                        ts.Add(val.ToLongTimeString());
                    }
                    xml.WriteAttributeString("SpecificTimes", string.Join(",", ts.ToArray()));
                    break;

                case TagDatalog.CategoryType.TagTrigger:
                    xml.WriteAttributeString("TriggerTag", t.TriggerTag.ToString());
                    xml.WriteAttributeString("TriggerCondition", t.TriggerCondition.ToString());
                    xml.WriteAttributeString("TriggerThresholdValue1", t.TriggerThresholdValue1.ToString());
                    xml.WriteAttributeString("TriggerThresholdValue2", t.TriggerThresholdValue2.ToString());
                    break;
            }
            xml.WriteAttributeString("LogTags", t.LogTags);
            xml.WriteEndElement();
        }

        private void encodeBool(XmlWriter xml, TagBool t)
        {
            this.XmlTagCommon(xml, (Tag)t);
            TagBool.Properties p = t.GetProperties() as TagBool.Properties;
            // HmiValueMap is omitted when empty; on decoding, an absent attribute becomes null
            // rather than an empty string.
            if (!string.IsNullOrEmpty(p.HmiValueMap))
            {
                xml.WriteAttributeString("HmiValueMap", p.HmiValueMap);
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Writes every limit, including the extremes the decoder uses as fallbacks, so a decoded
        /// tag keeps the same range. HmiPrecision is written for doubles only.
        /// </summary>
        private void encodeDouble(XmlWriter xml, TagDouble t)
        {
            this.XmlTagCommon(xml, (Tag)t);
            TagDouble.Properties p = (TagDouble.Properties)t.GetProperties();
            xml.WriteAttributeString("RawMin", p.RawMin.ToString());
            xml.WriteAttributeString("RawMax", p.RawMax.ToString());
            xml.WriteAttributeString("EuMin", p.EuMin.ToString());
            xml.WriteAttributeString("EuMax", p.EuMax.ToString());
            xml.WriteAttributeString("EuTag", p.EuTag);
			xml.WriteAttributeString("HmiPrecision", p.Precision.ToString());
            xml.WriteEndElement();
        }

        private void encodeInt(XmlWriter xml, TagInt t)
        {
            this.XmlTagCommon(xml, (Tag)t);
            TagInt.Properties p = (TagInt.Properties)t.GetProperties();
            xml.WriteAttributeString("RawMin", p.RawMin.ToString());
            xml.WriteAttributeString("RawMax", p.RawMax.ToString());
            xml.WriteAttributeString("EuMin", p.EuMin.ToString());
            xml.WriteAttributeString("EuMax", p.EuMax.ToString());
            xml.WriteAttributeString("EuTag", p.EuTag);
            xml.WriteEndElement();
        }

        /// <summary>
        /// String tags carry no attributes beyond the common ones.
        /// </summary>
        private void encodeString(XmlWriter xml, TagString t)
        {
            this.XmlTagCommon(xml, (Tag)t);
            xml.WriteEndElement();
        }

        /// <summary>
        /// All attributes must be written before the Items child starts, because XmlWriter cannot
        /// add attributes once element content has begun. The two closing calls end Items and then
        /// Tag. The enum default travels as the Default attribute and is matched to an item by Name
        /// on decoding.
        /// </summary>
        private void encodeEnum(XmlWriter xml, TagEnum t)
        {
            this.XmlTagCommon(xml, (Tag)t);
            xml.WriteStartElement("Items");
            foreach (EnumItem e in t.Enums)
            {
                xml.WriteStartElement("EnumItem");
                xml.WriteAttributeString("Name", e.Name);
                xml.WriteAttributeString("Description", e.Description);
                xml.WriteAttributeString("Param", e.Param);
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
            xml.WriteEndElement();
        }

        /// <summary>
        /// Starts a Tag element and leaves it open; every caller must add its attributes and then
        /// close it. The ReadOnly attribute is written from IsNative and read back into IsReadOnly.
        /// Value is always written, but the decoder applies it only when constructed with
        /// decodeTagValue true.
        /// </summary>
        private void XmlTagCommon(XmlWriter xml, Tag t)
        {
            xml.WriteStartElement("Tag");
            xml.WriteAttributeString("type", t.TagType);
            xml.WriteAttributeString("Name", t.Name);
            xml.WriteAttributeString("HmiLabel", t.HmiLabel);
            xml.WriteAttributeString("Id", t.TagID.ToString());
            xml.WriteAttributeString("Group", t.Group);
            xml.WriteAttributeString("ReadOnly", t.IsNative.ToString());
			xml.WriteAttributeString("CanDashboard", t.CanDashboard.ToString());
            xml.WriteAttributeString("Dashboard", t.IsDashboard.ToString());
            xml.WriteAttributeString("Net", t.IsNetwork.ToString());
            xml.WriteAttributeString("Units", t.Units.ToString());
            xml.WriteAttributeString("Default", t.DefaultValueStr);
            xml.WriteAttributeString("Description", t.Description);
            xml.WriteAttributeString("IsVisible", t.IsVisible.ToString());
            xml.WriteAttributeString("IsValueValid", t.IsValueValid.ToString());
            xml.WriteAttributeString("IsNonVolatile", t.IsNonVolatile.ToString());
			xml.WriteAttributeString("Value", t.ValueStr);
		} 
        #endregion

        #region Utf8StringWriter
        /// <summary>
        /// Reports UTF-8 instead of StringWriter's UTF-16, so an XmlWriter that consults the
        /// TextWriter's Encoding would label its output UTF-8. The text itself is still collected
        /// as a .NET string.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        } 
        #endregion

    }
}
