/*
 * Shows and edits the network adapter's address type (DHCP or static), IP address, subnet mask and
 * default gateway, and hosts a hidden DNS sub-screen on top of its panel. When the screen gains
 * focus it attaches its handlers, reads the current values from the interface the platform service
 * returns, and records the starting DHCP choice. Radio toggles, address edits and the DNS
 * sub-screen closing all run UpdateApply, which enables Apply only when something differs from
 * where it started. ApplyValues writes the choice to the interface and rebinds it. On focus loss
 * the user is offered to apply pending changes, then the handlers are detached and the widgets
 * closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using OpenNETCF.Net.NetworkInformation;
using Cylavel.Common;
using Cylavel.HMI.Controls.Widgets;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class ConfigNetworkScreen : HmiScreen
    {
        /// <summary>
        /// Follows rdDHCP in its check-state handler; UpdateApply compares it with initialTypeDHCP,
        /// which OnGotFocus copies from it and ApplyValues updates after a successful apply.
        /// </summary>
        bool typeDHCP=false;         // current configuration
        bool initialTypeDHCP=false; // what was before we started

        /// <summary>
        /// Set by GetValues and used by ApplyValues and ReadDNSSettingsFromRegistry; both stay null
        /// when the platform reports no interface.
        /// </summary>
        private INetworkInterface nic;
        private IPInterfaceProperties props;

        ConfigDNSScreen _dnsSettingsScreen;
        /// <summary>
        /// While true, the DNS values must be reread before the sub-screen opens, and UpdateApply
        /// ignores DNS differences. btDNSSettings_Click clears it after a read; focus loss and
        /// ApplyValues set it again.
        /// </summary>
        private bool _fetchDNS = true;

        /// <summary>
        /// DNS values as last read; UpdateApply compares the sub-screen's current addresses against
        /// these.
        /// </summary>
        private string dns1Original;
        private string dns2Original;

        public ConfigNetworkScreen(string title)
            : base(title)
        {
            InitializeComponent();

            applySkin();
            // The sub-screen is a child of this screen placed exactly over pnlContainer and
            // hidden, so opening it covers the main panel.
            _dnsSettingsScreen = new ConfigDNSScreen(this);
            Controls.Add(_dnsSettingsScreen);
            _dnsSettingsScreen.Location = pnlContainer.Location;
            _dnsSettingsScreen.Hide();

            HelpTitle = Localizer.GetRequiredString("ConfigNetworkHelpTitle");
            HelpText = Localizer.GetRequiredString("ConfigNetworkHelp");
        }

        /// <summary>
        /// Localizes the fixed texts and loads DNS values. Any error is only logged, and the
        /// finally block makes sure the base initialization still runs.
        /// </summary>
        public override void OnInitialize()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(OnInitialize));
            }
            else
            {
                try
                {
                    lbType.Text = Localizer.GetRequiredString("AddressType");
                    rdDHCP.Text = Localizer.GetRequiredString("DHCP");
                    rdStatic.Text = Localizer.GetRequiredString("Static");
                    btApply.Text = Localizer.GetRequiredString("Apply");

                    //Fetch DNS-Settings
                    ReadDNSSettingsFromRegistry();
                }
                catch (Exception ex)
                {
                    Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
                }
                finally
                {
                    base.OnInitialize();
                }
            }
        }


        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            // Apply stays disabled until UpdateApply finds a difference.
            btApply.Enabled = false;

            // Each handler added here is removed again in OnLostFocus, so repeated focus cycles do
            // not stack subscriptions.
            rdDHCP.CheckStateChanged += new EventHandler(rdDHCP_CheckStateChanged);
            btApply.Click += new EventHandler(btApply_Click);

            ipAddr.Init(Localizer.GetRequiredString("IPAddress") + ":");
            subnetMask.Init(Localizer.GetRequiredString("SubnetMask") + ":");
            defaultGateway.Init(Localizer.GetRequiredString("DefaultGateway") + ":");

            ipAddr.OnUserEditedAddr += new EventHandler(onUserEditedAddr);
            subnetMask.OnUserEditedAddr += new EventHandler(onUserEditedAddr);
            defaultGateway.OnUserEditedAddr += new EventHandler(onUserEditedAddr);

            _dnsSettingsScreen.OnScreenClose += onSubScreenCloseEvent;

            try
            {
                // The snapshot is taken after GetValues has set the radios, so it reflects the
                // interface's current DHCP state.
                GetValues();

                initialTypeDHCP = typeDHCP;
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            // An enabled Apply button means unsaved changes. On No they are dropped, because
            // GetValues reloads the interface values at the next focus.
            if (btApply.Enabled)
            {
                if (Shell.ShowMessageBox(Localizer.GetRequiredString("ChangesWillBeLost"), Localizer.GetRequiredString("ChangesWillBeLostMsg"), 
                    MessageBoxButtons.YesNo, true) == DialogResult.Yes)
                {
                    ApplyValues();
                }
            }


            try
            {
                // A newly created delegate with the same target and method compares equal, so
                // these removals detach the handlers added in OnGotFocus.
                rdDHCP.CheckStateChanged -= new EventHandler(rdDHCP_CheckStateChanged);
                btApply.Click -= new EventHandler(btApply_Click);

                ipAddr.OnUserEditedAddr -= new EventHandler(onUserEditedAddr);
                subnetMask.OnUserEditedAddr -= new EventHandler(onUserEditedAddr);
                defaultGateway.OnUserEditedAddr -= new EventHandler(onUserEditedAddr);

                ipAddr.Close();
                subnetMask.Close();
                defaultGateway.Close();

                //Used to fetch DNS once on each LostFouces...
                _fetchDNS = true;

            }
            catch
            {
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        /// <summary>
        /// Does nothing while Shell is null. Otherwise it applies the screen skin, then the Light
        /// skin to the panel and the Sub skin to its controls and address widgets.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
                return;

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(applySkin));
                return;
            }

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(pnlContainer, SkinType.Light);
            HmiSkinner.Apply(pnlType, SkinType.Sub);
            HmiSkinner.Apply(lbType, SkinType.Sub);

            HmiSkinner.Apply(rdStatic, SkinType.Sub);
            HmiSkinner.Apply(rdDHCP, SkinType.Sub);
            HmiSkinner.Apply(btDNSSettings, SkinType.Sub);
            HmiSkinner.Apply(btApply, SkinType.Sub);

            ipAddr.applySkin(SkinType.Sub);
            subnetMask.applySkin(SkinType.Sub);
            defaultGateway.applySkin(SkinType.Sub);
        }

        private void GetValues()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(GetValues));
                return;
            }

                nic = Shell.Service.Platform.GetNic();
                props = null;
                if (nic != null)
                    props = nic.GetIPProperties();


                if (nic == null || props == null)
                {
                    lbType.Text = Localizer.GetRequiredString("NoNetworkInterface");
                    rdStatic.Enabled = false;
                    rdDHCP.Enabled = false;
                    ipAddr.Enabled = false;
                    subnetMask.Enabled = false;
                    defaultGateway.Enabled = false;
                    btDNSSettings.Enabled = false;
                    return;
                }


                try
                {
                   
                    if (props.GetIPv4Properties().IsDhcpEnabled)
                    {
                        rdDHCP.Checked = true;
                        rdStatic.Checked = false;
                    }
                    else
                    {
                        rdDHCP.Checked = false;
                        rdStatic.Checked = true;
                    }
                }
                catch
                {
                    rdDHCP.Checked = false;
                }

                try
                {
                    ipAddr.Addr = nic.CurrentIpAddress.GetAddressBytes();
                    subnetMask.Addr = nic.CurrentSubnetMask.GetAddressBytes();
                }
                catch
                {
                    ipAddr.Addr = new byte[] { 0, 0, 0, 0 }; // Display zero as a default.
                    subnetMask.Addr = new byte[] { 0, 0, 0, 0 }; // Display zero as a default.
                }

                try
                {
                    // Only the first gateway is shown; with an empty list the widget shows
                    // 0.0.0.0.
                    if (props.GatewayAddresses.Count > 0)
                        defaultGateway.Addr = props.GatewayAddresses[0].Address.GetAddressBytes();
                    else
                        defaultGateway.Addr = new byte[] { 0, 0, 0, 0 }; // Display zero as a default.
                }
                catch
                {
                    defaultGateway.Addr = new byte[] { 0, 0, 0, 0 }; // Display zero as a default.
                }

        }

        /// <summary>
        /// In the DHCP branch, DNS values are written, then DHCP is enabled and the interface
        /// rebound. The static branch checks the gateway, IP and mask in that order and returns at
        /// the first invalid one. By then DHCP is already switched off in props, and for IP or mask
        /// errors the gateway list has been replaced, but Rebind has not run.
        /// </summary>
        private void ApplyValues()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(ApplyValues));
                return;
            }



            if (rdDHCP.Checked)
            {
                //Write DNS-Settings to registry...
                _dnsSettingsScreen.WriteValuesToRegistry();

                props.GetIPv4Properties().IsDhcpEnabled = true;
                nic.Rebind();
                initialTypeDHCP = true;
            }
            else
            {
                props.GetIPv4Properties().IsDhcpEnabled = false;
                try
                {
                    IPAddress ipaddr;
                    if (AddrToIPAddr(defaultGateway.Addr, out ipaddr))
                    {
                        // Clearing the list before adding leaves the validated address as the only
                        // gateway.
                        props.GatewayAddresses.Clear();
                        props.GatewayAddresses.Add(ipaddr);
                    }
                    else
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("AddressError"), Localizer.GetRequiredString("GatewayErrorMsg"), MessageBoxButtons.OK);
                        return;
                    }

                    if (AddrToIPAddr(ipAddr.Addr, out ipaddr))
                    {
                        nic.CurrentIpAddress = ipaddr;
                    }
                    else
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("AddressError"), Localizer.GetRequiredString("IPErrorMsg"), MessageBoxButtons.OK);
                        return;
                    }

                    if (AddrToIPAddr(subnetMask.Addr, out ipaddr))
                    {
                        nic.CurrentSubnetMask = ipaddr;
                    }
                    else
                    {
                        Shell.ShowMessageBox(Localizer.GetRequiredString("AddressError"), Localizer.GetRequiredString("SubnetErrorMsg"), MessageBoxButtons.OK);
                        return;
                    }

                    //Write DNS-Settings to registry...
                    _dnsSettingsScreen.WriteValuesToRegistry();

                    // Rebind runs only after every field has been accepted and DNS has been
                    // written.
                    nic.Rebind();
                    initialTypeDHCP = false;
                    defaultGateway.AddrSaved();
                    ipAddr.AddrSaved();
                    subnetMask.AddrSaved();
                }
                catch
                {
                    Shell.ShowMessageBox(Localizer.GetRequiredString("AddressError"), Localizer.GetRequiredString("AddressErrorMsg"), MessageBoxButtons.OK);
                }
            }

            // Forces the next DNS open to reread the stored values, and stops UpdateApply
            // comparing DNS until then.
            _fetchDNS = true;
        }

        // We expect 4 bytes like [192, 168, 0, 1] with a non-zero first byte.
        // Anything else is rejected and [1, 0, 0, 0] is returned.
        private bool AddrToIPAddr(byte[] addr, out IPAddress ipAddr)
        {
            // [192, 168, 0, 1] passes and becomes 192.168.0.1. [0, 0, 0, 0] fails on its first
            // byte, so a field still showing the zero default blocks a static apply. A 6-byte
            // array fails on length.
            if (addr.Length == 4 && addr[0] != 0)
            {
                ipAddr = new IPAddress(addr);
                return true;
            }
            else
            {
                ipAddr = new IPAddress(new byte[] { 1, 0, 0, 0 });
                return false;
            }
        }

        /// <summary>
        /// The three address widgets are editable only when Static is selected.
        /// </summary>
        private void EnablePerType()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(EnablePerType));
                return;
            }

            ipAddr.EnableAddr = !typeDHCP;
            subnetMask.EnableAddr = !typeDHCP;
            defaultGateway.EnableAddr = !typeDHCP;
        }


        /// <summary>
        /// Apply is enabled if an address widget reports a change, or the DHCP choice differs from
        /// its snapshot, or DNS differs from its originals. DNS only counts once the sub-screen has
        /// been loaded through its button. For example, starting on DHCP and selecting Static
        /// enables Apply even with no address edits.
        /// </summary>
        private void UpdateApply()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateApply));
                return;
            }

            bool dnsChanged = !_fetchDNS && (!_dnsSettingsScreen.DNSAddress1.Equals(dns1Original) || !_dnsSettingsScreen.DNSAddress2.Equals(dns2Original));
            bool staticChanged = ipAddr.Changed || subnetMask.Changed || defaultGateway.Changed;
            btApply.Enabled = dnsChanged || staticChanged || !(initialTypeDHCP == typeDHCP);
        }

        /// <summary>
        /// Re-invokes itself on the UI thread with the same sender and arguments when needed.
        /// </summary>
        private void rdDHCP_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(rdDHCP_CheckStateChanged), sender, e);
                return;
            }

            // Indicate that value has changed...
            typeDHCP = rdDHCP.Checked;
            EnablePerType();
            UpdateApply();
        }

        /// <summary>
        /// The sub-screen reads the stored values using the current nic and props. They are then
        /// pushed back into the sub-screen's fields and kept as the originals UpdateApply compares
        /// against.
        /// </summary>
        private void ReadDNSSettingsFromRegistry()
        {
            string sDNS1;
            string sDNS2;
            _dnsSettingsScreen.ReadValuesFromRegistry(nic, props, out sDNS1, out sDNS2);

            _dnsSettingsScreen.DNSAddress1 = sDNS1;
            _dnsSettingsScreen.DNSAddress2 = sDNS2;

            dns1Original = sDNS1;
            dns2Original = sDNS2;
        }

        /// <summary>
        /// Rereads only on the first open after a focus loss or apply, so edits made in the
        /// sub-screen survive closing and reopening it.
        /// </summary>
        private void btDNSSettings_Click(object sender, EventArgs e)
        {
            //Fetch DNS-Settings
            if(_fetchDNS)
            {
                ReadDNSSettingsFromRegistry();
                _fetchDNS = false;
            }

             _dnsSettingsScreen.OpenScreen();
        }

        /// <summary>
        /// UpdateApply runs after ApplyValues so the button reflects the values and snapshots as
        /// they are after applying.
        /// </summary>
        private void btApply_Click(object sender, EventArgs e)
        {
            ApplyValues();
            UpdateApply();
        }

        private void onUserEditedAddr(object sender, EventArgs e)
        {
            UpdateApply();
        }
        /// <summary>
        /// Closing the DNS sub-screen may have changed its addresses, so the Apply state is
        /// recomputed.
        /// </summary>
        private void onSubScreenCloseEvent(object sender, EventArgs e)
        {
            UpdateApply();
        }

        /// <summary>
        /// Disposes the designer component container when disposing, then lets the base class
        /// finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the layout: the type radios sit in pnlType, and the three address widgets and two
        /// buttons sit in pnlContainer. btDNSSettings' Click is wired here once, while btApply's is
        /// wired per focus cycle in OnGotFocus.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigNetworkScreen));
            this.pnlContainer = new HmiRoundPanel();
            this.btDNSSettings = new HmiButton();
            this.btApply = new HmiButton();
            this.pnlType = new HmiPanel();
            this.rdStatic = new HmiRadio();
            this.lbType = new HmiLabel();
            this.rdDHCP = new HmiRadio();
            this.defaultGateway = new Cylavel.HMI.Controls.Widgets.IpAddrDisplayWidget();
            this.subnetMask = new Cylavel.HMI.Controls.Widgets.IpAddrDisplayWidget();
            this.ipAddr = new Cylavel.HMI.Controls.Widgets.IpAddrDisplayWidget();
            this.pnlContainer.SuspendLayout();
            this.pnlType.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContainer
            // 
            this.pnlContainer.BorderColor = System.Drawing.Color.Black;
            this.pnlContainer.BorderWidth = 2F;
            this.pnlContainer.Controls.Add(this.btDNSSettings);
            this.pnlContainer.Controls.Add(this.btApply);
            this.pnlContainer.Controls.Add(this.pnlType);
            this.pnlContainer.Controls.Add(this.defaultGateway);
            this.pnlContainer.Controls.Add(this.subnetMask);
            this.pnlContainer.Controls.Add(this.ipAddr);
            this.pnlContainer.GradientBackground.Color1 = System.Drawing.Color.LightSteelBlue;
            this.pnlContainer.GradientBackground.Color4 = System.Drawing.Color.RoyalBlue;
            this.pnlContainer.Location = new System.Drawing.Point(10, 10);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Opacity = ((byte)(120));
            this.pnlContainer.Radius = 20;
            this.pnlContainer.Size = new System.Drawing.Size(577, 373);
            // 
            // btDNSSettings
            // 
            this.btDNSSettings.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDNSSettings.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDNSSettings.DisabledColor = System.Drawing.Color.Empty;
            this.btDNSSettings.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular);
            this.btDNSSettings.ForeColor = System.Drawing.Color.Black;
            this.btDNSSettings.Location = new System.Drawing.Point(367, 254);
            this.btDNSSettings.Name = "btDNSSettings";
            this.btDNSSettings.Size = new System.Drawing.Size(174, 50);
            this.btDNSSettings.TabIndex = 34;
            this.btDNSSettings.Text = "DNS Settings...";
            this.btDNSSettings.Click += new System.EventHandler(this.btDNSSettings_Click);
            // 
            // btApply
            // 
            this.btApply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btApply.DisabledBackColor = System.Drawing.Color.Empty;
            this.btApply.DisabledColor = System.Drawing.Color.Empty;
            this.btApply.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btApply.Location = new System.Drawing.Point(243, 308);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(91, 50);
            this.btApply.TabIndex = 32;
            this.btApply.Text = "Apply";
            // 
            // pnlType
            // 
            this.pnlType.BorderLineSpace = 0;
            this.pnlType.BorderLineWidth = 0;
            this.pnlType.Controls.Add(this.rdStatic);
            this.pnlType.Controls.Add(this.lbType);
            this.pnlType.Controls.Add(this.rdDHCP);
            this.pnlType.Location = new System.Drawing.Point(31, 14);
            this.pnlType.Name = "pnlType";
            this.pnlType.Size = new System.Drawing.Size(510, 52);
            // 
            // rdStatic
            // 
            this.rdStatic.DisabledBackColor = System.Drawing.Color.Empty;
            this.rdStatic.DisabledColor = System.Drawing.Color.Empty;
            this.rdStatic.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rdStatic.ForeColor = System.Drawing.Color.White;
            this.rdStatic.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdStatic.ImageCheckedDesignerOnly")));
            this.rdStatic.ImageFileChecked = "Icons\\radiobox_checked.png";
            this.rdStatic.ImageFileUnchecked = "Icons\\radiobox_unchecked.png";
            this.rdStatic.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdStatic.ImageUncheckedDesignerOnly")));
            this.rdStatic.Location = new System.Drawing.Point(394, 1);
            this.rdStatic.Name = "rdStatic";
            this.rdStatic.Size = new System.Drawing.Size(100, 50);
            this.rdStatic.TabIndex = 36;
            this.rdStatic.Text = "Static";
            // 
            // lbType
            // 
            this.lbType.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbType.BackColor = System.Drawing.Color.Transparent;
            this.lbType.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbType.ForeColor = System.Drawing.Color.White;
            this.lbType.Location = new System.Drawing.Point(10, 1);
            this.lbType.Name = "lbType";
            this.lbType.Size = new System.Drawing.Size(230, 50);
            this.lbType.Text = "Address Type:";
            this.lbType.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbType.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // rdDHCP
            // 
            this.rdDHCP.DisabledBackColor = System.Drawing.Color.Empty;
            this.rdDHCP.DisabledColor = System.Drawing.Color.Empty;
            this.rdDHCP.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rdDHCP.ForeColor = System.Drawing.Color.White;
            this.rdDHCP.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdDHCP.ImageCheckedDesignerOnly")));
            this.rdDHCP.ImageFileChecked = "Icons\\radiobox_checked.png";
            this.rdDHCP.ImageFileUnchecked = "Icons\\radiobox_unchecked.png";
            this.rdDHCP.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("rdDHCP.ImageUncheckedDesignerOnly")));
            this.rdDHCP.Location = new System.Drawing.Point(258, 1);
            this.rdDHCP.Name = "rdDHCP";
            this.rdDHCP.Size = new System.Drawing.Size(100, 50);
            this.rdDHCP.TabIndex = 35;
            this.rdDHCP.Text = "DHCP";
            // 
            // defaultGateway
            // 
            this.defaultGateway.Location = new System.Drawing.Point(31, 194);
            this.defaultGateway.Name = "defaultGateway";
            this.defaultGateway.Size = new System.Drawing.Size(510, 52);
            this.defaultGateway.TabIndex = 30;
            // 
            // subnetMask
            // 
            this.subnetMask.Location = new System.Drawing.Point(31, 137);
            this.subnetMask.Name = "subnetMask";
            this.subnetMask.Size = new System.Drawing.Size(510, 52);
            this.subnetMask.TabIndex = 29;
            // 
            // ipAddr
            // 
            this.ipAddr.Location = new System.Drawing.Point(31, 80);
            this.ipAddr.Name = "ipAddr";
            this.ipAddr.Size = new System.Drawing.Size(510, 52);
            this.ipAddr.TabIndex = 18;
            // 
            // ConfigNetworkScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlContainer);
            this.Name = "ConfigNetworkScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlContainer.ResumeLayout(false);
            this.pnlType.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Stays null unless components are added, in which case Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private HmiRoundPanel pnlContainer;
        /// <summary>
        /// Each widget holds a four-byte address, which GetValues fills and ApplyValues validates
        /// through AddrToIPAddr.
        /// </summary>
        private Cylavel.HMI.Controls.Widgets.IpAddrDisplayWidget ipAddr;
        private Cylavel.HMI.Controls.Widgets.IpAddrDisplayWidget defaultGateway;
        private Cylavel.HMI.Controls.Widgets.IpAddrDisplayWidget subnetMask;
        private HmiRadio rdStatic;
        private HmiRadio rdDHCP;
        private HmiLabel lbType;
        private HmiPanel pnlType;
        private HmiButton btApply;
        private HmiButton btDNSSettings;
    }
}
