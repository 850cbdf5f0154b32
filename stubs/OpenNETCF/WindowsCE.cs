// Stand-in for OpenNETCF.WindowsCE.DeviceStatusMonitor (Smart Device Framework, Windows CE only): instead of CE
// device notifications it watches one folder (the USB stick's mount point, Configuration.UsbFolder) and reports
// the device, named by the folder's last part ("USB Storage"), as attached when the folder appears and as
// detached when it goes. A stick already present at the start is reported once.
using System;
using System.IO;
using System.Threading;

namespace OpenNETCF.WindowsCE
{
    public delegate void DeviceNotificationEventHandler(object sender, DeviceNotificationArgs e);

    public class DeviceNotificationArgs : EventArgs
    {
        public DeviceNotificationArgs(string deviceName, bool deviceAttached)
        {
            DeviceName = deviceName;
            DeviceAttached = deviceAttached;
        }

        public string DeviceName { get; private set; }
        public bool DeviceAttached { get; private set; }
    }

    public class DeviceStatusMonitor
    {
        private readonly string _folder;
        private const int PollMilliseconds = 1000;
        private Timer _timer;
        private bool _present;

        public event DeviceNotificationEventHandler DeviceNotification;

        public DeviceStatusMonitor(string folder)
        {
            _folder = folder;
        }

        public void StartStatusMonitoring()
        {
            lock (this)
            {
                if (_timer != null) return;
                _present = false;
                _timer = new Timer(poll, null, 0, PollMilliseconds);
            }
        }

        public void StopStatusMonitoring()
        {
            lock (this)
            {
                if (_timer != null) _timer.Dispose();
                _timer = null;
            }
        }

        private void poll(object state)
        {
            bool present = Directory.Exists(_folder);
            lock (this)
            {
                if (_timer == null || present == _present) return;
                _present = present;
            }
            DeviceNotificationEventHandler handler = DeviceNotification;
            if (handler != null)
                handler(this, new DeviceNotificationArgs(Path.GetFileName(_folder.TrimEnd('/', '\\')), present));
        }
    }
}
