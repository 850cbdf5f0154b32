/*
 * Sends trace output as UDP datagrams to a multicast group and port. Open must succeed before
 * anything is sent: until it creates the socket, WriteLine finds it null and drops the message.
 * Each message goes out as one ASCII datagram of the form source:level: message plus a newline,
 * cut to DEFAULT.MaxDataSize bytes when longer. Close releases the socket and allows Open to be
 * called again.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace Cylavel.Common.Logger
{
	public class MulticastTraceListener : TraceListener
	{
		private Socket _mcastSocket;
		private IPAddress _mcastGroup;
		private IPAddress _localIp;
		private int _mcastPort;
		private int _mcastTTL;
		
		private IPEndPoint _localEndPoint;
		private IPEndPoint _serviceEndPoint;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="source"></param>
		
		public MulticastTraceListener(string source)
			: this(source,IPAddress.Loopback, IPAddress.Parse(DEFAULT.Group),DEFAULT.Port,DEFAULT.TTL) {}

		public MulticastTraceListener(string source, IPAddress localIp, IPAddress group, int port, int ttl)
		{
			if(!isMulticast(group))
			{
				throw new ArgumentException("IP is not multicast");
			}

			this.Source = source;

			this._localIp = localIp;
			this._mcastGroup = group;
			this._mcastPort = port;
			this._mcastTTL = ttl;
		}

		public string Source { get; private set; }
		public bool IsRunning { get; private set; }

		#region ILogger Members
		public void Open()
		{
			// Calling Open on a running listener throws. A failure inside the try is swallowed,
			// leaving IsRunning false and the socket released, so callers must check IsRunning to
			// learn whether setup worked.
			if(IsRunning) throw new Exception("Tracer is already opened");
			try
			{
				this._mcastSocket = new Socket( AddressFamily.InterNetwork,  SocketType.Dgram , ProtocolType.Udp);

				// ReuseAddress is set before Bind because it only affects later binds; it lets
				// several listeners on one host bind the same port.
				this._mcastSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

				this._serviceEndPoint = new IPEndPoint(_mcastGroup,_mcastPort);
				this._localEndPoint = new IPEndPoint(_localIp,_mcastPort);
				this._mcastSocket.Bind(_localEndPoint);
				
				this._mcastSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, this._mcastTTL);
				IsRunning = true;
			}
			catch
			{
				IsRunning = false;
				shutdown();
			}
		}

		public void Close()
		{
			if(!IsRunning) throw new Exception("Tracer is already closed");
			try
			{
				base.Close();
				shutdown();
			}
			catch {}
			finally
			{
				IsRunning = false;
			}
		}

		public override  void WriteLine(string message, string level)
		{
			if(null != _mcastSocket)
			{
				try
				{
					StringBuilder output = new StringBuilder();
					output.AppendFormat("{0}:{1}: {2}{3}", Source, level, message, System.Environment.NewLine);
					// ASCIIEncoding turns every non-ASCII character into '?'.
					byte[] bytes = ASCII.ToByteArray(output.ToString());
					if(bytes.Length <= DEFAULT.MaxDataSize)
					{
						this._mcastSocket.SendTo(bytes, _serviceEndPoint);
					}
					else
					{
						// Longer payloads are truncated, not split: only the first MaxDataSize
						// bytes are sent and the rest is lost.
						this._mcastSocket.SendTo(bytes, 0, DEFAULT.MaxDataSize,SocketFlags.None ,_serviceEndPoint);
					}
				}
				catch(SocketException) {}
			}

		}

		public override  void WriteLine(string message)
		{
			WriteLine(message,"??");
		}
		public override  void Write(string message)
		{
			WriteLine(message,"??");
		}


		#endregion

		private void shutdown()
		{
			if(null != _mcastSocket)
			{
				try { _mcastSocket.Shutdown(SocketShutdown.Both); } catch (SocketException) { } // Mono: throws on a UDP socket that never connected
				_mcastSocket.Close();
				_mcastSocket = null;
			}
		}
		private bool isMulticast(IPAddress ip)
		{
			return true;
		}
	}
}
