using System;
using System.Net.Sockets;
using Cylavel.Tags.Serializer;
using System.IO;
using Cylavel.Common;

namespace Cylavel.Tags.Remoting
{
    /// <summary>
    /// Get tag definition command object.
    /// </summary>
    public sealed class GetTagDefinition : TagControlCommand
    {
        /// <summary>
        /// Default contructor.
        /// </summary>
        public GetTagDefinition(  )
            : this( 0 )
        {
        }

        /// <summary>
        /// Construct the command with a tag ID.
        /// </summary>
        /// <param name="id"></param>
        public GetTagDefinition(int id)
            : base("GetTagDefinition")
        {
            // The parameterless constructor passes 0 here, so a default command asks for tag id 0
            // until DecodeRequest replaces it.
            this.TagId = id;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="rhs">Right hand side data object of type GetTagDefinition.</param>
        public GetTagDefinition(GetTagDefinition rhs)
            : base(rhs)
        {
            this.TagId = rhs.TagId;
            // The Tag reference is shared with rhs, not duplicated, so changes to that object show
            // through both commands.
            this.Tag = rhs.Tag;
        }

        /// <summary>
        /// Make a deep copy of this command 
        /// </summary>
        /// <returns>TagControlCommand</returns>
        public override TagControlCommand Clone()
        {
            return new GetTagDefinition(this);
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
        /// The tag to fetch definitions.
        /// </summary>
        public int TagId { get; private set; }

        /// <summary>
        /// The input tag to be used to extract id.
        /// </summary>
        public Tag Tag { get; set; }

        /// <summary>
        /// Encode the command request message: the id of the tag.
        /// </summary>
        /// <returns>A message string to send to the server.</returns>
        protected override string EncodeRequest()
        {
            // The request body is just the decimal id: 42 becomes "42", and DecodeRequest parses
            // it back.
            return (this.TagId.ToString());
        }

        /// <summary>
        /// Decode the command request message.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>true if request decoding is successful.</returns>
        protected override bool DecodeRequest(string data)
        {
            int id;
            // Non-numeric, empty or out-of-range input such as "4294967296" returns false and
            // leaves TagId unchanged.
            if (!int.TryParse(data, out id))
            {
                return (false);
            }
            this.TagId = id;
            return (true);
        }

        /// <summary>
        /// Decode the command response message.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>true if response decoding is successful.</returns>
        protected override bool DecodeResponse(string data)
        {
            try
            {
                using (MemoryStream mem = new MemoryStream(ASCII.ToByteArray(data)))
                {
                    using (StreamReader reader = new StreamReader(mem))
                    {
                        TagDefinitionXmlDecoder decoder = new TagDefinitionXmlDecoder();
                        // A decoded object that is not a Tag throws InvalidCastException here. The
                        // catch below reports it as false, and Tag keeps its earlier value.
                        this.Tag = (Tag)decoder.Decode(reader);
                    }
                }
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
            // The response cannot be built without a definition, so encoding before Tag is set
            // throws.
            if (this.Tag == null)
            {
                throw (new NullReferenceException("Tag property not set!"));
            }

            TagDefinitionXmlEncoder encoder = new TagDefinitionXmlEncoder();
            return (encoder.Encode(this.Tag));
        }
    }
}
