using System;
using System.Net.Sockets;
using Cylavel.Tags.Serializer;

namespace Cylavel.Tags.Remoting
{
    /// <summary>
    /// Get a tag value command object.
    /// </summary>
    public sealed class GetTagValue : TagControlCommand
    {
        /// <summary>
        /// Default contructor.
        /// </summary>
        public GetTagValue() : this(0) { }

        /// <summary>
        /// Construct the command with the specified tag ID.
        /// </summary>
        /// <param name="id">A tag with this ID will be </param>
        public GetTagValue(int id)
            : base("GetTagValue")
        {
            // Placeholder tag: marked not valid, with an empty value and the local time now.
            // EncodeRequest replaces the value with "?", and a decoded response replaces the whole
            // tag.
            this.Tag = new TagValue(id, false, string.Empty, DateTime.Now);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="rhs">Right hand side data object of type GetTagValue.</param>
        public GetTagValue(GetTagValue rhs)
            : base(rhs) { }

        /// <summary>
        /// Make a deep copy of this command 
        /// </summary>
        /// <returns>TagControlCommand</returns>
        public override TagControlCommand Clone()
        {
            return new GetTagValue(this);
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
        /// A tag object to hold the result for this command.
        /// </summary>
        public TagValue Tag { get; set; }

        /// <summary>
        /// Decode the command reqest message.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>true if request decoding is successful.</returns>
        protected override bool DecodeRequest(string data)
        {
            // A request is accepted only if it decodes and its value is the "?" marker that
            // EncodeRequest writes. Any other value, or a decode failure, rejects it.
            return (decodeTag(data) && this.Tag.Value == "?");
        }

        /// <summary>
        /// Encode the command request message.
        /// If an error has occured, this will return an empty string.
        /// </summary>
        /// <returns>A message string to send to the server.</returns>
        protected override string EncodeRequest()
        {
            // Overwrites any value already held, so the sent request always carries the "?" marker
            // that DecodeRequest checks for.
            this.Tag.Value = "?";
            return (encodeTag());
        }

        /// <summary>
        /// Decode the command response message.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>true if response decoding is successful.</returns>
        protected override bool DecodeResponse(string data)
        {
            // Unlike the request, the response may carry any value. On success the decoded tag
            // replaces the current one.
            return (decodeTag(data));
        }

        /// <summary>
        /// Encode the command response message.
        /// </summary>
        /// <returns>A string to send back to the client, or empty if an error occured.</returns>
        protected override string EncodeResponse()
        {
            // Tag has a public setter and may have been set to null. Encoding then throws rather
            // than producing a message.
            if (this.Tag == null)
            {
                throw (new ApplicationException("Tag property is not set!"));
            }

            return (encodeTag());
        }

        private string encodeTag()
        {
            TagValueJsonEncoder encoder = new TagValueJsonEncoder();
            return (encoder.Encode(this.Tag));
        }

        /// <summary>
        /// Any exception from the decoder maps to false. Tag is assigned only after Decode returns,
        /// so after a failure the previous tag stays in place.
        /// </summary>
        private bool decodeTag(string data)
        {
            try
            {
                TagValueJsonDecoder decoder = new TagValueJsonDecoder();
                this.Tag = decoder.Decode(data);
            }
            catch (Exception )
            {
                return (false);
            }
            return (true);
        }
    }
}
