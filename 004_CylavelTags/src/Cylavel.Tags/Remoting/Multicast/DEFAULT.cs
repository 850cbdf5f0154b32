/*
 * Default multicast group, port, hop count and receive buffer size, used by the multicast tag
 * client and server constructors that take no explicit values.
 */
#region Using Directives


#endregion

namespace Cylavel.Tags.Remoting.Multicast {
    public static class DEFAULT {
        public static readonly string   Group       = "224.0.0.1";
        public static readonly int      Port        = 3334;
        public static readonly int      TTL         = 2;
        /// <summary>
        /// Byte length of the receive buffer that each multicast and update-channel client
        /// allocates for incoming messages.
        /// </summary>
        public static readonly int      MaxDataSize = 1024;
    }

}
