#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using Cylavel.Common;

#endregion

namespace Cylavel.Tags.Remoting
{

    /// <summary>
    /// TCP client that receives tag update frames. Each frame starts with 0xaa and ends with 0xff,
    /// and the bytes between are ASCII text looked up by its message id.
    /// </summary>
    public class UpdateChannelTagClient {

        /// <summary>
        /// Create client to receive tagging messages.  Use Open() to
        /// start receiving, and use Close() to stop receiving.  The client
        /// will also receive its own "published" messages, so it is important
        /// to write the handlers to be appropriately aware of continuous
        /// application updates.
        /// </summary>
        /// <param name="handlers">command/message handlers that will execute operations as messages arrive</param>
        /// <param name="ip">ip address to read updates from</param>
        /// <param name="port">port number to read updates</param>
        public UpdateChannelTagClient( IMulticastTagCommandHandlers handlers, IPAddress ip, int port ) {

            // Only the message table is built here. No connection is made until Open.
            _handlers = handlers;
            ipAddress = ip;
            portNumber = port;
            loadSupportedMessages();
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  PROPERTIES                 │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Access the underlying NIC this update channel
        /// is bound to, in string format.
        /// </summary>
        public string IP {
            get {
                return ipAddress.ToString();
            }
        }

        /// <summary>
        /// Access the underlying port used to retrieve
        /// messages from this instance
        /// </summary>
        public int Port {
            get {
                return portNumber;
            }
        }

        /// <summary>
        /// Indicates whether the underlying tag engine is running
        /// </summary>
        public bool IsRunning {
            get;
            private set;
        }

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
             * Create the tcp socket
             * */
            try {
                // Create & open tcp socket
                _client = new TcpClient();
                // If Connect or the thread start throws, the catch releases the socket and
                // rethrows with IsRunning still false.
                _client.Connect( ipAddress, portNumber );

                /*
                 * Create the worker thread and initiate it
                 * */
                _rxThread = new Thread( rxWorker );
                // Cleared before Start so the receive loop does not exit on a stale value.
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
                // Set before the socket is closed, so the worker, when its receive fails, leaves
                // IsRunning and the socket to this method.
                _isDone = true;
                shutdown();
                _rxThread.Abort();
            }
            finally {
                IsRunning = false;
            }
        }

        /*
         * Message handling, register all messages with instances
         * for searching
         * */
        private void loadSupportedMessages() {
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
        private void rxWorker() {
            /*
             * Try to receive messages
             * */
            try {
                // Get the multiple messages
                var limits = new List<PacketLimits>();

                // Get the remote endpoint
                EndPoint ep = _client.Client.RemoteEndPoint;

                // Bytes of an unterminated frame kept from the previous read
                int carry = 0;

                // While waiting for data..
                while( false == _isDone ) {

                    // Blocking receive
                    try {
                        // New bytes are appended after the carried ones. A return of 0 means the
                        // peer closed, and any carried bytes are dropped.
                        int rx = _client.Client.ReceiveFrom( bin, carry, bin.Length - carry, SocketFlags.None, ref ep );
                        int len = carry + rx;
                        if( rx <= 0 ) {
                            break;
                        }
                        if( len > 0 ) {
                            limits.Clear();
                            int startByte = 0;
                            int endByte = 0;
                            int lenByte = 0;
                            int frameStart = -1;
                            for( int i = 0; i < len; i++ ) {
                                // A later 0xaa before a 0xff restarts the frame and drops the
                                // earlier partial bytes. An empty frame (0xaa 0xff) is skipped.
                                // For example, aa 41 42 ff gives start 1, end 2, two bytes.
                                if( 0xaa == bin[ i ] ) {
                                    startByte = i + 1;
                                    frameStart = i;
                                }
                                else if( 0xff == bin[ i ] ) {
                                    frameStart = -1;
                                    endByte = i - 1;
                                    lenByte = endByte - startByte + 1;
                                    if( lenByte > 0 ) {
                                        limits.Add( new PacketLimits( startByte, endByte ) );
                                    }
                                }
                            }
                            foreach( var pl in limits ) {
                                // Convert the packet to text
                                var msg = ASCII.FromByteArray( bin, pl.start, pl.end - pl.start + 1 );

                                // Parse the message
                                var id = TagUpdateMessage.ParseMessageId( msg );

                                // Try to find a handler for the message type
                                if( _messages.Keys.Contains( id ) ) {
                                    // Clone so the decoded fields are not kept in the registered
                                    // instance.
                                    TagUpdateMessage tm = _messages[ id ].Clone();
                                    tm.Decode( msg );
                                    tm.Execute( _handlers );
                                }
                            }
                            // An open frame, marker included, moves to the front so the next read
                            // completes it. For example, with len 100 and the last 0xaa at 94, six
                            // bytes move and the next read starts at 6. An open frame that fills
                            // the whole buffer is dropped, so there is always room to receive.
                            carry = ( frameStart >= 0 && len - frameStart < bin.Length ) ? len - frameStart : 0;
                            if( carry > 0 ) {
                                Array.Copy( bin, frameStart, bin, 0, carry );
                            }
                        }
                    }

                    // Socket failures end the connection
                    catch( SocketException ) {
                        break;
                    }

                    // Any other exceptions should be ignored
                    catch( Exception ) {
                        // Nothing to do here...
                    }
                } // while
                // The loop ended without Close, so the worker marks itself stopped and closes the
                // connection itself.
                if( false == _isDone ) {
                    IsRunning = false;
                    _client.Close();
                }
            }

            // Any failure, we're done
            catch( Exception ) {
                // Dont do anything here
            }
        }

        /*
         * Helper method to close down any existing client
         * connection
         * */
        private void shutdown() {

            // _client is cleared, so repeated calls do nothing.
            if( null != _client ) {
                _client.Client.Shutdown( SocketShutdown.Both );
                _client.Client.Close();
                _client = null;
            }
        }

        public static void PrintBytes( byte[] buffer, int startIndex, int size ) {
            var sb = new StringBuilder();
            for( int i = startIndex; i < ( startIndex + size ); i++ ) {
                sb.Append( string.Format( "{0} => 0x{1:x}, ", i, buffer[ i ] ) );
            }
            ASCII.FromByteArray( buffer, startIndex, size );
        }

        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  MEMBERS                    │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        private IMulticastTagCommandHandlers _handlers;
        private IPAddress ipAddress;
        private int portNumber;
        private TcpClient _client;
        private Thread _rxThread;
        private bool _isDone;
        private Dictionary<char, TagUpdateMessage> _messages =
            new Dictionary<char, TagUpdateMessage>();

        /// <summary>
        /// Inclusive payload bounds of one frame within the receive buffer, markers excluded.
        /// </summary>
        private class PacketLimits {
            public int start;
            public int end;

            public PacketLimits( int start, int end ) {
                this.start = start;
                this.end = end;
            }
        }
    }
}
