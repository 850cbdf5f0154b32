/*
 * Implements ICylavelPlatform for a desktop: each member answers from the framework, from
 * /proc/meminfo or from Configuration, or traces a line and returns false where the operating
 * system keeps control. Memory figures come from memInfo, which re-reads /proc/meminfo on every
 * call and yields 0 where the file or key is missing, so a computer without that file gets zeros
 * rather than errors. Message queues are NamedMessageQueue objects that share a static table keyed
 * by name, so a writer and a reader created separately under one name exchange frames inside this
 * process.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Common.Messaging;
using Ionic.Zip;
using OpenNETCF.Net.NetworkInformation;
using OpenNETCF.WindowsCE;

#endregion

namespace Cylavel
{
    /// <summary>
    /// The platform layer of the program on a desktop (Linux under Mono, or Windows): disk, memory, network card,
    /// clock and time zones, the USB folder monitor, paths, zip extraction and named in-process message queues.
    /// What the desktop does not let a program change (clock, time zone, network settings) is refused, not faked.
    /// </summary>
    public class DesktopPlatform : ICylavelPlatform
    {
        public bool IsWinCE { get { return false; } }

        public void CalibrateTouchInput()
        {
            Trace.WriteLine("Touch input calibration is not available on this computer.");
        }

        /// <summary>
        /// FirstOrDefault gives null when the card list is empty, so callers must handle a missing
        /// interface.
        /// </summary>
        public INetworkInterface GetNic()
        {
            return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault();
        }

        public string GetPlatformInfo()
        {
            return string.Format("{0} ({1}), {2}", Environment.OSVersion, Environment.MachineName, Environment.Version);
        }

        #region Memory (/proc/meminfo where there is one)

        /// <summary>
        /// Integer percentage of used RAM, e.g. 8 GiB total and 2 GiB available gives 100 - 25 =
        /// 75. A total of 0 (no /proc/meminfo) returns 0 instead of dividing by zero, while a
        /// missing MemAvailable line alone reads as 0 free and gives 100.
        /// </summary>
        public uint GetMemoryLoad()
        {
            ulong total = GetTotalPhysicalRam();
            return total == 0 ? 0 : (uint)(100 - GetFreePhysicalRam() * 100 / total);
        }

        public ulong GetTotalPhysicalRam() { return memInfo("MemTotal"); }
        public ulong GetFreePhysicalRam() { return memInfo("MemAvailable"); }
        public ulong GetTotalVirtualRam() { return memInfo("MemTotal") + memInfo("SwapTotal"); }
        public ulong GetFreeVirtualRam() { return memInfo("MemAvailable") + memInfo("SwapFree"); }

        /// <summary>
        /// A line such as "MemTotal:  8048576 kB" splits on ':' and spaces into MemTotal, 8048576
        /// and kB, and the kB figure is multiplied by 1024 to give bytes. A key not found, or a
        /// file that cannot be read, gives 0.
        /// </summary>
        private static ulong memInfo(string key)
        {
            try
            {
                foreach (string line in File.ReadAllLines("/proc/meminfo"))
                {
                    string[] parts = line.Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length >= 2 && parts[0] == key)
                        return ulong.Parse(parts[1]) * 1024;
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            return 0;
        }

        #endregion

        /// <summary>
        /// Picks the ready drive whose root is the longest prefix of the full path, e.g.
        /// /media/usb/data under mounts / and /media/usb gives /media/usb. On false, every out
        /// value stays 0.
        /// </summary>
        public bool GetDiskFreeSpace(string directoryName, out ulong freeBytesAvailable, out ulong totalNumberOfBytes, out ulong totalNumberOfFreeBytes)
        {
            freeBytesAvailable = totalNumberOfBytes = totalNumberOfFreeBytes = 0;
            try
            {
                string full = Path.GetFullPath(directoryName);
                DriveInfo drive = DriveInfo.GetDrives()
                    .Where(d => d.IsReady && full.StartsWith(d.RootDirectory.FullName, StringComparison.Ordinal))
                    .OrderByDescending(d => d.RootDirectory.FullName.Length)
                    .FirstOrDefault();
                if (drive == null) return false;
                freeBytesAvailable = (ulong)drive.AvailableFreeSpace;
                totalNumberOfBytes = (ulong)drive.TotalSize;
                totalNumberOfFreeBytes = (ulong)drive.TotalFreeSpace;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IMessageQueue CreateMessageQueue(bool isReadOnly, string queueName)
        {
            return new NamedMessageQueue(isReadOnly, queueName);
        }

        public void HideCaret(Control ctl)
        {
            // the desktop's text boxes draw their own caret
        }

        /// <summary>
        /// Each call builds a new monitor on Configuration.UsbFolder.
        /// </summary>
        public object USBDeviceMon()
        {
            return new DeviceStatusMonitor(Configuration.UsbFolder);
        }

        #region Clock and time zones

        public bool SetSystemDateTime(DateTime dtSet) { return refused("the system clock"); }
        public bool SetLocalDateTime(DateTime dtSet) { return refused("the system clock"); }
        public bool SetLocalTZ(TimeZoneCommon tzi) { return refused("the time zone"); }
        public bool SetAutoDST(bool enabled) { return refused("daylight saving"); }

        /// <summary>
        /// The current zone is also one of the entries TZList returns, converted the same way.
        /// </summary>
        public TimeZoneCommon LocalTZInfo() { return toCommon(TimeZoneInfo.Local); }

        public List<TimeZoneCommon> TZList()
        {
            return TimeZoneInfo.GetSystemTimeZones().Select(toCommon).ToList();
        }

        /// <summary>
        /// Tells whether the local zone has daylight rules at all, which the desktop cannot switch
        /// off.
        /// </summary>
        public bool GetAutoDST() { return TimeZoneInfo.Local.SupportsDaylightSavingTime; }

        /// <summary>
        /// The offset is stored in minutes with its sign inverted, e.g. UTC+01:00 gives -60 and
        /// UTC-05:00 gives 300.
        /// </summary>
        private static TimeZoneCommon toCommon(TimeZoneInfo tz)
        {
            return new TimeZoneCommon(tz.Id, tz.StandardName, -(int)tz.BaseUtcOffset.TotalMinutes, tz);   // Mono gives only an abbreviation as DisplayName
        }

        private static bool refused(string what)
        {
            Trace.WriteLine(string.Format("Setting {0} is left to the operating system on this computer.", what));
            return false;
        }

        #endregion

        /// <summary>The language of the texts; numbers and dates keep one format whatever the language.</summary>
        public void SetSystemCulture(CultureInfo culture)
        {
            // Only the calling thread changes; threads already running keep their own UI culture.
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        #region Paths

        /// <summary>
        /// Backslashes become the local separator so a Windows-style addition such as Menus\Main
        /// maps onto a Linux path; CreateDirectory does nothing when the folder already exists.
        /// </summary>
        public string GetPathToHMIMenuXML(string additionToBasePath)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                       additionToBasePath.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(path);
            return path;
        }

        public string GetPathToLocalFolder() { return Configuration.LocalizationFolder; }

        public string GetPathToLanguagesFolder()
        {
            string path = Path.Combine(Configuration.LocalizationFolder, "Languages");
            Directory.CreateDirectory(path);
            return path;
        }

        #endregion

        public void ExtractZipFile(string zipFileName, string targetDirectory)
        {
            using (ZipFile zip = ZipFile.Read(zipFileName))
            {
                // Files already in the target folder are replaced without asking.
                zip.ExtractAll(targetDirectory, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        /// <summary>
        /// A message queue known by name inside this process: every queue object of one name shares its messages.
        /// </summary>
        private class NamedMessageQueue : IMessageQueue
        {
            /// <summary>
            /// Static, so every instance in the process looks up the same table. Names are added on
            /// first use and never removed.
            /// </summary>
            private static readonly Dictionary<string, Queue<byte[]>> queues = new Dictionary<string, Queue<byte[]>>();
            /// <summary>
            /// Every read-only queue subscribes, so each Send reaches all readers of every name,
            /// and onMessageSent filters by name.
            /// </summary>
            private static event EventHandler<NameEventArgs> messageSent;
            /// <summary>
            /// Shared by all instances of one name. It is also the lock and Monitor object that
            /// Receive waits on and Send pulses.
            /// </summary>
            private readonly Queue<byte[]> _queue;
            private readonly bool _isReadOnly;

            public event EventHandler DataOnQueueChanged;

            public NamedMessageQueue(bool isReadOnly, string queueName)
            {
                QueueName = queueName;
                _isReadOnly = isReadOnly;
                lock (queues)
                {
                    if (!queues.TryGetValue(queueName, out _queue))
                        queues[queueName] = _queue = new Queue<byte[]>();
                }
                // Only readers subscribe. The static event keeps a reader reachable until Close
                // unsubscribes it.
                if (isReadOnly) messageSent += onMessageSent;
            }

            public string QueueName { get; private set; }
            public bool CanRead { get { return _isReadOnly; } }
            public bool CanWrite { get { return !_isReadOnly; } }

            public void Close() { messageSent -= onMessageSent; }

            /// <summary>
            /// Clears the shared queue, so every instance of this name loses its pending frames.
            /// </summary>
            public void Purge() { lock (_queue) _queue.Clear(); }

            /// <summary>
            /// A timeout of 0 returns Timeout at once when nothing is queued.
            /// </summary>
            public ReadWriteResult Receive(IMessage msg) { return Receive(msg, 0); }
            public ReadWriteResult Receive(IMessage msg, TimeSpan ts) { return Receive(msg, (int)ts.TotalMilliseconds); }
            public ReadWriteResult Receive(IMessage msg, int timeoutMilliseconds)
            {
                lock (_queue)
                {
                    // Monitor.Wait releases the lock while waiting; -1 waits without limit.
                    if (_queue.Count == 0 && !Monitor.Wait(_queue, timeoutMilliseconds)) return ReadWriteResult.Timeout;
                    // PulseAll wakes every waiting reader, e.g. two readers and one frame: the
                    // first dequeues it and the second finds the queue empty again and returns
                    // Timeout.
                    if (_queue.Count == 0) return ReadWriteResult.Timeout;
                    msg.Frame = _queue.Dequeue();
                    return ReadWriteResult.OK;
                }
            }

            /// <summary>
            /// The timeout is never used: the queue has no bound, so Send does not block and always
            /// returns OK.
            /// </summary>
            public ReadWriteResult Send(IMessage msg) { return Send(msg, 0); }
            public ReadWriteResult Send(IMessage msg, TimeSpan ts) { return Send(msg, (int)ts.TotalMilliseconds); }
            public ReadWriteResult Send(IMessage msg, int timeoutMilliseconds)
            {
                lock (_queue)
                {
                    // The frame is copied, so the sender may reuse its buffer after Send returns.
                    _queue.Enqueue((byte[])msg.Frame.Clone());
                    Monitor.PulseAll(_queue);
                }
                // The handler is copied first so a concurrent Close cannot null it between the
                // check and the call, and it runs outside the lock.
                EventHandler<NameEventArgs> sent = messageSent;
                if (sent != null) sent(this, new NameEventArgs(QueueName));
                return ReadWriteResult.OK;
            }

            /// <summary>
            /// The sender is the writing queue; readers re-raise the event with themselves as
            /// sender.
            /// </summary>
            private void onMessageSent(object sender, NameEventArgs e)
            {
                EventHandler handler = DataOnQueueChanged;
                if (e.Name == QueueName && handler != null) handler(this, EventArgs.Empty);
            }

            private class NameEventArgs : EventArgs
            {
                public NameEventArgs(string name) { Name = name; }
                public string Name { get; private set; }
            }
        }
    }
}
