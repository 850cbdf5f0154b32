/*
 * Shared fixtures for the Library tests: a collection definition that runs them one after another,
 * a desktop platform double, and Kit helpers. A test calls NewService first, which puts a new tag
 * set and a new TestPlatform in the service locator. It then builds tags with Enum and Tag, and
 * afterwards inspects Kit.Platform to see what the library asked of the platform. TempDir, WaitFor
 * and Packed supply scratch folders, polling and instrument-shaped files with header and checksum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Cylavel.Common;
using Cylavel.Library;
using Cylavel.Library.Service;
using Cylavel.Tags;
using OpenNETCF.Net.NetworkInformation;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>The Library tests share the service locator and Configuration: they run alone, one after another.</summary>
    [CollectionDefinition("Library", DisableParallelization = true)]
    public class LibraryCollection { }

    /// <summary>Desktop platform double: big disks, a clock that records what it is set to, zips through DotNetZip.</summary>
    public class TestPlatform : ICylavelPlatform
    {
        /// <summary>
        /// The default is 1 TiB (1 &lt;&lt; 40 bytes) of free space. The field is public so a test
        /// can set a smaller figure.
        /// </summary>
        public ulong FreeBytes = 1UL << 40;
        /// <summary>
        /// This stays null until library code calls SetLocalDateTime, so a test can tell whether
        /// the clock was set and to what.
        /// </summary>
        public DateTime? LocalTimeSet;

        public bool IsWinCE { get { return false; } }
        public INetworkInterface GetNic() { return null; }
        public bool GetDiskFreeSpace(string dir, out ulong free, out ulong total, out ulong totalFree)
        {
            // FreeBytes is reported both as free and as total free space, the total is twice that,
            // and the call always succeeds.
            free = totalFree = FreeBytes; total = FreeBytes * 2; return true;
        }
        /// <summary>
        /// The requested time is recorded instead of changing the machine's clock, and the call
        /// reports success.
        /// </summary>
        public bool SetLocalDateTime(DateTime dt) { LocalTimeSet = dt; return true; }
        /// <summary>
        /// Extraction overwrites files already in dir without asking, using DotNetZip.
        /// </summary>
        public void ExtractZipFile(string zip, string dir) { using (var z = Ionic.Zip.ZipFile.Read(zip)) z.ExtractAll(dir, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently); }

        /// <summary>
        /// Members the Library tests do not use throw NotSupportedException, so any unexpected call
        /// surfaces as an exception.
        /// </summary>
        public void CalibrateTouchInput() { throw new NotSupportedException(); }
        public string GetPlatformInfo() { throw new NotSupportedException(); }
        public uint GetMemoryLoad() { throw new NotSupportedException(); }
        public ulong GetTotalPhysicalRam() { throw new NotSupportedException(); }
        public ulong GetFreePhysicalRam() { throw new NotSupportedException(); }
        public ulong GetTotalVirtualRam() { throw new NotSupportedException(); }
        public ulong GetFreeVirtualRam() { throw new NotSupportedException(); }
        public IMessageQueue CreateMessageQueue(bool isReadOnly, string queueName) { throw new NotSupportedException(); }
        public void HideCaret(System.Windows.Forms.Control ctl) { throw new NotSupportedException(); }
        public object USBDeviceMon() { throw new NotSupportedException(); }
        public bool SetSystemDateTime(DateTime dtSet) { throw new NotSupportedException(); }
        public TimeZoneCommon LocalTZInfo() { throw new NotSupportedException(); }
        public bool SetLocalTZ(TimeZoneCommon tzi) { throw new NotSupportedException(); }
        public List<TimeZoneCommon> TZList() { throw new NotSupportedException(); }
        public bool GetAutoDST() { throw new NotSupportedException(); }
        public bool SetAutoDST(bool enabled) { throw new NotSupportedException(); }
        public void SetSystemCulture(System.Globalization.CultureInfo culture) { throw new NotSupportedException(); }
        public string GetPathToHMIMenuXML(string additionToBasePath) { throw new NotSupportedException(); }
        public string GetPathToLocalFolder() { throw new NotSupportedException(); }
        public string GetPathToLanguagesFolder() { throw new NotSupportedException(); }
    }

    public static class Kit
    {
        /// <summary>
        /// This static field is replaced on each NewService call, which is one of the reasons the
        /// Library collection runs its tests one at a time.
        /// </summary>
        public static TestPlatform Platform;

        /// <summary>A fresh tag set and platform in the service locator, as the program's start fills it.</summary>
        public static TagsManager NewService()
        {
            // The application type is set to DEMO on every call.
            Configuration.applicationType = Configuration.ApplicationType.DEMO;
            Platform = new TestPlatform();
            var tm = new TagsManager();
            // Both locator entries are replaced, so library code sees only the tags a test creates
            // after this call.
            CylavelServiceLocator.Instance.Tags = tm;
            CylavelServiceLocator.Instance.Platform = Platform;
            return tm;
        }

        /// <summary>
        /// The first item becomes the tag's current value, which means items must not be empty:
        /// items[0] throws IndexOutOfRangeException.
        /// </summary>
        public static TagEnum Enum(TagsManager tm, string name, params string[] items)
        {
            var t = tm.CreateTag<TagEnum>(name);
            t.Description = name; // (no lookup in the localisation resources)
            t.Enums = items.Select(i => new EnumItem(i)).ToList();
            t.ValueStr = items[0];
            return t;
        }

        /// <summary>
        /// The value goes in through ValueStr, so it is parsed by the tag's own type. For example,
        /// "42" for a TagInt.
        /// </summary>
        public static T Tag<T>(TagsManager tm, string name, string value) where T : ITag, new()
        {
            T t = tm.CreateTag<T>(name);
            t.Description = name;
            t.ValueStr = value;
            return t;
        }

        public static DirectoryInfo TempDir()
        {
            // A GUID in "N" format, 32 hex digits with no dashes, gives each call its own folder
            // under the system temp path. The caller removes it.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "nvlib_" + Guid.NewGuid().ToString("N")));
        }

        public static bool WaitFor(Func<bool> done, int seconds)
        {
            // This polls every 50 ms, seconds × 20 times; for example, 5 seconds gives up to 100
            // checks. done is evaluated once more at the end for the result.
            for (int i = 0; i < seconds * 20 && !done(); i++) Thread.Sleep(50);
            return done();
        }

        /// <summary>The instrument's packed file shape: a header of strings written as DataBuffering does, the payload,
        /// optionally the 2-byte header length, and the 4-byte additive checksum of everything before it.</summary>
        public static byte[] Packed(int? version, string[] header, byte[] payload, bool headerLength)
        {
            // The buffer is the payload plus 1024 bytes for the header strings, the header length
            // and the checksum, and it is trimmed to n on return.
            byte[] buf = new byte[payload.Length + 1024];
            int n = 0;
            if (version.HasValue) DataBuffering.FillBufferWithInt4(ref buf, ref n, version.Value);
            foreach (string s in header) DataBuffering.FillBufferWithString(ref buf, ref n, s);
            // The header length counts the optional version and the strings, but not the payload.
            short headerBytes = (short)n;
            Array.Copy(payload, 0, buf, n, payload.Length);
            n += payload.Length;
            // The header length, when asked for, sits after the payload and is included in the
            // checksum.
            if (headerLength) DataBuffering.FillBufferWithInt2(ref buf, ref n, headerBytes);
            int sum = 0;
            // Each byte is added as an unsigned value to an int. For example, bytes 1, 2 and 255
            // sum to 258.
            for (int i = 0; i < n; i++) sum += buf[i];
            DataBuffering.FillBufferWithInt4(ref buf, ref n, sum);
            return buf.Take(n).ToArray();
        }
    }
}
