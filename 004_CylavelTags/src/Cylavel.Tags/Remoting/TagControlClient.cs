#region Using Directives

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

using Cylavel.Common;

#endregion

namespace Cylavel.Tags.Remoting {
    /// <summary>
    /// Support TCP client for TagControl requests, use the SendCommand() methods
    /// to transmit a TagControlCommand object (and it's associated parameters) 
    /// to the displayed endpoint.
    /// </summary>
    public class TagControlClient {

        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                 CONSTRUCTORS                │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Create a TagControlCommand client for the given IP address endpoint
        /// </summary>
        /// <param name="ip">IP address</param>
        public TagControlClient( IPAddress ip ) 
            : this( ip, TagControl.DEFAULT.Port ) {
        }

        /// <summary>
        /// Create a TagControlCommand client for the given IP address, port endpoint
        /// </summary>
        /// <param name="ip">IP address</param>
        /// <param name="port">port number</param>
        public TagControlClient( IPAddress ip, int port ) {
            // The endpoint is fixed here; each SendCommand opens a new connection to it.
            _remoteEndPoint = new IPEndPoint( ip, port );
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  PROPERTIES                 │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Access the underlying IP address endpoint
        /// </summary>
        public IPAddress Ip {
            get {
                return _remoteEndPoint.Address;
            }
        }

        /// <summary>
        /// Access the underlying TCP port endpoint
        /// </summary>
        public int Port {
            get {
                return _remoteEndPoint.Port;
            }
        }



        /// <summary>
        /// Sychronous message delegate...
        /// </summary>
        /// <param name="cmd">command to send</param>
        private delegate void SendDelegate( TagControlCommand cmd );



        /// <summary>
        /// Send a command over the TCP socket to the remote UDC server.  It
        /// will block, attempting to send the data.  Eventually, it will
        /// return after successfully sending the data across the network,
        /// or it will throw an exception.
        /// </summary>
        /// <param name="cmd">command to send</param>
        public void SendCommand( TagControlCommand cmd ) {
            /*
             * Build the local message info
             * */
            TagControlCommand.MessageInfo info = new TagControlCommand.MessageInfo();

            // Create the connection (client always Connects)
            TcpClient client = new TcpClient();
            // Connect blocks and throws SocketException if the endpoint cannot be reached.
            client.Connect( _remoteEndPoint );

            // Associate an input/output net work stream with the client
            const bool ownsSocket = true;
            // With ownsSocket true, disposing the stream also closes the socket.
            using( NetworkStream socket = new NetworkStream( client.Client, ownsSocket ) ) {

                // Create TextReader and TextWriter
                using( TextReader reader = new StreamReader( socket ) ) {
                    // The writer is nested inside the reader, so it is disposed first.
                    using( TextWriter writer = new StreamWriter( socket ) ) {

                        // Build and encode headers for the message
                        string s = cmd.EncodeMessage( TagControlCommand.MessageType.Request );
                        // The protocol is line based: one request line, then one reply line.
                        writer.WriteLine( s );
                        // StreamWriter buffers its output; without Flush the request could stay
                        // local while ReadLine waits for a reply that never comes.
                        writer.Flush();

                        // Receive ACK
                        string ackMessage = reader.ReadLine();

                        /*
                         * And parse the response to determine what the results really were
                         * */
                        switch( ackMessage ) {
                            // On failure the server replies with a bare keyword instead of an
                            // encoded message.
                            case "FAILED":
                                throw new ApplicationException( "Command FAILED!" );
                            case "INVALID":
                                throw new ApplicationException( "Bad message format!" );
                            case "UNKNOWN":
                                throw new ApplicationException( "Uknown command!" );
                            default:
                                // Any other reply must parse as an encoded message; info then
                                // carries it into DecodeMessage.
                                if( false == TagControlCommand.ParseMessage( ref info, ackMessage ) ) {
                                    throw new ApplicationException( "Failed to decode message" );
                                }
                                break;
                        }

                        // Complete the command processing by decoding the response
                        cmd.DecodeMessage( ref info, TagControlCommand.MessageType.Response );
                    }
                }
            }
        }



        /// <summary>
        /// Send a command asynchronously to the remote system
        /// </summary>
        /// <param name="cmd">Command to send</param>
        /// <param name="callback">Callback to execute once compelted</param>
        public IAsyncResult BeginSendCommand( TagControlCommand cmd, AsyncCallback callback ) {
            MethodInvoker<TagControlCommand> d = new MethodInvoker<TagControlCommand>( SendCommand );
            // The delegate is passed as the async state so EndSendCommand can get it back;
            // EndInvoke rethrows any exception raised by SendCommand.
            return d.BeginInvoke( cmd, callback, d );
        }

        /// <summary>
        /// Complete an asynchronous send command request.
        /// </summary>
        /// <param name="r">result of the asynchronous send</param>
        public void EndSendCommand( IAsyncResult r ) {
            // If r did not come from BeginSendCommand, the state is not this delegate and nothing
            // is ended.
            MethodInvoker<TagControlCommand> d = r.AsyncState as MethodInvoker<TagControlCommand>;
            if( null != d ) {
                d.EndInvoke( r );
            }
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  MEMBERS                    │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /*
         * Establish the endpoint we'll be using
         * */
        private IPEndPoint _remoteEndPoint = null;
    }

}
