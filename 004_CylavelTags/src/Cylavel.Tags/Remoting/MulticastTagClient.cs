#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Cylavel.Common;

#endregion

namespace Cylavel.Tags.Remoting {
    /// <summary>
    /// Listens on a multicast group and turns each received datagram into a TagUpdateMessage that
    /// runs against the handlers. Open starts a background receive thread and Close stops it.
    /// </summary>
    public class MulticastTagClient {
        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                 CONSTRUCTORS                │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Construct using all defaults
        /// </summary>
        /// <param name="handlers">command/message handlers that will execute operations as messages arrive</param>
        public MulticastTagClient( IMulticastTagCommandHandlers handlers )
            : this( handlers,
                    IPAddress.Parse(Multicast.DEFAULT.Group),
                    Multicast.DEFAULT.Port,
                    Multicast.DEFAULT.TTL ) {
        }

        /// <summary>
        /// Construct using specified non-default NIC
        /// </summary>
        /// <param name="handlers">command/message handlers that will execute operations as messages arrive</param>
        /// <param name="local">local NIC to join the multicast group on</param>
        public MulticastTagClient( IMulticastTagCommandHandlers handlers,
                                   IPAddress local )
            : this( handlers,
                    local,
                    IPAddress.Parse(Multicast.DEFAULT.Group),
                    Multicast.DEFAULT.Port,
                    Multicast.DEFAULT.TTL ) {
        }

        /// <summary>
        /// Construct using the default NIC
        /// </summary>
        /// <param name="handlers">command/message handlers that will execute operations as messages arrive</param>
        public MulticastTagClient( IMulticastTagCommandHandlers handlers,
                                   IPAddress group,
                                   int port,
                                   int ttl )
            : this( handlers,
                    IPAddress.Any,
                    group,
                    port,
                    ttl ) {
        }
        /// <summary>
        /// Create client to receive multicast messages.  Use Open() to
        /// start receiving, and use Close() to stop receiving.  The client
        /// will also receive its own "published" messages, so it is important
        /// to write the handlers to be appropriately aware of continuous
        /// application updates.
        /// </summary>
        /// <param name="handlers">command/message handlers that will execute operations as messages arrive</param>
        /// <param name="group">multicast group to join on the local NIC</param>
        /// <param name="port">port number to join on</param>
        /// <param name="ttl">(unused) number of hops for multicast traffic off of the LAN</param>
        public MulticastTagClient( IMulticastTagCommandHandlers handlers,
                                   IPAddress localIp,
                                   IPAddress group,
                                   int port,
                                   int ttl ) {

            _handlers = handlers;
            _mcastGroup = group;
            _mcastPort = port;
            _mcastTTL = ttl;
            // Only the address of this end point is used, to choose the NIC in AddMembership. The
            // socket itself always binds to IPAddress.Any.
            _localEndPoint = new IPEndPoint( localIp, _mcastPort );
            loadSupportedMessages();
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  PROPERTIES                 │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Access the underlying NIC this multicast
        /// is bound to, in string format.
        /// </summary>
        public string LocalIp {
            get {
                // Valid only while open. Before Open and after Close the socket is null and this
                // throws.
                return _mcastSocket.LocalEndPoint.ToString();
            }
        }

        /// <summary>
        /// Access the underlying multicast group, in
        /// string format
        /// </summary>
        public string Group {
            get {
                return _mcastGroup.ToString();
            }
        }

        /// <summary>
        /// Access the underlying port used to retrieve
        /// messages from this instance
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

        /*
         * Structure to hold the "raw" tag values
         * */
        private struct TagValue {
            public int Id;
            public string Value;
        }

        



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  INTERFACE                  │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Recommended call from the client tags to start listening
        /// for updates from the remote server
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
                // Create & open multicast socket
                _mcastSocket = new Socket(  AddressFamily.InterNetwork,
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
                _mcastSocket.Bind( new IPEndPoint( IPAddress.Any, _mcastPort ) ); // Linux: a socket bound to a unicast address receives no multicast

                /*
                 * Define the multicast group this socket needs to
                 * join into
                 * */
                _mcastOption = new MulticastOption( _mcastGroup, _localEndPoint.Address );
                // Joining uses _localEndPoint.Address as the interface. IPAddress.Any lets the OS
                // pick it, while a specific address joins on that NIC only.
                _mcastSocket.SetSocketOption(
                        System.Net.Sockets.SocketOptionLevel.IP,
                        System.Net.Sockets.SocketOptionName.AddMembership,
                        _mcastOption );

                /*
                 * Create the worker thread and initiate it
                 * */
                _rxThread = new Thread( rxWorker );
                // This must be cleared before Start, since a previous Close left it true and the
                // new thread would otherwise exit at once.
                _isDone = false;
                _rxThread.Start();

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
                IsRunning = false;
                // shutdown closes the socket if it was created, so a failed Open leaves nothing
                // bound and Open can be tried again.
                shutdown();
                throw e;
            }
        }


        /// <summary>
        /// Recommended call from the client tags to stop recieving
        /// updates from remote server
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
                // Order matters. Setting _isDone and then closing the socket makes the blocked
                // ReceiveFrom fail, so the worker leaves its loop and Join returns.
                _isDone = true;
                shutdown();
                _rxThread.Join();
            }
            finally {
                IsRunning = false;
            }
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  MEMBERS                    │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /*
         * Message handling, register all messages with instances
         * for searching
         * */
        private void loadSupportedMessages() {
            // Each message type is registered under its own Id, and Dictionary.Add throws if two
            // types share an Id.
            TagUpdateMessage tm = new UpdateValueMessage();
            _messages.Add( tm.Id, tm );
            tm = new CreateTagMessage();
            _messages.Add( tm.Id, tm );
            tm = new DeleteTagMessage();
            _messages.Add( tm.Id, tm );
            tm = new UpdatePropertyMessage();
            _messages.Add( tm.Id, tm );
        }

        /*
         * This method is meant to be executed by a background thread and 
         * remain there as long as the client is actively listening for
         * updates from the network.
         * */
        byte[] bin = new byte[ Multicast.DEFAULT.MaxDataSize ];
        /// <summary>
        /// One buffer per client, reused for every datagram and sized to
        /// Multicast.DEFAULT.MaxDataSize.
        /// </summary>
        private void rxWorker() {
            /*
             * Try to receive messages
             * */
            try {
                // Get the local endpoint
                EndPoint ep = _localEndPoint;

                // While waiting for data..
                while( false == _isDone ) {

                    // Blocking receive
                    try {
                        // ReceiveFrom overwrites ep with the sender's address, which is not used
                        // afterwards.
                        int len = _mcastSocket.ReceiveFrom( bin, ref ep );
                        // A zero-length datagram is skipped, and a message whose id has no
                        // registered type is dropped without notice.
                        if( len > 0 ) {
                            // Convert the packet to text
                            var msg = ASCII.FromByteArray( bin, 0, len );

                            // Parse the message
                            var id = TagUpdateMessage.ParseMessageId( msg );

                            // Try to find a handler for the message type
                            if( _messages.Keys.Contains( id ) ) {
                                // The registered instances act as prototypes. Each datagram is
                                // decoded into a clone, so Decode never changes them.
                                TagUpdateMessage tm = _messages[ id ].Clone();
                                // Any exception from parsing, decoding or a handler is caught by
                                // the inner catch, so one bad packet does not stop the loop. After
                                // Close the failing receive also lands there, and _isDone then
                                // ends the loop.
                                tm.Decode( msg );
                                tm.Execute( _handlers );
                            }
                        }
                    }

                    // Any other exceptions should be ignored
                    catch( Exception ) {
                        // Nothing to do here...
                    }
                } // while
            }

            // Any failure, we're done
            catch( Exception ) {
                // Dont do anything here
            }
        }

        /*
         * Helper method to close down any existing socket
         * object
         * */
        private void shutdown() {

            // Called from Open's failure path and from Close. The null check makes a second call
            // do nothing.
            if( null != _mcastSocket ) {
                try { _mcastSocket.Shutdown( SocketShutdown.Both ); } catch( SocketException ) { } // Mono: throws on a UDP socket that never connected
                _mcastSocket.Close();
                _mcastSocket = null;
            }
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  MEMBERS                    │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        private IMulticastTagCommandHandlers _handlers;
        private Socket _mcastSocket;
        private MulticastOption _mcastOption;
        private IPAddress _mcastGroup;
        private int _mcastPort;
        private int _mcastTTL;
        private IPEndPoint _localEndPoint;
        private Thread _rxThread;
        private bool _isDone;
        /// <summary>
        /// Keyed by the id character that TagUpdateMessage.ParseMessageId returns.
        /// </summary>
        private Dictionary<char, TagUpdateMessage> _messages = 
            new Dictionary<char, TagUpdateMessage>();
    }
}
