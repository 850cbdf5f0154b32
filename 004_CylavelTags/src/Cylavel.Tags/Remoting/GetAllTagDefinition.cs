using System;
using System.Net.Sockets;
using Cylavel.Tags.Serializer;
using System.IO;
using Cylavel.Common;

namespace Cylavel.Tags.Remoting
{
    /// <summary>
    /// Get all tags definition command object.
    /// </summary>
    public sealed class GetAllTagDefinition : TagControlCommand
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public GetAllTagDefinition( )
            : base("GetTagsDef")
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="rhs">Right hand side data object of type GetAllTagDefinition.</param>
        public GetAllTagDefinition(GetAllTagDefinition rhs)
            : base(rhs)
        {
            // The TagsManager reference is shared with rhs, not copied.
            this.Tags = rhs.Tags;
        }

        /// <summary>
        /// Make a deep copy of this command 
        /// </summary>
        /// <returns>TagControlCommand</returns>
        public override TagControlCommand Clone()
        {
            return new GetAllTagDefinition(this);
        }

        /// <summary>
        /// Call this to execute the command on the specified command handler object.
        /// </summary>
        /// <returns>true if successful</returns>
        public override bool Execute(ITagControlCommandHandlers handlers)
        {
            return (handlers.Execute(this));
        }

        /// <summary>
        /// An object that contains all defined tags.
        /// </summary>
        public TagsManager Tags { get; set; }

        /// <summary>
        /// Decode the command response message.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>true if response decoding is successful.</returns>
        protected override bool DecodeResponse(string data)
        {
            try
            {
                TagsManager tmp = new TagsManager();
                // The response text is turned into bytes as ASCII and read back through a
                // StreamReader for the XML decoder.
                using (MemoryStream mem = new MemoryStream(ASCII.ToByteArray(data)))
                {
                    using (StreamReader reader = new StreamReader(mem))
                    {
                        TagDefinitionXmlDecoder decoder = new TagDefinitionXmlDecoder();
                        decoder.DecodeTags(tmp, reader);
                        // Tags is assigned only after decoding completes. On an exception it keeps
                        // its previous value, and false is returned.
                        this.Tags = tmp;
                    }
                }
                // The same object is already in Tags, so this flag is visible through the
                // property.
                tmp.IsRemote = true;
            }
            catch (Exception )
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Encode the command response message.
        /// </summary>
        /// <returns>A string to send back to the client, or empty if an error has occured.</returns>
        protected override string EncodeResponse()
        {
            // The server side must set Tags before encoding. An unset Tags throws rather than
            // returning an empty string.
            if( this.Tags == null )
            {
                throw( new NullReferenceException("Tags property not set!") );
            }

            TagDefinitionXmlEncoder encoder = new TagDefinitionXmlEncoder();
            return (encoder.EncodeTags(this.Tags));
        }
    }
}
