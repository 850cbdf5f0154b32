// Stand-in for OpenNETCF.Net.NetworkInformation (Smart Device Framework, Windows CE only): the network card of this
// desktop read through System.Net.NetworkInformation. Settings that the desktop does not let a program change are
// refused: an address with NotSupportedException, a Rebind with a line in the trace.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Sys = System.Net.NetworkInformation;

namespace OpenNETCF.Net.NetworkInformation
{
    public interface INetworkInterface
    {
        string Name { get; }
        IPAddress CurrentIpAddress { get; set; }
        IPAddress CurrentSubnetMask { get; set; }
        IPInterfaceProperties GetIPProperties();
        Sys.PhysicalAddress GetPhysicalAddress();
        void Rebind();
    }

    public class GatewayIPAddressInformation
    {
        public GatewayIPAddressInformation(IPAddress address) { Address = address; }
        public IPAddress Address { get; private set; }
    }

    /// <summary>Gateway list; Add and Clear change only this copy, Rebind does not apply it.</summary>
    public class GatewayIPAddressInformationCollection : List<GatewayIPAddressInformation>
    {
        public void Add(IPAddress address) { Add(new GatewayIPAddressInformation(address)); }
    }

    public class IPv4InterfaceProperties
    {
        public bool IsDhcpEnabled { get; set; }
    }

    public class IPInterfaceProperties
    {
        private readonly IPv4InterfaceProperties _v4 = new IPv4InterfaceProperties();

        internal IPInterfaceProperties(Sys.IPInterfaceProperties p)
        {
            GatewayAddresses = new GatewayIPAddressInformationCollection();
            foreach (Sys.GatewayIPAddressInformation g in p.GatewayAddresses)
                if (g.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) GatewayAddresses.Add(g.Address);
            DnsAddresses = p.DnsAddresses.Where(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).ToList();
            try { _v4.IsDhcpEnabled = p.GetIPv4Properties().IsDhcpEnabled; } catch (Exception) { }
        }

        public GatewayIPAddressInformationCollection GatewayAddresses { get; private set; }
        public IList<IPAddress> DnsAddresses { get; private set; }
        public IPv4InterfaceProperties GetIPv4Properties() { return _v4; }
    }

    /// <summary>An up, non-loopback IPv4 interface of this machine.</summary>
    public class NetworkInterface : INetworkInterface
    {
        private readonly Sys.NetworkInterface _nic;
        private readonly Sys.UnicastIPAddressInformation _addr;

        private NetworkInterface(Sys.NetworkInterface nic, Sys.UnicastIPAddressInformation addr) { _nic = nic; _addr = addr; }

        public static INetworkInterface[] GetAllNetworkInterfaces()
        {
            var list = new List<INetworkInterface>();
            foreach (var nic in Sys.NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == Sys.NetworkInterfaceType.Loopback || nic.OperationalStatus != Sys.OperationalStatus.Up) continue;
                var addr = nic.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                if (addr != null) list.Add(new NetworkInterface(nic, addr));
            }
            return list.ToArray();
        }

        public string Name { get { return _nic.Name; } }
        public IPAddress CurrentIpAddress { get { return _addr.Address; } set { throw Refused(); } }
        public IPAddress CurrentSubnetMask { get { return _addr.IPv4Mask ?? IPAddress.Any; } set { throw Refused(); } }
        public IPInterfaceProperties GetIPProperties() { return new IPInterfaceProperties(_nic.GetIPProperties()); }
        public Sys.PhysicalAddress GetPhysicalAddress() { return _nic.GetPhysicalAddress(); }
        /// <summary>Applies nothing: the refusal goes to the trace (the system log), and the card keeps its settings.</summary>
        public void Rebind() { System.Diagnostics.Trace.WriteLine(Refused().Message); }

        private static Exception Refused() { return new NotSupportedException("The network settings of this computer are set by its operating system."); }
    }
}
