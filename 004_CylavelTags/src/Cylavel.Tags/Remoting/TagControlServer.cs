using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net;

namespace Cylavel.Tags.Remoting
{
    /// <summary>
    /// Tag control server object.
    /// </summary>
    public class TagControlServer
    {
        /// <summary>
        /// Construct a tag control server with specific handler objec that will do the
        /// the work of trying to read or write a tag value when the commands are executing.
        /// </summary>
        /// <param name="handlers">A tag value control class that interfaces with the driver.</param>
        public TagControlServer(ITagControlCommandHandlers handlers) : this(handlers, IPAddress.Any, TagControl.DEFAULT.Port) { }

        /// <summary>
        /// construct a tag control server with specific handler object that will do the work
        /// of trying to read or write tag value when the commands are executing.
        /// server will be bound to a specific network interface.
        /// </summary>
        /// <param name="handlers">A tag value control class that interfaces with the driver.</param>
        /// <param name="local">server's network address that it should be bound to.
        /// Use THIS function for OS's that do not support binding to all interfaces (UAE, CE)</param>
        /// <param name="port">Server's port number.</param>
        public TagControlServer(ITagControlCommandHandlers handlers, IPAddress local, int port)
        {
            // Commands are registered here, once per server. Dictionary.Add throws if two commands
            // share an id.
            _handlers = handlers;
            _localIp = local;
            _port = port;
            this.loadSupportedCommands();
        }
        /// <summary>
        /// These are prototypes shared by all request threads. Each request works on a clone.
        /// </summary>
        private Dictionary<string, TagControlCommand> _commands = new Dictionary<string, TagControlCommand>();

        /// <summary>
        /// Server's IP address.
        /// </summary>
        public IPAddress Ip { get { return (_localIp); } }

        /// <summary>
        /// The port that the server is accepting messages on.
        /// </summary>
        public int Port { get { return (_port); } }

        /// <summary>
        /// Open a control connection.
        /// </summary>
        public void Open()
        {
            // Open on a server that is already open does nothing.
            if (_server != null)
            {
                return;
            }

            try
            {
                // start the server on the specified port
                this._server = new TcpListener(_localIp, _port);
                this._server.Start();

                //  start a new thread to listen for connections
                this._serverThread = new System.Threading.Thread(serverWorker);
                // The flag is cleared before the thread starts, so the accept loop cannot see a
                // stale true and exit at once.
                _isDone = false;
                this._serverThread.Start();
            }
            catch (Exception e)
            {
                // Drop the listener so a later Open builds a new one.
                this.shutdown();
                this._server = null;
                throw (e);
            }
        }

        /// <summary>
        /// Close the client server connection.
        /// </summary>
        public void Close()
        {
            try
            {
                // Close on a server that was never opened does nothing.
                if (_server == null)
                {
                    return;
                }

                shutdown();
            }
            catch (Exception e)
            {
                this._server = null;
                throw (e);
            }
        }

        private void loadSupportedCommands()
        {
            // adding supported command

            TagControlCommand cmd = new GetAllTagValues();
            _commands.Add(cmd.Id, cmd);

            cmd = new GetAllTagDefinition();
            _commands.Add(cmd.Id, cmd);

            cmd = new CreateTag();
            _commands.Add(cmd.Id, cmd);

            cmd = new DeleteTag();
            _commands.Add(cmd.Id, cmd);

            cmd = new GetTagDefinition();
            _commands.Add(cmd.Id, cmd);

            cmd = new UpdateTagProperty();
            _commands.Add(cmd.Id, cmd);

            cmd = new GetTagValue();
            _commands.Add(cmd.Id, cmd);

            cmd = new SetTagValue();
            _commands.Add(cmd.Id, cmd);

            cmd = new GetSystemInfo();
            _commands.Add(cmd.Id, cmd);
        }

        private static class Config
        {
            /// <summary>
            /// Pause in milliseconds after a failed accept or dispatch (30 s), so a persistent
            /// failure does not spin the thread.
            /// </summary>
            public static readonly int FailureSleepMSec = 30000;
        }
        private void serverWorker()
        {
            TcpClient client = null;
            try
            {
                while (!_isDone)
                {
                    try
                    {
                        // Blocks until a client connects. shutdown closes the listener socket to
                        // break this call, with _isDone already true so no pause follows.
                        client = _server.AcceptTcpClient();

                        // Each connection is served on a pool thread. If it cannot be queued, the
                        // socket is shut down instead.
                        if (!System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(processClientRequest), client))
                        {
                            client.Client.Shutdown(SocketShutdown.Both);
                        }
                    }
                    catch (Exception )
                    {
                        if (!_isDone)
                            System.Threading.Thread.Sleep(Config.FailureSleepMSec);
                    }
                }
            }
            catch (Exception )
            {
                if (!_isDone)
                    shutdown();
            }
            finally
            {
                if (client != null)
                    client.Close();
                _isDone = true;
            }
        }

        /// <summary>
        /// One request per connection: read one line, write one status line, then the disposed
        /// stream closes the socket.
        /// </summary>
        private void processClientRequest(object obj)
        {
            try
            {
                TcpClient client = obj as TcpClient;

                if (client == null)
                {
                    return;
                }            
                    
                TagControlCommand.MessageInfo msg = new TagControlCommand.MessageInfo();
                string status; // message exchange status

                // ownsSocket is true, so disposing the stream also closes the client socket.
                using (NetworkStream ns = new NetworkStream(client.Client, true))
                {
                    using (System.IO.TextReader reader = new System.IO.StreamReader(ns))
                    {
                        using (System.IO.TextWriter writer = new System.IO.StreamWriter(ns))
                        {
                            // ReadLine returns null when the client closes without sending.
                            // ParseMessage rejects null, so the reply is CmdInvalid.
                            string s = reader.ReadLine(); // read the message from the client

                            if (TagControlCommand.ParseMessage(ref msg, s)) // parse the message
                            {
                                if (_commands.Keys.Contains(msg.Id)) // if the command is supported
                                {
                                    // Clone so request data decoded on this thread never lands in
                                    // the shared prototype.
                                    TagControlCommand cmd = _commands[msg.Id].Clone();
                                    cmd.DecodeMessage(ref msg, TagControlCommand.MessageType.Request);

                                    bool executed;
                                    // Only NotSupportedException becomes CmdFailed. Any other
                                    // exception reaches the outer catch, and the client gets no
                                    // status line.
                                    try { executed = cmd.Execute(_handlers); }
                                    catch (NotSupportedException) { executed = false; } // a command its handler does not support (GetSystemInfo) fails

                                    if (executed) // if the message was executed successfully
                                    {
                                        status = cmd.EncodeMessage(TagControlCommand.MessageType.Response);
                                    }
                                    else
                                    {
                                        status = TagControl.DEFAULT.CmdFailed;
                                    }
                                }
                                else
                                {
                                    status = TagControl.DEFAULT.CmdUnknown;
                                }
                            }
                            else
                            {
                                status = TagControl.DEFAULT.CmdInvalid;
                            }

                            writer.WriteLine(status); // return status to the client
                        }
                    }
                }
            }
            catch (Exception ) { }
        }

        /// <summary>
        /// Order matters: the flag is set before the listener closes, so the worker treats the
        /// resulting accept exception as a stop rather than a failure that would sleep 30 s. Does
        /// nothing if the thread was never started.
        /// </summary>
        private void shutdown()
        {
            if (this._serverThread != null)
            {
                // tell thread to terminate
                this._isDone = true;

                // close the TCP server which will cause the 
                // thread to generate exception.
                this._server.Server.Close();

                // wait for the thread to exit.
                this._serverThread.Join();
                this._serverThread = null;
                this._server = null;
            }
        }

        private ITagControlCommandHandlers _handlers;
        TcpListener _server;
        IPAddress _localIp;
        int _port;

        System.Threading.Thread _serverThread;
        bool _isDone;

		
    }
}
