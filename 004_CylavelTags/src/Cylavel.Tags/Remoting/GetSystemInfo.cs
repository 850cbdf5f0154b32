#region Using Directives

using System;
using System.IO;
using System.Linq;

using Cylavel.Common;
using Cylavel.Tags.Serializer;

#endregion

namespace Cylavel.Tags.Remoting {
    //***************************************************************/
    public sealed class GetSystemInfo : TagControlCommand {

        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                 CONSTRUCTORS                │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Create a command instance for this command (prototype)
        /// </summary>
        public GetSystemInfo()
            : base( "GetSystemInfo" ) {
        }

        /// <summary>
        /// Clone instance ctor
        /// </summary>
        public GetSystemInfo( GetSystemInfo rhs )
            : base( rhs ) {
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│              INTERFACE METHODS              │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Clone this instance of the command
        /// </summary>
        /// <returns>returns a clone instance</returns>
        public override TagControlCommand Clone() {
            // The copy constructor passes rhs to the base, so the clone carries whatever state the
            // base copies.
            return new GetSystemInfo( this );
        }

        /// <summary>
        /// Execute the handler for this command
        /// </summary>
        /// <param name="handlers">object with a handler for this command</param>
        /// <returns>result of the handler</returns>
        public override bool Execute( ITagControlCommandHandlers handlers ) {
            // Passing this with its static type GetSystemInfo lets the compiler pick the handler
            // overload for this command; moved into the base class, the call would lose that
            // selection.
            return handlers.Execute( this );
        }

        /// <summary>
        /// Decode the response from the client.
        /// </summary>
        /// <param name="data">encoded response</param>
        /// <returns>true if the response was decoded</returns>
        protected override bool DecodeResponse( string data ) {
            // Any exception from conversion or XML decoding is reported as false, so callers see
            // only success or failure.
            try {
                TagsManager tm = new TagsManager();
                using( MemoryStream stream = new MemoryStream( ASCII.ToByteArray( data ) ) ) {
                    using( StreamReader reader = new StreamReader( stream ) ) {
                        var defs = new TagDefinitionXmlDecoder();
                        defs.DecodeTags( tm, reader );
                    }
                }
                // IsRemote is set only after DecodeTags returns without throwing.
                tm.IsRemote = true;

            }
            catch( Exception ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Encode the response to the client.  There is no Response encode for
        /// this command, so just return empty string.
        /// </summary>
        /// <returns>empty string</returns>
        protected override string EncodeResponse() {
            // Nothing is sent back in this direction, so the response body is always the empty
            // string.
            return string.Empty;
        }

    }

    //***************************************************************/
    public sealed class CreateTag : TagControlCommand {

        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                 CONSTRUCTORS                │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Default constructor
        /// </summary>
        public CreateTag() 
            : this( TagNull.Instance ) {
        }

        /// <summary>
        /// proto is the tag sent with the request; the parameterless constructor passes
        /// TagNull.Instance, so Tag starts non-null on that path.
        /// </summary>
        public CreateTag( Tag proto )
            : base( "CreateTag" ) {
            Tag = proto;
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="rhs">instance to clone</param>
        public CreateTag( CreateTag rhs )
            : base( rhs ) {
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                 INTERFACE                   │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Clone this instance of a tag control command into a new
        /// instance
        /// </summary>
        /// <returns>returns the clone</returns>
        public override TagControlCommand Clone() {
            // Built through the copy constructor, which passes rhs only to the base.
            return new CreateTag( this );
        }

        /// <summary>
        /// Execute the handler for this command
        /// </summary>
        /// <param name="handlers">object with a handler for this command</param>
        /// <returns>result of the handler</returns>
        public override bool Execute( ITagControlCommandHandlers handlers ) {
            // The static type CreateTag selects the handler overload for this command at compile
            // time.
            return handlers.Execute( this );
        }

        /// <summary>
        /// Retrieve the tag this command created on the remote instance
        /// </summary>
        public Tag Tag {
            get;
            // Set only by the constructor or by DecodeRequest on the receiving side.
            private set;
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                PROTECTED                    │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Encode the request for the sending off of the request
        /// to the remote server (client side)
        /// </summary>
        /// <returns>encoded tag definition</returns>
        protected override string EncodeRequest() {
            // The request body is the XML encoding of Tag, which is TagNull.Instance when the
            // parameterless constructor was used.
            TagDefinitionXmlEncoder encoder = new TagDefinitionXmlEncoder();
            return encoder.Encode( Tag );
        }

        /// <summary>
        /// Decode the request from the client
        /// </summary>
        /// <param name="data">encoded tag definition</param>
        /// <returns>true if the request was decoded</returns>
        protected override bool DecodeRequest( string data ) {
            // If decoding or the cast throws, Tag keeps its earlier value and the method returns
            // false.
            try {
                using( MemoryStream stream = new MemoryStream( ASCII.ToByteArray( data ) ) ) {
                    using( StreamReader reader = new StreamReader( stream ) ) {
                        var defs = new TagDefinitionXmlDecoder();
                        // The cast throws InvalidCastException when the decoded object is not a
                        // Tag; the catch below turns that into false.
                        Tag = (Tag)defs.Decode( reader );
                    }
                }
            }
            catch( Exception ) {
                return false;
            }
            return true;
        }
    }
}
