using System.Net.Sockets;
using Cylavel.Tags.Serializer;

namespace Cylavel.Tags.Remoting.TagControl
{
    /// <summary>
    /// Defines default messaging and networking parameters.
    /// </summary>
    public static class DEFAULT
    {
        /// <summary>
        /// Empty (null) message string.
        /// </summary>
        public const string CmdEmpty = "";

        /// <summary>
        /// Success status that can be returned if command was parced succesfully.
        /// </summary>
        public const string CmdOk = "OK";

        /// <summary>
        /// Failure status none of the above status messages is defined.
        /// </summary>
        public const string CmdFailed = "FAILED";

        /// <summary>
        /// Unknown tag status will be returned if tag name is not assigned to a command id.
        /// </summary>
        public const string CmdUnknown = "UNKNOWN";

        /// <summary>
        /// Invalid tag status will be returned if tag format is invalid.
        /// </summary>
        public const string CmdInvalid = "INVALID";

        /// <summary>
        /// Default port.
        /// </summary>
        public static readonly int Port = 6600;
    }
}
