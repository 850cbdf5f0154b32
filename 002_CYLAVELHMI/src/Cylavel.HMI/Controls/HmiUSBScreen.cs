/*
 * Provides a screen base class that watches for a USB storage device while the screen has focus.
 * OnInitialize obtains a device status monitor from the platform service; a failure is logged and
 * leaves the monitor null, and the base initialization still runs. OnGotFocus subscribes to the
 * monitor's notifications and starts monitoring, and OnLostFocus reverses both; each resets
 * usbPresent. A notification for the device named "USB Storage" updates usbDi and usbPresent and
 * raises OnUSBChange for subclasses and other listeners. Each lifecycle override re-invokes itself
 * on the UI thread when called from another thread.
 */
using System;
using Cylavel.HMI.Controls;
using Cylavel.Tags;
using OpenNETCF.WindowsCE;
using System.IO;

namespace Cylavel.HMI.Controls
{
    public class HmiUSBScreen : Cylavel.HMI.Controls.HmiScreen
    {
        /// <summary>
        /// The parameterless constructor uses the fixed title "Design Mode".
        /// </summary>
        public HmiUSBScreen()
            :this("Design Mode")
        {
        }

        public HmiUSBScreen(string title)
            : this(title, string.Empty, string.Empty, string.Empty)
        {
        }

        public HmiUSBScreen(string title, string helpTitle, string helpText)
            : this(title, helpTitle, helpText, string.Empty)
        {
        }

        /// <summary>
        /// Every other constructor chains here, passing an empty string for each argument it lacks.
        /// </summary>
        public HmiUSBScreen(string title, string helpTitle, string helpText, string setupScreen)
            : base(title, helpTitle, helpText, setupScreen)
        {
        }

        //Screenile base initialization; 
        public override void OnInitialize()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(OnInitialize));
                return;
            }
            //Init Base
            try
            {
                // If the platform call throws or returns an object of another type, the error is
                // logged and usbMon stays null, so the focus handlers skip monitoring.
                usbMon = (DeviceStatusMonitor)Shell.Service.Platform.USBDeviceMon();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Failed to initialize USB screen [{0}]: {1}", Title, ex.Message));
            }
            finally
            {
                //Init virtual
                base.OnInitialize();
            }
        }

        //Screenile base focus
        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(OnGotFocus));
                return;
            }
            try
            {
                // Cleared so that presence only reflects attach notifications received during this
                // focus period.
                usbPresent = false;
                if (usbMon != null)
                {
                    // Paired with the unsubscribe in OnLostFocus; without that pairing, each new
                    // focus would add another handler and every notification would be handled
                    // several times.
                    usbMon.DeviceNotification += OnUsbMon_Notification;
                    usbMon.StartStatusMonitoring();
                }
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} USB Base OnGotFocus error: {1}", Title, ex.Message));
            }

            //Focus virtual
            base.OnGotFocus();
        }

        //Screenile base lost focus
        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(OnLostFocus));
                return;
            }
            try
            {
                // Presence is reset on losing focus because notifications stop arriving until the
                // next OnGotFocus.
                usbPresent = false;
                if (usbMon != null)
                {
                    usbMon.DeviceNotification -= OnUsbMon_Notification;
                    usbMon.StopStatusMonitoring();
                }
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} USB Base OnLostFocus error: {1}", Title, ex.Message));
            }

            //Focus virtual
            base.OnLostFocus();
        }

        /// <summary>
        /// Looks in the parent directory of the configured USB folder for an immediate subdirectory
        /// named exactly "USB Storage" (case-sensitive), stores it in usbDi and returns true;
        /// usbPresent is left unchanged, and exceptions from the directory listing reach the
        /// caller.
        /// </summary>
        protected bool isUsbDrivePresent()
        {
            DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(Common.Configuration.UsbFolder));
            DirectoryInfo[] tlds = di.GetDirectories();
            foreach (DirectoryInfo info in tlds)
            {
                if ("USB Storage".Equals(info.Name))
                {
                    usbDi = info;
                    return true;
                }
            }
            return false;
        }
        #region USB Event Handlers
        /// <summary>
        /// Event data for OnUSBChange: whether the drive is present and, if so, its directory.
        /// </summary>
        public class USBChangeEvent : EventArgs
        {
            public bool Present;
            public DirectoryInfo Directory;

            public USBChangeEvent(bool present, DirectoryInfo di)
            {
                Present = present;
                Directory = di;
            }
        }

        public event EventHandler<USBChangeEvent> OnUSBChange;

        /// <summary>
        /// Shared with subclasses: usbMon is null when initialization failed, usbDi holds the last
        /// drive directory found, and usbPresent is set from notifications.
        /// </summary>
        protected DeviceStatusMonitor usbMon;
        protected DirectoryInfo usbDi;
        protected bool usbPresent;

        private void OnUsbMon_Notification(object sender, DeviceNotificationArgs e)
        {
            // Starts as absent with no directory, so a detach or a failed attach both report
            // Present false.
            USBChangeEvent ev = new USBChangeEvent(false, null);
            // Notifications for any other device name are ignored and raise no event.
            if ("USB Storage".Equals(e.DeviceName))
            {
                if (e.DeviceAttached)
                {
                    try
                    {
                        // If building the DirectoryInfo throws, the drive is treated as absent and
                        // the event still reports Present false.
                        usbDi = new DirectoryInfo(Common.Configuration.UsbFolder);
                        usbPresent = true;
                        ev.Present = true;
                        ev.Directory = usbDi;
                    }
                    catch
                    {
                        usbPresent = false;
                    }
                }
                else
                {
                    usbPresent = false;
                }            
                // Raised for both attach and detach of the "USB Storage" device.
                if (OnUSBChange != null)
                    OnUSBChange(this, ev);
            }            
        }
        #endregion
    }
}
