#region Using Directives

using System;

#endregion

namespace Cylavel.Tags.Remoting {
    /// <summary>
    /// Thrown when the remote tags are used while the client is not connected.
    /// </summary>
    public class NotConnectedException : ApplicationException {
        /// <summary>
        /// The message is fixed, so every not-connected failure reads the same.
        /// </summary>
        public NotConnectedException()
            : base( "Not connected to the remote-tag server" ) {
        }
    }

    /// <summary>
    /// Thrown when the connection to the remote-tag server fails.
    /// </summary>
    public class ConnectionFailureException : ApplicationException {
        /// <summary>
        /// Keep the inner exception so the underlying socket error stays reachable.
        /// </summary>
        public ConnectionFailureException( string message, Exception inner )
            : base( message, inner ) {
        }
    }
}
