/*
 * Defines the messages sent over multicast to keep tag copies in step: value changes, tag
 * creation, deletion and property changes. On the wire each message is one identifying character
 * followed by a type-specific payload. Encode prepends the character, and Decode drops it before
 * handing the rest to the subclass. ParseMessageId exposes that first character so a message type
 * can be chosen before decoding. Execute then passes the message to the matching overload of
 * IMulticastTagCommandHandlers.
 */
using System;
using Cylavel.Common;

namespace Cylavel.Tags.Remoting
{
	#region TagUpdateMessage abstract message base type

    public abstract class TagUpdateMessage
    {
        #region Construction

        public TagUpdateMessage(char id)
        {
            Id = id;
        }

        public TagUpdateMessage(TagUpdateMessage rhs)
        {
            Id = rhs.Id;
        }

        #endregion

        #region Abstract Methods

        public abstract TagUpdateMessage Clone();
        public abstract bool Execute(IMulticastTagCommandHandlers handlers);

        protected abstract String EncodeMessage();
        protected abstract bool DecodeMessage(String data);

        #endregion

        #region Public Operations

        /// <summary>
        /// Throws for an empty string because raw[0] has no character to read.
        /// </summary>
        public static char ParseMessageId(string raw)
        {
            return raw[0];
        }

        public char Id { get; private set; }
        
        public String Encode()
        {
            return String.Format("{0}{1}", Id, EncodeMessage());
        }

        /// <summary>
        /// Drops the first character without checking it against Id, so the right message type must
        /// already have been chosen.
        /// </summary>
        public bool Decode(string data)
        {
            return DecodeMessage(data.Substring(1));
        }

        #endregion
    }

	#endregion 

	#region UpdateValueMessage - used to propogate tag value changes

    public sealed class UpdateValueMessage : TagUpdateMessage
    {
        private const char MsgId = 'V';

        public UpdateValueMessage()
            : this(new TagValue(0,false,String.Empty,DateTime.Now))
        {
        }

        public UpdateValueMessage(ITag t)
            : this(new TagValue(t.TagID, t.IsValueValid, t.ValueStr, t.LastUpdated))
        {
        }

        public UpdateValueMessage(TagValue tag)
            : base(MsgId)
        {
            Tag = tag;
        }

        public UpdateValueMessage(UpdateValueMessage rhs)
            : base(rhs)
        {
            Tag = new TagValue(rhs.Tag);
        }

        public TagValue Tag { get; private set; }

        public override TagUpdateMessage Clone()
        {
            return new UpdateValueMessage(this);
        }

        /// <summary>
        /// Passing this lets overload resolution pick the UpdateValueMessage handler; each subclass
        /// repeats this line for the same reason.
        /// </summary>
        public override bool Execute(IMulticastTagCommandHandlers handlers)
        {
            return handlers.Execute(this);
        }


        private static readonly Char[] delimiter = { '=' };

        /// <summary>
        /// Payload is "id=valid=ticks=value", e.g. "12=True=500=3.5". The value goes last because
        /// it may itself contain '='.
        /// </summary>
        protected override String EncodeMessage()
        {
	        return String.Format("{0}={1}={2}={3}",Tag.Id, Tag.IsValueValid, Tag.Timestamp.Ticks, Tag.Value);
        }

        /// <summary>
        /// The first three fields come from the split, but the value is cut from the original
        /// string so any '=' inside it survives. For "12=True=500=a=b" the offset is 2+4+3+3 = 12,
        /// giving "a=b". With fewer than three fields Tag is left unchanged and the method still
        /// returns true; any parse error returns false.
        /// </summary>
        protected override bool DecodeMessage(String data)
        {
            try
            {
                var rawData = data.Split(delimiter);

                if (rawData.Length > 2)
                {
                    int tagId = Int32.Parse(rawData[0]);
                    bool isValueValid = Boolean.Parse(rawData[1]);
                    var ts = new DateTime(Int64.Parse(rawData[2]));

                    int valueOffset = rawData[0].Length + rawData[1].Length + rawData[2].Length + 3;
                    String value = data.Substring(valueOffset, data.Length - valueOffset);

                    Tag = new TagValue(tagId, isValueValid, value, ts);
                }
            }
            catch
            {
                return false;
            }
	        return true;
        }
    }

	#endregion 

	#region CreateTagMessage - used when a new tag is registered on the master

    public sealed class CreateTagMessage : TagUpdateMessage
    {
        private const char MsgId = 'C';

        /// <summary>
        /// Defaults to TagNull.Instance so a message created for decoding starts with a non-null
        /// tag.
        /// </summary>
        public CreateTagMessage() : this(TagNull.Instance) {}

        public CreateTagMessage(ITag tag)
            : base(MsgId)
        {
            Tag = tag;
        }

        public CreateTagMessage(CreateTagMessage rhs)
            : base(rhs)
        {
            // Requires the tag to implement ICloneable; otherwise the cast throws.
            Tag = (ITag) ((ICloneable) rhs.Tag).Clone();
        }

        public ITag Tag { get; private set; }

        public override TagUpdateMessage Clone()
        {
            return new CreateTagMessage(this);
        }

        public override bool Execute(IMulticastTagCommandHandlers handlers)
        {
            return handlers.Execute(this);
        }

        /// <summary>
        /// Payload is the tag's XML definition; the cast to Tag throws for an ITag of another type.
        /// </summary>
        protected override String EncodeMessage()
        {
            var encoder = new Serializer.TagDefinitionXmlEncoder();
            return encoder.Encode((Tag)Tag);
        }

        /// <summary>
        /// The payload text is turned into bytes with ASCII.ToByteArray and read back through a
        /// StreamReader for the XML decoder. Any failure returns false.
        /// </summary>
        protected override bool DecodeMessage(String data)
        {
            try
            {
                using (var memStream = new System.IO.MemoryStream(ASCII.ToByteArray(data)))
                using (var streamReader = new System.IO.StreamReader(memStream))
                {
                    var decoder = new Serializer.TagDefinitionXmlDecoder();
                    Tag = decoder.Decode(streamReader);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }

	#endregion 

	#region DeleteTagMessage - used when a tag is being de-registered (deleted) on the master

    public sealed class DeleteTagMessage : TagUpdateMessage
    {
        private const char MsgId = 'D';

        public DeleteTagMessage() : this(0) {}

        public DeleteTagMessage(int tagID)
            : base(MsgId)
        {
            TagID = tagID;
        }

        public DeleteTagMessage(DeleteTagMessage rhs)
            : base(rhs)
        {
            TagID = rhs.TagID;
        }

        public int TagID { get; private set; }

        public override TagUpdateMessage Clone()
        {
            return new DeleteTagMessage(this);
        }

        public override bool Execute(IMulticastTagCommandHandlers handlers)
        {
            return handlers.Execute(this);
        }

	    /// <summary>
	    /// Payload is just the decimal tag id, so tag 42 is sent as "D42".
	    /// </summary>
	    protected override string EncodeMessage()
	    {
	        return TagID.ToString();
	    }

        protected override bool DecodeMessage(String data)
        {
            try
            {
	            TagID = Int32.Parse(data);
				return true;
    		}
			catch
			{
				return false;
			}
	    }
    }

	#endregion

	#region UpdatePropertyMessage - used when a non-value tag property is changed

    public sealed class UpdatePropertyMessage : TagUpdateMessage
    {
        private const char MsgId = 'U';

        public UpdatePropertyMessage()
            : this(0, String.Empty, String.Empty)
        {
        }

        public UpdatePropertyMessage(int tagID, String property, String value)
            : base(MsgId)
        {
            TagID = tagID;
            Property = property;
            Value = value;
        }

        public UpdatePropertyMessage(UpdatePropertyMessage rhs)
            : base(rhs)
        {
            TagID = rhs.TagID;
            Property = rhs.Property;
            Value = rhs.Value;
        }

        public int TagID { get; private set; }

        public String Property { get; private set; }

        public String Value { get; private set; }

        public override TagUpdateMessage Clone()
        {
            return new UpdatePropertyMessage(this);
        }

        public override bool Execute(IMulticastTagCommandHandlers handlers)
        {
            return handlers.Execute(this);
        }

        /// <summary>
        /// Payload is XML built from the tag id, property name and value.
        /// </summary>
        protected override String EncodeMessage()
        {
            var encoder = new Serializer.TagDefinitionXmlEncoder();
            return encoder.EncodeProperty(TagID, Property, Value);
        }

        /// <summary>
        /// The decoded fields are stored only when the returned tag id is positive. Otherwise the
        /// message keeps its previous fields and the method still returns true.
        /// </summary>
        protected override bool DecodeMessage(String data)
        {
            try
            {
                using (var memStream = new System.IO.MemoryStream(ASCII.ToByteArray(data)))
                using (var streamReader = new System.IO.StreamReader(memStream))
                {
                    var property = String.Empty;
                    var value = String.Empty;

                    var decoder = new Serializer.TagDefinitionXmlDecoder();
                    var tagID = decoder.DecodeProperty(streamReader, ref property, ref value);

                    if (tagID > 0)
                    {
                        Property = property;
                        Value = value;
                        TagID = tagID;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }

	#endregion
}
