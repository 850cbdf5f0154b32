/*
 * Edits a UDP broadcast on/off switch and broadcast address, then stores them in the
 * UDP_BROADCAST_ENABLE and UDP_BROADCAST_IP tags. OnGotFocus takes a snapshot of both tag values
 * and copies them into the toggle button and the address widget. Toggling or editing the address
 * recomputes whether Apply is enabled by comparing the current values with that snapshot. Apply
 * writes the enable flag, and writes the address only when broadcast is on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Cylavel.Tags;
using Cylavel.Common;
using Cylavel.HMI.Controls.Widgets;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class T640UDPBroadcast : HmiScreen
    {
        /// <summary>
        /// Found by name in OnInitialize; the as cast leaves it null if the tag is missing or has
        /// another type.
        /// </summary>
        private TagBool tagEnableUDPBroadcast;
        private TagString tagIPAddress;

        /// <summary>
        /// Snapshot taken on focus gain; determineApplyButtonEnabledState compares the current
        /// values against it.
        /// </summary>
        private bool initialBroadcastEnable = false;
        private IPAddress initialIP = null;

        /// <summary>
        /// Pending toggle state, written to the tag only by Apply.
        /// </summary>
        private bool currentBroadcastEnable = false;

        private IContainer components;

        private HmiPanel pnlEnableBroadcast;
        private HmiLabel lblEnable;
        private IpAddrDisplayWidget ipAddr;
        private HmiButton btApply;
        private HmiRoundPanel pnlContainer;
        private HmiButton btEnableBroadcast;

        public T640UDPBroadcast(string title) : base(title)
        {
            InitializeComponent();
            applySkin();
        }

       public override void OnInitialize()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                tagEnableUDPBroadcast = Shell.Service.Tags.FindByName("UDP_BROADCAST_ENABLE") as TagBool;
                tagIPAddress = Shell.Service.Tags.FindByName("UDP_BROADCAST_IP") as TagString;

                lblEnable.Text = Localizer.GetRequiredString("EnableBroadcast") + ":";
                btApply.Text = Localizer.GetRequiredString("Apply");
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("Failed to initialize {0}: {1}", Title, e.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // If the stored address text does not parse, IPAddress.Parse throws, and the rest
                // of the setup is skipped and only logged.
                initialBroadcastEnable = tagEnableUDPBroadcast.Value;
                initialIP = IPAddress.Parse(tagIPAddress.Value);

                currentBroadcastEnable = initialBroadcastEnable;
                btEnableBroadcast.Text = currentBroadcastEnable ? Localizer.GetRequiredString("On") : Localizer.GetRequiredString("Off");

                // Attached on each focus gain and detached in OnLostFocus, so address edits count
                // only while the screen is shown.
                ipAddr.OnUserEditedAddr += onUserEditedAddr;
                ipAddr.Init(Localizer.GetRequiredString("BroadcastAddress") + ":");
                ipAddr.Addr = IPAddress.Parse(tagIPAddress.Value).GetAddressBytes();
                // The address can be edited only while broadcast is on.
                ipAddr.Enabled = currentBroadcastEnable;

                btApply.Enabled = false;
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                ipAddr.OnUserEditedAddr -= onUserEditedAddr;
                ipAddr.Close();
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }
        /// <summary>
        /// Called from the constructor and does not marshal to the UI thread; it returns without
        /// skinning when Shell is null.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null) return;
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(pnlContainer, SkinType.Sub);
            HmiSkinner.Apply(pnlEnableBroadcast, SkinType.Sub);
            HmiSkinner.Apply(lblEnable, SkinType.Sub);
            HmiSkinner.Apply(btEnableBroadcast, SkinType.Editable);
            ipAddr.applySkin(SkinType.Sub);
            HmiSkinner.Apply(btApply, SkinType.Sub);
        }

        private void btEnableBroadcast_Click(object sender, EventArgs e)
        {
            // Flips only the pending value; the tags are not changed until Apply is pressed.
            currentBroadcastEnable = !currentBroadcastEnable;
            btEnableBroadcast.Text = currentBroadcastEnable ? Localizer.GetRequiredString("On") : Localizer.GetRequiredString("Off");
            ipAddr.Enabled = currentBroadcastEnable;

            btApply.Enabled = determineApplyButtonEnabledState();
        }

        private void btApply_Click(object sender, EventArgs e)
        {
            tagEnableUDPBroadcast.Value = currentBroadcastEnable;
            // When broadcast is off, the address tag keeps its previous value, and the widget's
            // four bytes are joined with dots in order only when it is on.
            if (currentBroadcastEnable)
            {
                tagIPAddress.Value = String.Format("{0}.{1}.{2}.{3}", ipAddr.Addr[0], ipAddr.Addr[1], ipAddr.Addr[2], ipAddr.Addr[3]);
            } 
        }

        private void onUserEditedAddr(Object sender, EventArgs e)
        {
            btApply.Enabled = determineApplyButtonEnabledState();
        }

        /// <summary>
        /// Apply is enabled when the toggle differs from its snapshot, or when broadcast is on and
        /// the address text differs from the snapshot's text. For example, a snapshot of off
        /// toggled to on is true by the first test, and on with an unchanged address is false.
        /// While broadcast is off, address edits never enable Apply.
        /// </summary>
        private bool determineApplyButtonEnabledState()
        {
            // The four bytes go through IPAddress so that both sides are compared in its
            // normalized string form.
            IPAddress currentIP = IPAddress.Parse( String.Format("{0}.{1}.{2}.{3}", ipAddr.Addr[0], ipAddr.Addr[1], ipAddr.Addr[2], ipAddr.Addr[3]));
            bool applyEnabled = (currentBroadcastEnable != initialBroadcastEnable)
                                || ((currentBroadcastEnable == true) && (!currentIP.ToString().Equals(initialIP.ToString())));
            return applyEnabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the toggle row, the address widget and Apply over a rounded container. The
        /// lblEnable and btApply texts are replaced in OnInitialize, and btEnableBroadcast's text
        /// is replaced on focus gain.
        /// </summary>
        private void InitializeComponent()
        {
            pnlEnableBroadcast = new HmiPanel();
            lblEnable = new HmiLabel();
            ipAddr = new IpAddrDisplayWidget();
            btApply = new HmiButton();
            pnlContainer = new HmiRoundPanel();
            btEnableBroadcast = new HmiButton();
            pnlEnableBroadcast.SuspendLayout();
            pnlContainer.SuspendLayout();
            SuspendLayout();
            // 
            // pnlEnableBroadcast
            // 
            pnlEnableBroadcast.BorderLineSpace = 0;
            pnlEnableBroadcast.BorderLineWidth = 0;
            pnlEnableBroadcast.Controls.Add(btEnableBroadcast);
            pnlEnableBroadcast.Controls.Add(lblEnable);
            pnlEnableBroadcast.Location = new Point(43, 29);
            pnlEnableBroadcast.Name = "pnlEnableBroadcast";
            pnlEnableBroadcast.Size = new Size(510, 52);
            // 
            // lblEnable
            // 
            lblEnable.AutoTrim = HmiLabel.TrimType.TrimOff;
            lblEnable.BackColor = Color.Transparent;
            lblEnable.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            lblEnable.ForeColor = Color.White;
            lblEnable.Location = new Point(13, 3);
            lblEnable.Name = "lblEnable";
            lblEnable.Size = new Size(230, 48);
            lblEnable.Text = "Enable Broadcast:";
            lblEnable.TextAlignHorizontal = StringAlignment.Far;
            lblEnable.TextAlignVertical = StringAlignment.Center;
            // 
            // ipAddr
            // 
            ipAddr.Location = new Point(43, 92);
            ipAddr.Name = "ipAddr";
            ipAddr.Size = new Size(510, 52);
            ipAddr.TabIndex = 19;
            // 
            // btApply
            // 
            btApply.DialogResult = DialogResult.None;
            btApply.DisabledBackColor = Color.Empty;
            btApply.DisabledColor = Color.Empty;
            btApply.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            btApply.Location = new Point(230, 168);
            btApply.Name = "btApply";
            btApply.Size = new Size(150, 50);
            btApply.TabIndex = 33;
            btApply.Text = "Apply";
            btApply.Click += new EventHandler(btApply_Click);
            // 
            // pnlContainer
            // 
            pnlContainer.BorderColor = Color.Black;
            pnlContainer.BorderWidth = 2F;
            pnlContainer.Controls.Add(btApply);
            pnlContainer.GradientBackground.Color1 = Color.LightSteelBlue;
            pnlContainer.GradientBackground.Color4 = Color.RoyalBlue;
            pnlContainer.Location = new Point(10, 10);
            pnlContainer.Name = "pnlContainer";
            pnlContainer.Opacity = ((byte)(120));
            pnlContainer.Radius = 20;
            pnlContainer.Size = new Size(577, 373);
            // 
            // btEnableBroadcast
            // 
            btEnableBroadcast.DialogResult = DialogResult.None;
            btEnableBroadcast.DisabledBackColor = Color.Empty;
            btEnableBroadcast.DisabledColor = Color.Empty;
            btEnableBroadcast.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            btEnableBroadcast.Location = new Point(248, 5);
            btEnableBroadcast.Name = "btEnableBroadcast";
            btEnableBroadcast.Size = new Size(150, 38);
            btEnableBroadcast.TabIndex = 34;
            btEnableBroadcast.Text = "On/Off";
            btEnableBroadcast.Click += new EventHandler(btEnableBroadcast_Click);
            // 
            // T640UDPBroadcast
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(ipAddr);
            Controls.Add(pnlEnableBroadcast);
            Controls.Add(pnlContainer);
            Name = "T640UDPBroadcast";
            Size = new Size(597, 393);
            pnlEnableBroadcast.ResumeLayout(false);
            pnlContainer.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
