using System;
using System.Net.Sockets;
using Cylavel.Tags.Serializer;

namespace Cylavel.Tags.Remoting
{
    /// <summary>
    /// Delete a tag command object.
    /// </summary>
    public sealed class DeleteTag : TagControlCommand
    {
        /// <summary>
        /// Default contructor. 
        /// </summary>
        public DeleteTag( ): this( 0 ) { }

        /// <summary>
        /// Construct the command with specified tag ID.
        /// </summary>
        /// <param name="id">tag ID</param>
        public DeleteTag(int id)
            : base("DeleteTag")
        {
            // The default constructor gives tag ID 0.
            this.TagId = id;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="rhs">Right hand side data object of type DeleteTag.</param>
        public DeleteTag(DeleteTag rhs)
            : base(rhs) { this.TagId = rhs.TagId; }

        /// <summary>
        /// Make a deep copy of this command 
        /// </summary>
        /// <returns>TagControlCommand</returns>
        public override TagControlCommand Clone()
        {
            // The copy constructor carries TagId across.
            return new DeleteTag(this);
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
        /// The ID of the tag to remove.
        /// </summary>
        public int TagId { get; private set; }

        /// <summary>
        /// Encode the command request message.
        /// If an error has occured, this will return an empty string.
        /// </summary>
        /// <returns>A message string to send to the server.</returns>
        protected override string EncodeRequest()
        {
            TagValueJsonEncoder encoder = new TagValueJsonEncoder();
            // Only the ID is read back by DecodeRequest. The other TagValue fields are not used
            // when decoding.
            return (encoder.Encode(new TagValue(this.TagId, false, "!", DateTime.Now)));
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
                TagValueJsonDecoder decoder = new TagValueJsonDecoder();
                TagValue tmp = decoder.Decode(data);
                // Any decode exception gives false instead of propagating, and TagId then keeps
                // its previous value.
                this.TagId = tmp.Id;
            }
            catch (Exception )
            {
                return (false);
            }
            return (true);
        }
    }
}
