using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Cylavel.Tags.Serializer;

namespace Cylavel.Tags.Remoting
{
    /// <summary>
    /// Get all tags value command object.
    /// </summary>
    public sealed class GetAllTagValues : TagControlCommand
    {
        /// <summary>
        /// Defatult contructor.
        /// </summary>
        public GetAllTagValues( ) : base("GetAllTags") {  }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="rhs">Right hand side data object of type GetAllTagValues.</param>
        public GetAllTagValues(GetAllTagValues rhs)
            : base(rhs)
        {
            // A new list is built, so adding or removing entries on a clone does not change the
            // original's list. Null stays null.
            this.TagValues = (rhs.TagValues == null) ? null : new List<TagValue>(rhs.TagValues);
        }

        /// <summary>
        /// Make a deep copy of this command 
        /// </summary>
        /// <returns>TagControlCommand</returns>
        public override TagControlCommand Clone()
        {
            return new GetAllTagValues(this);
        }

        /// <summary>
        /// Call this to execute the command on the specified command handler object.
        /// </summary>
        /// <returns>true if successful</returns>
        public override bool Execute(ITagControlCommandHandlers handlers)
        {
            // Passing this with its static type makes the compiler pick the handler overload for
            // GetAllTagValues.
            return (handlers.Execute(this));
        }
       
        /// <summary>
        /// A list of tag value objects to send back to client.
        /// </summary>
        public List<TagValue> TagValues { get; set; }

        /// <summary>
        /// Decode the command response message.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>true if response decoding is successful.</returns>
        protected override bool DecodeResponse(string data)
        {
            try
            {
                TagValueJsonDecoder decoder = new TagValueJsonDecoder();
                // If decoding throws, this assignment never happens and TagValues keeps its
                // earlier value. The caller only sees false.
                this.TagValues = decoder.DecodeTags(data);
            }
            catch (Exception )
            {
                return (false);
            }
            return (true);
        }
        
        /// <summary>
        /// Encode command response message.
        /// </summary>
        /// <returns>A string to send back to the client, or empty if an error occured.</returns>
        protected override string EncodeResponse()
        {
            // Null is an error, but an empty list is encoded like any other.
            if (this.TagValues == null)
            {
                throw (new ApplicationException("TagValues property is not set!"));
            }

            TagValueJsonEncoder encoder = new TagValueJsonEncoder();
            return (encoder.EncodeTags(this.TagValues));
        }
    }
}
