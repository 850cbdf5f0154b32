#region Using Directives

using System;
using System.Net;
using System.Net.Sockets;

using Cylavel.Common;

#endregion

namespace Cylavel.Tags.Remoting {

    /// <summary>
    /// Sends TagUpdateMessage datagrams to a multicast group. Open creates and binds the socket.
    /// There is no receive thread, so Close only has to close the socket.
    /// </summary>
    public class MulticastTagServer {
        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                 CONSTRUCTORS                │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Construct using all default values
        /// </summary>
        public MulticastTagServer()
            : this( IPAddress.Parse( Multicast.DEFAULT.Group ),
                    Multicast.DEFAULT.Port,
                    Multicast.DEFAULT.TTL ) {
        }

        /// <summary>
        /// Construct using ip, port and ttl on the default NIC
        /// </summary>
        /// <param name="ip">ip address of the multicast group</param>
        /// <param name="port">port to send updates to</param>
        /// <param name="ttl">number of hops for multicast traffic</param>
        public MulticastTagServer( IPAddress ip, int port, int ttl )
            : this( ip, IPAddress.Any, port, ttl ) {
        }

        /// <summary>
        /// Construct using all CTOR
        /// </summary>
        /// <param name="ip">ip address of the multicast group</param>
        /// <param name="port">port to send updates to</param>
        public MulticastTagServer( IPAddress ip, IPAddress localIp, int port, int ttl ) {
            _mcastAddress   = ip;
            _mcastPort      = port;
            _mcastTTL       = ttl;
            // Destination of every send: the group address on the same port the socket binds to
            // locally.
            _serviceEndPoint= new IPEndPoint( _mcastAddress, _mcastPort );
            // Bound on the group port too. With ReuseAddress set in Open, a MulticastTagClient on
            // the same host can bind that port as well.
            _localEndPoint  = new IPEndPoint( localIp, _mcastPort );
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  PROPERTIES                 │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Access the multicast group IP address
        /// </summary>
        public string Group {
            get {
                return _mcastAddress.ToString();
            }
        }
        public string LocalIp {
            get {
                return _localEndPoint.Address.ToString();
            }
        }

        /// <summary>
        /// Access the current port used for the multicast server.
        /// </summary>
        public int Port {
            get {
                return _mcastPort;
            }
        }

        /// <summary>
        /// Indicates whether the underlying tag engine is running
        /// </summary>
        public bool IsRunning {
            get;
            private set;
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  MEMBERS                    │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Open the multicast socket to start sending updates
        /// to the remote clients
        /// </summary>
        public void Open() {

            /*
             * Ignore duplicate calls
             * */
            if( true == IsRunning ) {
                return;
            }

            /*
             * Create the multicast socket
             * */
            try {
                // ReuseAddress must be set before the Bind below, since it only affects later
                // binds.
                _mcastSocket = new Socket( AddressFamily.InterNetwork,
                    SocketType.Dgram,
                    ProtocolType.Udp );

                /*
                 * Set the following options, so that forward messages
                 * will be received by other applications
                 * */
                _mcastSocket.SetSocketOption(
                    System.Net.Sockets.SocketOptionLevel.Socket,
                    System.Net.Sockets.SocketOptionName.ReuseAddress,
                    true );

                /*
                 * Bind the socket to a local end point, so that
                 * non-blocking reads are available
                 * */
                _mcastSocket.Bind( _localEndPoint );

                /*
                 * Set the multicast socket options: TTL for forwarding the
                 * multicast message outside the local subnet
                 * */
                _mcastSocket.SetSocketOption(
                        System.Net.Sockets.SocketOptionLevel.IP,
                        System.Net.Sockets.SocketOptionName.MulticastTimeToLive,
                        _mcastTTL );

                /*
                 * Done, and running
                 * */
                IsRunning = true;
            }

            /*
             * On any failure, report it as a failure  
             * to the caller, close any resources that
             * have been opened and re-throw the 
             * exception.
             * */
            catch( Exception e ) {
                // shutdown disposes the socket if it was created, so a failed Open leaves the
                // server closed and Open can be called again.
                IsRunning = false;
                shutdown();
                throw e;
            }
        }


        /// <summary>
        /// Close the multicast socket to stop sending updates
        /// to the remote clients
        /// </summary>
        public void Close() {
            /*
             * If already shutdown, ignore the call
             * */
            if( false == IsRunning ) {
                return;
            }

            /*
             * Update the background state appropriately
             * */
            try {
                // No thread to stop here. Closing the socket is all Close has to undo.
                shutdown();
            }
            finally {
                IsRunning = false;
            }
        }

        /*
         * This method will send the associated message
         * to the associated field
         * */
        public void SendMessage( TagUpdateMessage msg ) {
            // Before Open or after Close the message is dropped without error.
            if( null == _mcastSocket ) {
                return;
            }
            sendMessage( msg.Encode() );
        }

        /*
         * Helper method to close down any existing socket
         * object
         * */
        private void shutdown() {

            if( null != _mcastSocket ) {
                try { _mcastSocket.Shutdown( SocketShutdown.Both ); } catch( SocketException ) { } // Mono: throws on a UDP socket that never connected
                _mcastSocket.Close();
                _mcastSocket = null;
            }
        }

        /*
         * Helper method to send messages out to the multicast group
         * */
        private void sendMessage( string message ) {

            // Convert message to byte array
            byte[] data = ASCII.ToByteArray( message );
            int dataLeft = data.Length;

            // Send all data, then return
            while( dataLeft > 0 ) {
                // For a UDP socket SendTo sends the whole array as one datagram, so this loop
                // normally runs once. A message larger than the maximum datagram size throws
                // instead.
                dataLeft -= _mcastSocket.SendTo( data,_serviceEndPoint );
            }
        }

        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  MEMBERS                    │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/
        private Socket _mcastSocket;
        private IPAddress _mcastAddress;
        private int _mcastPort;
        /// <summary>
        /// Applied as MulticastTimeToLive in Open. It limits how many router hops the datagrams
        /// cross.
        /// </summary>
        private int _mcastTTL;
        private IPEndPoint _localEndPoint;
        private IPEndPoint _serviceEndPoint;
    }

}
