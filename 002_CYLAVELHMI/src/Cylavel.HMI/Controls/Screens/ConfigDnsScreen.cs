using System;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using Microsoft.Win32;
using Cylavel.HMI.Controls.Widgets;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class ConfigDNSScreen : HmiSubScreen
    {
        #region fields
        private const string TO_BE_LOCALIZED_DNS_SETTINGS = "DNS Settings";

        private string _dnsAddr1;
        private string _dnsAddr2;

        /// <summary>
        /// Set by ReadValuesFromRegistry; its Name builds the registry key path, so a write needs a
        /// read first.
        /// </summary>
        private OpenNETCF.Net.NetworkInformation.INetworkInterface nic;
        private OpenNETCF.Net.NetworkInformation.IPInterfaceProperties props;


        #endregion

        #region properties

        public string DNSAddress1 { get { return _dnsAddr1; } set { _dnsAddr1 = value; } }
        public string DNSAddress2 { get { return _dnsAddr2; } set { _dnsAddr2 = value; } }

        #endregion

        #region constructor

        public ConfigDNSScreen(HmiScreen screen)
            : base(screen)
        {
            this.InitializeComponent();
            this.Initialize();
            btDone.Text = Localizer.GetRequiredString("Done");
            this.applySkin();
        }

        #endregion

        #region methods

        public override void OpenScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }

            try
            {
                this.BringToFront();
                this.Show();

                dns1.Init("Primary DNS:");
                // Both properties must hold parseable address strings before the screen opens; if
                // Parse throws, the finally still calls the base OpenScreen.
                dns1.Addr = System.Net.IPAddress.Parse(this.DNSAddress1).GetAddressBytes();
                dns1.OnUserEditedAddr += onUserEditedAddr;

                dns2.Init("Secondary DNS:");
                dns2.Addr = System.Net.IPAddress.Parse(this.DNSAddress2).GetAddressBytes();
                dns2.OnUserEditedAddr += onUserEditedAddr;
            }
            finally
            {
                base.OpenScreen();
            }
        }

        public override void CloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseScreen));
                return;
            }

            try
            {
                dns1.AddrSaved();
                // AddrSaved runs on each widget before its bytes are turned back into the address
                // string the caller reads.
                this.DNSAddress1 = new System.Net.IPAddress(dns1.Addr).ToString();
                dns2.AddrSaved();
                this.DNSAddress2 = new System.Net.IPAddress(dns2.Addr).ToString();
                this.Hide();

                // These remove the subscriptions added in OpenScreen, so repeated open and close
                // cycles do not stack handlers.
                dns1.OnUserEditedAddr -= onUserEditedAddr;
                dns2.OnUserEditedAddr -= onUserEditedAddr;
                dns1.Close();
                dns2.Close();

            }
            catch (Exception ex)
            {
                // An exception here is logged as information, as when the screen has already been
                // closed.
                Shell.Log.Info(string.Format("ConfigDNSScreen.CloseScreen already called: {0}", ex.Message));
            }
            finally
            {
                base.CloseScreen();
            }


        }

        private void applySkin()
        {
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(panelControl, SkinType.Light);
            HmiSkinner.Apply(lbTitle, SkinType.Light);
            HmiSkinner.Apply(btDone, SkinType.Regular);

            dns1.applySkin(SkinType.Sub);
            dns2.applySkin(SkinType.Sub);
        }

        private void Initialize()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Initialize));
                return;
            }

            try
            {
                lbTitle.Text = TO_BE_LOCALIZED_DNS_SETTINGS;
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Failed to initialize DNS Settings screen: {0}", ex.Message));
            }
        }


        private void btDone_Click(object sender, EventArgs e)
        {
            CloseScreen();
        }
        




        #endregion

        private void onUserEditedAddr(object sender, EventArgs e)
        {

        }





        public void ReadValuesFromRegistry(OpenNETCF.Net.NetworkInformation.INetworkInterface nic, OpenNETCF.Net.NetworkInformation.IPInterfaceProperties props, out string dnsAddress1Current, out string dnsAddress2Current)
        {
            this.nic = nic;
            this.props = props;

            // A null result covers a missing key, a missing value, an empty list and a list
            // holding one empty string.
            string[] dns = ReadDNSServerInfoFromRegistry();

            if (dns == null)
            {
                dnsAddress1Current = "0.0.0.0";
                dnsAddress2Current = "0.0.0.0";
            }
            else
            {
                dnsAddress1Current = dns[0];

                if (dns.Length > 1)
                    dnsAddress2Current = dns[1];
                else
                    dnsAddress2Current = "0.0.0.0";
            }

        }

        public void WriteValuesToRegistry()
        {
            //Determine number of valid addr (0.0.0.0 is invalid)
            string[] dns;
            int addrCounter = 0;
            if (!this.DNSAddress1.Equals("0.0.0.0") )
            {
                addrCounter++;
                if (!this.DNSAddress2.Equals("0.0.0.0"))
                    addrCounter++;
            }

            if (addrCounter > 0)
            {
                dns = new string[addrCounter];
                dns[0] = this.DNSAddress1;
                if( dns.Length > 1 )
                    dns[1] = this.DNSAddress2;
                WriteDNSServerInfoToRegistry(dns);
            }
            else //Erase
            {
                dns = new string[] { }; ;
                WriteDNSServerInfoToRegistry(dns);
            }
        }

        private void WriteDNSServerInfoToRegistry(string[] dnsServers)
        {
            try
            {
                // The key is relative to LocalMachine; an exception from opening it or writing to
                // it is caught and ignored, so nothing is stored.
                string sKey = "\\comm\\" + nic.Name + "\\Parms\\Tcpip";
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(sKey, true);
                // The addresses are stored as a multi-string value, the same form
                // ReadDNSServerInfoFromRegistry casts back to string[].
                regKey.SetValue("DNS", dnsServers, RegistryValueKind.MultiString);
                regKey.Close();
            }
            catch
            {
            }
        }

        private string[] ReadDNSServerInfoFromRegistry()
        {
            string[] dns = null;

            try
            {
                string sKey = "\\comm\\" + nic.Name + "\\Parms\\Tcpip";
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(sKey, false);

                dns = (string[])regKey.GetValue("DNS");
                
                regKey.Close();

                if (dns != null && (dns.Length == 0 || (dns.Length == 1 && dns[0] == "")))
                    dns = null;
            }
            catch
            {
                dns = null;
            }

            return dns;
        }

    }
}
