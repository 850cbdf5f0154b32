using System;
using System.Net.Sockets;
using Cylavel.Tags.Serializer;
using Cylavel.Common;

namespace Cylavel.Tags.Remoting
{
    /// <summary>
    /// Set a tag value command object.
    /// </summary>
    public sealed class SetTagValue : TagControlCommand
    {
        /// <summary>
        /// default contructor.
        /// </summary>
        public SetTagValue( ) : this( 0, false, string.Empty, DateTime.Now) {  }

        /// <summary>
        /// Construct the command drom the given tag value, IID, value, and time stamp.
        /// </summary>
        /// <param name="id">A tag with this ID will be created.</param>
        /// <param name="bIsValueValid">A boolean flag to describe whether the value is valid or not.</param>
        /// <param name="val">very tag value.</param>
        /// <param name="timestamp">time tag value was recorded.</param>
        public SetTagValue(int id, bool bIsValueValid, string val, DateTime timestamp)
            : base("SetTagValue")
        {
            // The setter is private, so Tag is set only here and in DecodeRequest.
            this.Tag = new TagValue(id, bIsValueValid, val, timestamp);
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="rhs">Right hand side data object of type SetTagValue.</param>
        public SetTagValue(SetTagValue rhs)
            : base(rhs) { }

        /// <summary>
        /// Make a deep copy of this command 
        /// </summary>
        /// <returns>TagControlCommand</returns>
        public override TagControlCommand Clone()
        {
            return new SetTagValue(this);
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
        /// The tag and its value to get or set.
        /// </summary>
        public TagValue Tag { get; private set; }

        /// <summary>
        /// Encode the command request message.
        /// If an error has occured, this will return an empty string.
        /// </summary>
        /// <returns>A message string to send to the server.</returns>
        protected override string EncodeRequest()
        {
            // Encodes the tag exactly as held. Unlike GetTagValue, no marker value is substituted
            // before sending.
            TagValueJsonEncoder encoder = new TagValueJsonEncoder();
            return (encoder.Encode(this.Tag));
        }

        /// <summary>
        /// Decode the command reqest message.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>true if request decoding is successful.</returns>
        protected override bool DecodeRequest(string data)
        {
            // Any exception from the decoder is turned into false. The assignment happens only
            // after Decode returns, so a failed request leaves the previous Tag unchanged.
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
