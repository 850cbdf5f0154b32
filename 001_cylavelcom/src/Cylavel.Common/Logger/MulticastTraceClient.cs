/*
 * Receives UDP datagrams sent to a multicast group on a background thread. It turns each one into
 * text, writes that text to an optional TextWriter and raises OnNewTrace. The constructors only
 * store settings. Open creates the socket, joins the group and starts rxWorker. Close sets the
 * done flag and closes the socket so the blocked receive fails and the worker ends, then waits for
 * it. Other code writing to the same TextWriter can lock StreamLock so its output does not
 * interleave with the worker's writes.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;

namespace Cylavel.Common.Logger
{
    public class MulticastTraceClient
    {
        public class TraceEventArg: EventArgs
        {
            public readonly string Trace;
            public TraceEventArg(string trace)
            {
                Trace = trace;
            }
        }

        /// <summary>
        /// A public field, not an event. It is invoked on the receive thread for every non-empty
        /// datagram, after the text has been written to the stream, so handlers run on that worker
        /// thread.
        /// </summary>
        public EventHandler<TraceEventArg> OnNewTrace;
        /// <summary>
        /// Use multicast default values and binds receiver to loopback.
        /// </summary>
        /// <param name="str">Stream to write trace in</param>
        public MulticastTraceClient(TextWriter str)
            : this(str, IPAddress.Loopback, IPAddress.Parse(DEFAULT.Group), DEFAULT.Port, DEFAULT.TTL)
        {}
        /// <summary>
        /// Held by the worker around each write-and-flush, and handed out through StreamLock.
        /// </summary>
        private object _strLock = new object();
        private Socket _mcastSocket;
        private MulticastOption _mcastOption;
        private IPAddress _mcastGroup;
        private IPAddress _localIp;
        private int _mcastPort;
        private int _mcastTTL;
        private IPEndPoint _localEndPoint;
        /// <summary>
        /// Starts true, is cleared in Open just before the thread starts, and is set again by
        /// Close; the worker checks it before each receive.
        /// </summary>
        private bool _isDone = true;
        private TextWriter _out = null;
        private Thread _rxThread;
        /// <summary>
        /// One buffer reused for every datagram; only the worker thread reads into it.
        /// </summary>
        private byte[] bin = new byte[DEFAULT.MaxDataSize];

        /// <summary>
        /// Create multicast receiver
        /// </summary>
        /// <param name="str">Stream to write trace in</param>
        /// <param name="local">id-address to bind</param>
        /// <param name="ip">multicast ip-address</param>
        /// <param name="port">multicast port</param>
        /// <param name="ttl">time-to-live in hops</param>
        public MulticastTraceClient(TextWriter str, 
            IPAddress local, 
            IPAddress ip, int port, int ttl)
        {
            // No socket work or validation happens here; the settings are first used by Open.
            _out = str;
            _localIp = local;
            _mcastGroup = ip;
            _mcastPort = port;
            _mcastTTL = ttl;
        }

        public void Open()
        {
            // Calling Open twice without a Close in between throws.
            if (IsRunning)
                throw new Exception("Logger is already opened");

            try
            {
                // create socket
                _mcastSocket = new Socket(AddressFamily.InterNetwork,
                    SocketType.Dgram, ProtocolType.Udp);

                // reuseaddr
                _mcastSocket.SetSocketOption(SocketOptionLevel.Socket,
                    SocketOptionName.ReuseAddress, true);

                // bind to local end point
                _localEndPoint = new IPEndPoint(_localIp, _mcastPort);
                _mcastSocket.Bind(new IPEndPoint(IPAddress.Any, _mcastPort)); // Linux: a socket bound to a unicast address receives no multicast

                // join muticast group
                _mcastOption = new MulticastOption(_mcastGroup);
                // The membership names only the group, so the operating system chooses the
                // interface that joins it.
                _mcastSocket.SetSocketOption(SocketOptionLevel.IP,
                    SocketOptionName.AddMembership, _mcastOption);

                // start receiving thread
                _rxThread = new Thread(new ThreadStart(rxWorker));
                // Cleared before Start so the worker's loop does not exit at once.
                _isDone = false;
                _rxThread.Start();
                // Set only after every step succeeded; on any failure the catch marks the client
                // closed, releases the socket and rethrows.
                IsRunning = true;
            }
            catch (Exception e)
            {
                IsRunning = false;
                shutdown();
                throw e;
            }
        }

        public void Close()
        {
            if (!IsRunning)
                throw new Exception("Logger is already closed");

            try
            {
                _isDone = true;
                // Closing the socket makes the blocked ReceiveFrom throw, the worker's catch ends
                // the thread, and Join then returns; IsRunning is reset in the finally even if
                // Join throws.
                shutdown(); // to make ReceiveFrom to unblock
                _rxThread.Join();
            }
            finally
            {
                IsRunning = false;
            }
        }

        public object StreamLock
        {
            get
            {
                return _strLock;
            }
        }
        public string Group
        {
            // Valid only after Open has run at least once, since _mcastOption is created there.
            get { return _mcastOption.Group.ToString(); }
        }
        public string LocalIp
        {
            // Reports the configured local address, not the address the socket was bound to, which
            // is always IPAddress.Any.
            get { return _localEndPoint.Address.ToString(); }
        }
        public int Port
        {
            get { return _localEndPoint.Port; }
        }
        public bool IsRunning
        {
            get;
            private set;
        }        
        #region Multithread routines

        void rxWorker()
        {
            try
            {
                // Starts as the configured endpoint; ReceiveFrom overwrites it with each
                // datagram's sender.
                EndPoint sender = (EndPoint)_localEndPoint;
                while (!_isDone)
                {
                    int recvBytes = _mcastSocket.ReceiveFrom(bin, ref sender); // will block
                    if (recvBytes > 0)
                    {
                        // Only the first recvBytes bytes are converted, so bytes left over from an
                        // earlier, longer datagram are ignored.
                        string str = ASCII.FromByteArray(bin, 0, recvBytes);
                        if (_out != null)
                        {
                            lock (_strLock)
                            {
                                _out.Write(str);
                                _out.Flush();
                            }
                        }
                        // Fires even when no TextWriter was given.
                        EventsHelper.FireEvent(OnNewTrace, this, new TraceEventArg(str));
                    }
                }
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Nulls the field after closing, so a second call does nothing; both a failed Open and
        /// Close rely on this.
        /// </summary>
        private void shutdown()
        {
            // close UDP socket
            if (_mcastSocket != null)
            {
                try { _mcastSocket.Shutdown(SocketShutdown.Both); } catch (SocketException) { } // Mono: throws on a UDP socket that never connected
                _mcastSocket.Close();
                _mcastSocket = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Collections of MulticastTrace default values
    /// </summary>
    public static class DEFAULT
    {
        public static readonly string Group = "224.0.0.1"; // all systems on local LAN
        public static readonly int   Port = 3333;
        public static readonly int   TTL = 2; // for Receiver only
        /// <summary>
        /// Size in bytes of the receive buffer, and so the most one datagram can deliver.
        /// </summary>
        public static readonly int   MaxDataSize = 1024;
    }
}
