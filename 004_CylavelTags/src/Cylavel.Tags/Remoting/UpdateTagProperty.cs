using System;
using System.Net.Sockets;
using Cylavel.Tags.Serializer;
using Cylavel.Common;
using System.IO;

namespace Cylavel.Tags.Remoting
{
    /// <summary>
    /// Tag Update Properties command object.
    /// </summary>
    public sealed class UpdateTagProperty : TagControlCommand
    {
        /// <summary>
        /// Default contructor.
        /// </summary>
        public UpdateTagProperty( ) : this( 0, string.Empty, string.Empty) {  }

        /// <summary>
        /// Construct the command with a tag ID, property and value.
        /// </summary>
        /// <param name="tagId">the tag ID that this command corresponds to</param>
        /// <param name="property">tag property name</param>
        /// <param name="value">tag property value</param>
        public UpdateTagProperty(int tagId, string property, string value)
            : base("UpdateTagDefinition")
        {
            // The wire id is "UpdateTagDefinition", not the class name. It is the key the server
            // looks this command up by. The default constructor builds the prototype the server
            // registers.
            this.TagID = tagId;
            this.Property = property;
            this.Value = value;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="rhs">Right hand side data object of type UpdateTagProperty.</param>
        public UpdateTagProperty(UpdateTagProperty rhs)
            : base(rhs)
        {
            this.TagID = rhs.TagID;
            this.Property = rhs.Property;
            this.Value = rhs.Value;
        }

        /// <summary>
        /// Make a deep copy of this command 
        /// </summary>
        /// <returns>TagControlCommand</returns>
        public override TagControlCommand Clone()
        {
            // Strings are immutable, so sharing them with the copy keeps the two independent.
            return new UpdateTagProperty(this);
        }

        /// <summary>
        /// Call this to execute the command on the specified command handler object.
        /// </summary>
        /// <returns>true if successful</returns>
        public override bool Execute(ITagControlCommandHandlers handlers)
        {
            // 'this' has the static type UpdateTagProperty, so the handler overload for this
            // command is chosen at compile time.
            return (handlers.Execute(this));
        }

        /// <summary>
        /// The ID of the tag to update.
        /// </summary>
        public int TagID { get; private set; }

        /// <summary>
        /// The tag property that we are updating.
        /// </summary>
        public string Property { get; private set; }

        /// <summary>
        /// The value to update the tag property to.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Encode the command request message.
        /// If an error has occured, this will return an empty string.
        /// </summary>
        /// <returns>A message string to send to the server.</returns>
        protected override string EncodeRequest()
        {
            // The encoder's XML may span lines; EncodeMessage escapes the line breaks so the
            // request stays one line.
            TagDefinitionXmlEncoder encoder = new TagDefinitionXmlEncoder();
            return (encoder.EncodeProperty(this.TagID, this.Property, this.Value));
        }

        /// <summary>
        /// Decode the command reqest message.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>true if request decoding is successful.</returns>
        protected override bool DecodeRequest(string data)
        {
            try
            {
                using (MemoryStream mem = new MemoryStream(ASCII.ToByteArray(data)))
                {
                    using (StreamReader reader = new StreamReader(mem))
                    {
                        string prop = string.Empty;
                        string val = string.Empty;
                        TagDefinitionXmlDecoder decoder = new TagDefinitionXmlDecoder();
                        // Fields change only when the decoder returns a positive tag id. Otherwise
                        // the values set at construction stay.
                        int id = decoder.DecodeProperty(reader, ref prop, ref val);
                        if (id > 0)
                        {
                            Property = prop;
                            Value = val;
                            TagID = id;
                            return (true);
                        }
                    }
                }
            }
            catch (Exception )
            {
                // Any exception from reading or decoding the XML is reported as a decode failure.
                return (false);
            }

            return (true);
        }
    }
}
