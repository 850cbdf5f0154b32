#region Using Directives


#endregion

namespace Cylavel.Tags.Remoting {
    /// <summary>
    /// Null object for TagControlCommand: IsNull is true and Execute does nothing, so callers need
    /// no null checks.
    /// </summary>
    public sealed class NullTagCommand : TagControlCommand {

        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                 CONSTRUCTORS                │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        private NullTagCommand()
            : base( "NULL" ) {
        }

        /// <summary>
        /// The runtime runs a static constructor once, before Instance is first read, so only one
        /// instance is ever created.
        /// </summary>
        static NullTagCommand() {
            _instance = new NullTagCommand();
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                 STATIC/SINGLETON            │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Access the single instance of NullTagCommand
        /// </summary>
        public static NullTagCommand Instance {
            get {
                return NullTagCommand._instance;
            }
        }



        /// <summary>
        /// Clone this instance of a TagControlCommand
        /// </summary>
        /// <returns>clones instance of a TagControlCommand</returns>
        public override TagControlCommand Clone() {
            // Clone returns the shared singleton, so every clone is the same reference as
            // Instance.
            return _instance;
        }

        /// <summary>
        /// Execute the handler for this command
        /// </summary>
        /// <param name="handlers">object with a handler for this command</param>
        /// <returns>always true</returns>
        public override bool Execute( ITagControlCommandHandlers handlers ) {
            // No handler is called; the command always reports success.
            return true;
        }

        /// <summary>
        /// Access to larger object to indicate if it is a null object.
        /// </summary>
        public override bool IsNull {
            get { return true; }
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│               PRIVATE STATICS               │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        private static NullTagCommand _instance;

    }

}
