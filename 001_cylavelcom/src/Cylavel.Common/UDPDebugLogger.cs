/*
 * Runs a small UDP debug-logging channel. The constructor binds a receive socket on the first free
 * port pair, starting at 3500/3501, and starts a background thread that polls that socket once a
 * second for three-letter commands. "SUB" and "UNS" add or remove the sender's address in a
 * subscriber list. "NAM" broadcasts the handler's name, the creating thread's name and the process
 * file name. Write sends each payload to every subscriber on the transmit port. An AutoResetEvent
 * guards the subscriber list so the worker thread and writers never use it at the same time.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;

// This object is designed solely for logging and currently only logging is done on it.

namespace Cylavel.Common
{
    public class UDPDebugHandler 
    {
        private UdpClient m_txClient;
        private int m_txPort;
        /// <summary>
        /// Created signaled, so the first WaitOne passes. Each Set lets exactly one waiter in, so
        /// Write, AddRemoteSubcriber and RemoveRemoteSubcriber use it as a mutex.
        /// </summary>
        private AutoResetEvent m_subListLock;
        List<IPAddress> m_SubscriberList;
        private UdpClient m_rxClient;
        private int m_rxPort;
        private Thread m_taskThread;
        private string m_name;
        private string m_spawnName;
        private string m_exeName;
        private bool m_stayAlive;
        private static IPAddress RemoteIP_CNST = IPAddress.Parse("192.168.1.198");
        /// <summary>
        /// Static, so all instances share it. The first instance seeds it from the process id (for
        /// example, Id 12 gives 41200), and each constructor then adds 2.
        /// </summary>
        private static int last_port = -1;

        public UDPDebugHandler(string name)
        {
            Process me = Process.GetCurrentProcess();
            ProcessStartInfo info = Process.GetCurrentProcess().StartInfo;
            Thread curThread = Thread.CurrentThread;

            if(last_port == -1)
                last_port = (me.Id * 100)+40000;

            this.m_exeName = info.FileName;

            init(RemoteIP_CNST, 3500, 3501,name);
            last_port+=2;
        }

        void init(IPAddress RemoteIP, int rxPort, int txPort,string name)
        {
            try
            {
                bool areAllPortsUsed= false;
                bool isUsedPortsDetected = false;

                string sRx = rxPort.ToString();
                string sTx = txPort.ToString();
                // On a SocketException both ports move up together and the bind is retried, so the
                // pair stays one apart. For example, if 3500 is taken, the next try binds receive
                // port 3501 and uses transmit port 3502.
                while (areAllPortsUsed == false)
                {
                    try
                    {
                        m_txClient = new UdpClient(AddressFamily.InterNetwork);
                        m_rxClient = new UdpClient(rxPort, AddressFamily.InterNetwork);
                        areAllPortsUsed = true;
                    }
                    catch (System.Net.Sockets.SocketException Ex)
                    {
                        // common debug port 
                        // must be unique otherwise you will not know 
                        // who already holds the port
                        txPort++;
                        rxPort++;
                        isUsedPortsDetected = true;
                    }
                }
                m_SubscriberList = new List<IPAddress>();
                m_subListLock = new AutoResetEvent(true);
                m_txPort = txPort;
                m_rxPort = rxPort;
                // Captured on the constructing thread and later reported as the owner in the NAM
                // reply.
                m_spawnName = Thread.CurrentThread.Name;
                m_name = name;
                m_stayAlive = true;
                m_taskThread = new Thread(new ThreadStart(rxWorkerThread));
                m_taskThread.Name = "UDP Debug "+ name;
                m_taskThread.IsBackground = true; // the debug listener must not keep the process alive
                m_taskThread.Start();

            }
            catch (Exception Ex)
            {
            }
        }
        public void Write(byte[] data)
        {
            m_subListLock.WaitOne();
            IPEndPoint toAddr;
            // The lock is held for every send, so subscribe and unsubscribe commands wait until
            // the whole broadcast finishes.
            foreach (IPAddress sub in m_SubscriberList)
            {
                try
                {
                    toAddr= new IPEndPoint(sub, m_txPort);

                    // Connect resets the default remote endpoint on each pass, so the two-argument
                    // Send goes to this subscriber. Per-address exceptions are caught, so one
                    // failing subscriber does not stop the rest.
                    m_txClient.Connect(toAddr);
                    m_txClient.Send(data, data.Length);
                }
                catch (Exception Ex)
                {
                }
            }
            m_subListLock.Set();
        }
        public void Write(string data)
        {
            // ASCII encoding turns any non-ASCII character into '?'.
            byte[] dataBytes=System.Text.Encoding.ASCII.GetBytes(data);
            Write(dataBytes);
        }

        public void WriteLine(string line)
        {
            // Concatenating a null thread name yields an empty prefix, so unnamed threads produce
            // lines starting with ", ".
            Write(Thread.CurrentThread.Name+", "+line+"\n");
        }

        void rxWorkerThread()
        {
            try
            {
                // create an endpoint
                IPEndPoint anyAddr = new IPEndPoint(IPAddress.Any, m_rxPort);
                while (m_stayAlive)
                {
                    // Checking Available first avoids a blocking Receive, so the loop keeps seeing
                    // m_stayAlive. Combined with the one-second sleep, a command can wait about a
                    // second before it is handled.
                    if (m_rxClient.Client.Available > 0)
                    {
                        byte[] newData = m_rxClient.Receive(ref anyAddr);
                        if (newData.Length >= 3)
                        {
                            // Only the first three bytes matter, and case is ignored, so "sub" and
                            // "SUBSCRIBE" both subscribe. Datagrams shorter than three bytes are
                            // dropped.
                            string action = System.Text.Encoding.ASCII.GetString(newData, 0, 3);
                            switch (action.ToUpper())
                            {
                                case "SUB":
                                    AddRemoteSubcriber(anyAddr.Address);
                                    break;
                                case "UNS":
                                    RemoveRemoteSubcriber(anyAddr.Address);
                                    break;
                                case "NAM":
                                    string name="Name:"+this.m_name;
                                    string owner = "Owner:" + this.m_spawnName;
                                    string process = "Process:" + this.m_exeName;

                                    // The parts are joined without separators, as in
                                    // "ID,Name:aOwner:bProcess:c". The reply goes through
                                    // WriteLine to every subscriber, not just the requester, and
                                    // nobody receives it if the list is empty.
                                    string qryRes="ID," + name + owner + process;
                                    WriteLine(qryRes);
                                    break;
                                default: break;
                            }
                        }
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (Exception Ex)
            {
            }

        }

        private void AddRemoteSubcriber(IPAddress addr)
        {
            try
            {
                m_subListLock.WaitOne();
                // The Contains check keeps each address once, so a repeated SUB changes nothing.
                if (m_SubscriberList.Contains(addr) == false)
                {
                    m_SubscriberList.Add(addr);
                }
                m_subListLock.Set();
            }
            catch (Exception Ex)
            {
            }

        }

        private void RemoveRemoteSubcriber(IPAddress addr)
        {
            try
            {
                m_subListLock.WaitOne();
                // An UNS from an address that never subscribed leaves the list unchanged.
                if (m_SubscriberList.Contains(addr) == true)
                {
                    m_SubscriberList.Remove(addr);
                }
                m_subListLock.Set();
            }
            catch (Exception Ex)
            {
            }

        }
    }

}
