/*
 * Runs the data logging engine as a background task on a handful of made-up tags, then checks the
 * files it writes to the datalog folder and, on upload, to the USB folder. The fixture empties
 * both folders, plants an audit log and a stray file, and defines five datalogs of the trigger,
 * periodic, averaged and specific-time kinds, all on the same start minute. It then starts
 * DataLoggerTask on its own thread. Tests drive it by toggling TRIG, requesting flushes through
 * DL_FLUSH and writing DAS upload commands, then read the files back. xUnit gives all tests in the
 * class one fixture, so rows from earlier tests remain in the files, and most checks look at row
 * endings or patterns, not counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Cylavel.Common;
using Cylavel.DataLogger;
using Cylavel.Library.Service;
using Cylavel.Tags;
using Xunit;

namespace NumaView.Tests
{
    /// <summary>Runs DataLoggerTask once, as the instrument host does, on made-up tags.</summary>
    public class DataLoggerFixture : IDisposable
    {
        /// <summary>
        /// Tags the engine runs on, shared through the service locator with DataLoggerTask.
        /// </summary>
        public readonly TagsManager Tags = new TagsManager();
        public readonly DateTime Started = DateTime.Now;
        /// <summary>
        /// The start of the minute two minutes after Started. For example, Started at 10:15:40
        /// gives 10:17:00, which is at least 80 s later.
        /// </summary>
        public readonly DateTime FirstMinute;   // a whole minute after the engine's first tick (60 s)
        /// <summary>
        /// Taken at construction, so it follows the configuration path at that moment.
        /// </summary>
        public readonly string Folder = Configuration.DataLogFolder;
        readonly DataLoggerTask task = new DataLoggerTask();

        public DataLoggerFixture()
        {
            // The application type is set before any other Configuration access below.
            Configuration.applicationType = Configuration.ApplicationType.DEMO;   // cylavel.xml in the root folder
            // Truncates Started to the minute and adds two. Example: 10:15:40 becomes 10:17:00.
            FirstMinute = Started.Date.AddHours(Started.Hour).AddMinutes(Started.Minute + 2);
            // With a 1 KB limit, three DL_TRIG rows of over 300 characters each already pass the
            // size, which makes the log rotate into backups.
            Configuration.Instance.Datalogger.MaxFileSizeInKB = 1;
            foreach (string dir in new[] { Folder, Configuration.UsbFolder })   // from an empty datalog folder and USB stick
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(Folder);
            // A prior audit log, which the last test expects to be kept, with "earlier entry" as
            // its second line.
            File.WriteAllText(Path.Combine(Folder, "DataLogger.log"), "DATE, TIME, REASON, ACTION\r\nearlier entry\r\n");
            // A file not produced by any datalog, which the last test expects to be gone.
            File.WriteAllText(Path.Combine(Folder, "STRAY.txt"), "left over");

            Tags.CreateTag<TagDouble>("A", new TagDouble.Properties { Default = 1.5, HmiLabel = "Flow A" });
            Tags.CreateTag<TagDouble>("B", new TagDouble.Properties { Default = 2.5 });
            // A 300-character default makes every DL_TRIG row long.
            Tags.CreateTag<TagString>("S", new TagString.Properties { Default = new string('s', 300) });
            Tags.CreateTag<TagBool>("TRIG");
            // Flush request tag: the tests write REQUEST_FLUSH, and
            // FlushRequestWritesTheBuffersAndSetsLastFlushed expects IDLE back.
            Enum("DL_FLUSH", "IDLE", "REQUEST_FLUSH", "FLUSHING");
            // Upload commands and states, in the order given here, that the Upload helper writes
            // and waits on.
            Enum("DAS_UPLOAD_CONTROL", "NONE", "UPLOAD", "CANCEL", "UPLOAD_SINCE_LAST", "UPLOAD_ALL_SINCE_T1", "UPLOAD_ALL_BETWEEN_T1_AND_T2");
            Enum("DAS_UPLOAD_STATE", "IDLE", "UPLOADING", "SUCCESS", "FAILED", "NO_ROOM");
            Enum("DL_TIME_FORMAT", "12HOUR", "24HOUR");
            Tags.CreateTag<TagBool>("DL_INCLUDE_UNIVERSAL_TIME");
            foreach (string s in new[] { "DL_LAST_FLUSHED", "DL_LAST_DOWNLOAD_TIME", "DL_DAS_DOWNLOAD_FROM", "DL_DAS_DOWNLOAD_T1", "DL_DAS_DOWNLOAD_T2" })
                Tags.CreateTag<TagString>(s);

            // DL_TRIG keeps only 4 records, so the twelve toggles in its test push rows past that
            // into backups. The other datalogs keep 100.
            Log("DL_TRIG", TagDatalog.CategoryType.TagTrigger, "A,S", 4);
            Log("DL_MOVE", TagDatalog.CategoryType.TagTrigger, "B", 100);
            Log("DL_PERIOD", TagDatalog.CategoryType.PeriodicInterval, "A,B", 100);
            // Same tags and interval as DL_PERIOD, with averaging turned on; with constant values
            // both must log 1.5 and 2.5.
            Log("DL_AVG", TagDatalog.CategoryType.PeriodicInterval, "A,B", 100).IsAveraged = true;
            // One specific time, 3 s after FirstMinute.
            Log("DL_SPEC", TagDatalog.CategoryType.SpecificTimes, "B", 100).SpecificTimes = new[] { FirstMinute.AddSeconds(3) };
            // Initializes the tag set after every tag is created and before the engine is loaded.
            Tags.OnInitialize();

            CylavelServiceLocator.Instance.Tags = Tags;
            CylavelServiceLocator.Instance.Platform = new TestPlatform();   // LibraryKitTests' double: big disks
            // Loaded with no arguments, then initialized, then run on a background thread so it
            // does not keep the test process alive.
            task.TaskLoad(new string[0], CylavelServiceLocator.Instance);
            task.TaskInitialize();
            new Thread(task.TaskRun) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Creates an enum tag whose items follow the given order.
        /// </summary>
        void Enum(string name, params string[] items)
        {
            Tags.CreateTag<TagEnum>(name, new TagEnum.Properties { Enums = items.Select(i => new EnumItem(i)).ToList() });
        }

        /// <summary>
        /// Every datalog shares the same start minute, a one-minute interval and TRIG as an
        /// on-toggle trigger; which settings apply depends on the category.
        /// </summary>
        TagDatalog Log(string name, TagDatalog.CategoryType category, string logTags, int maxRecords)
        {
            return Tags.CreateTag<TagDatalog>(name, new TagDatalog.Properties
            {
                Category = category, LogTags = logTags, MaxRecords = maxRecords, StartTime = FirstMinute,
                Interval = TimeSpan.FromMinutes(1), TriggerTag = "TRIG", TriggerCondition = TagDatalog.TagTriggerCondition.OnToggle
            });
        }

        /// <summary>
        /// Polls the clock every 200 ms until t.
        /// </summary>
        public void WaitUntil(DateTime t) { while (DateTime.Now < t) Thread.Sleep(200); }

        /// <summary>
        /// Polls every 200 ms for up to the given seconds and returns quietly on timeout, so
        /// callers assert afterwards.
        /// </summary>
        public void WaitFor(Func<bool> condition, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !condition() && DateTime.Now < end; ) Thread.Sleep(200);
        }

        /// <summary>Toggles the trigger tag n times, rows in distinct seconds (the collector logs at most once a second), then flushes.</summary>
        public void Toggle(int n)
        {
            // Waits past the engine's first minute before toggling.
            WaitUntil(Started.AddSeconds(62));
            for (int i = 0; i < n; i++)
            {
                // Flips TRIG; each flip is one toggle for the OnToggle condition.
                Tags.FindByName<TagBool>("TRIG").Value ^= true;
                Thread.Sleep(1600);
                // Asks for a flush after every second toggle. Example: n = 12 gives six flushes in
                // the loop plus the final one.
                if (i % 2 == 1) Flush();
            }
            Flush();
        }

        /// <summary>
        /// A flush is requested by writing REQUEST_FLUSH to DL_FLUSH.
        /// </summary>
        public void Flush() { Tags["DL_FLUSH"].ValueStr = "REQUEST_FLUSH"; }

        public string[] Lines(string file) { return File.ReadAllLines(Path.Combine(Folder, file)); }

        /// <summary>
        /// Stops the engine after the class's last test.
        /// </summary>
        public void Dispose() { task.TaskShutdown(); }
    }

    /// <summary>
    /// Tests in this collection are not run in parallel with others.
    /// </summary>
    [CollectionDefinition("DataLogger", DisableParallelization = true)]
    public class DataLoggerCollection { }

    [Collection("DataLogger")]
    public class DataLoggerTests : IClassFixture<DataLoggerFixture>
    {
        /// <summary>
        /// The one fixture xUnit shares across this class's tests.
        /// </summary>
        readonly DataLoggerFixture f;
        public DataLoggerTests(DataLoggerFixture fixture) { f = fixture; }

        /// <summary>Checks the header of name.txt and the metadata file the datalog reader indexes; returns the data rows.</summary>
        string[] AssertLog(string name, string header)
        {
            string[] lines = f.Lines(name + ".txt");
            // Data files start with local and UTC time columns, then the given header.
            Assert.Equal("Date & Time (Local), Date & Time (UTC)," + header, lines[0]);
            string[] meta = f.Lines(name + "_metadata.txt");
            Assert.Equal("Meta-data for " + name, meta[0]);
            // The metadata lists tag names, not labels, and spaces are ignored. Example: header
            // "Flow A,S" must end meta[1] as ",A,S".
            Assert.EndsWith("," + header.Replace("Flow A", "A").Replace(" ", ""), meta[1].Replace(" ", ""));
            Assert.StartsWith(name + ",0,", meta[2]);
            return lines.Skip(1).ToArray();
        }

        [Fact]
        public void TagTriggerWritesRowsRotatesIntoBackupsAndDropsTheOldest()
        {
            // Twelve toggles are three times DL_TRIG's MaxRecords of 4.
            f.Toggle(12);

            string[] rows = AssertLog("DL_TRIG", "Flow A,S");
            // Every row carries A's 1.5 and S's 300 characters.
            Assert.All(rows, r => Assert.EndsWith(", 1.5, " + new string('s', 300), r));
            Assert.NotEmpty(Directory.GetFiles(f.Folder, "DL_TRIG_bk*.txt"));
            Assert.False(File.Exists(Path.Combine(f.Folder, "DL_TRIG_bk001.txt")));   // past MaxRecords
            string[] meta = f.Lines("DL_TRIG_metadata.txt");
            // Each metadata line after the first three names a file that must exist in the folder.
            foreach (string line in meta.Skip(3))
                Assert.True(File.Exists(Path.Combine(f.Folder, line.Split(',')[0] + ".txt")), line);
        }

        [Fact]
        public void PeriodicIntervalAveragedAndNotWriteRowsEachMinute()
        {
            // Waits until 2 s after FirstMinute, when the first periodic row is due, then flushes.
            f.WaitUntil(f.FirstMinute.AddSeconds(2));
            f.Flush();

            foreach (string name in new[] { "DL_PERIOD", "DL_AVG" })
            {
                string row = AssertLog(name, "Flow A,B")[0];
                // The first row of each periodic log is stamped exactly FirstMinute.
                Assert.Equal(f.FirstMinute, DateTime.Parse(row.Split(',')[0]));
                Assert.EndsWith(", 1.5, 2.5", row);
            }
        }

        [Fact]
        public void SpecificTimesWriteARowAtTheGivenTime()
        {
            // Waits 2 s past the specific time, FirstMinute + 3 s, then flushes.
            f.WaitUntil(f.FirstMinute.AddSeconds(5));
            f.Flush();

            // DL_SPEC has exactly one row, stamped at its specific time.
            string row = Assert.Single(AssertLog("DL_SPEC", "B"));
            Assert.Equal(f.FirstMinute.AddSeconds(3), DateTime.Parse(row.Split(',')[0]));
        }

        [Fact]
        public void FlushRequestWritesTheBuffersAndSetsLastFlushed()
        {
            f.WaitUntil(f.Started.AddSeconds(62));
            // Writes one DL_TRIG row so there is buffered data to flush.
            f.Tags.FindByName<TagBool>("TRIG").Value ^= true;
            Thread.Sleep(1100);
            DateTime before = DateTime.Now.AddSeconds(-1);   // DL_LAST_FLUSHED has whole seconds

            f.Flush();

            // DL_FLUSH must read IDLE right after the request, with no wait in between.
            Assert.Equal("IDLE", f.Tags["DL_FLUSH"].ValueStr);
            Func<DateTime> lastFlushed = () => DateTime.TryParse(f.Tags["DL_LAST_FLUSHED"].ValueStr, out DateTime t) ? t : DateTime.MinValue;
            f.WaitFor(() => lastFlushed() >= before, 5);   // set just after the flush, as DatalogFileReader polls it
            Assert.InRange(lastFlushed(), before, DateTime.Now);
            // DL_MOVE also logs on TRIG, so its file has rows after the flush.
            Assert.NotEmpty(f.Lines("DL_MOVE.txt").Skip(1));
        }

        [Fact]
        public void ChangedDefinitionMovesTheOldFileIntoADatedFolder()
        {
            f.Toggle(1);
            string[] old = f.Lines("DL_MOVE.txt");

            // Changing the logged tags changes the definition, which makes the engine move the old
            // file into a subfolder.
            f.Tags.FindByName<TagDatalog>("DL_MOVE").LogTags = "A";
            f.WaitFor(() => Directory.GetFiles(f.Folder, "DL_MOVE.txt", SearchOption.AllDirectories).Any(p => Path.GetDirectoryName(p) != f.Folder), 20);

            // The subfolder is named DL_ with two six-digit groups, and the old lines must begin
            // the moved file.
            string moved = Assert.Single(Directory.GetDirectories(f.Folder, "DL_*"), d => File.Exists(Path.Combine(d, "DL_MOVE.txt")));
            Assert.Matches(@"DL_\d{6}_\d{6}$", moved);
            Assert.Equal(old, File.ReadAllLines(Path.Combine(moved, "DL_MOVE.txt")).Take(old.Length));
        }

        /// <summary>
        /// Sends a DAS upload command, waits up to 10 s for the state to leave UPLOADING, and
        /// requires SUCCESS. It then resets the command and state and returns the DL_TRIG data rows
        /// from the last DL_ folder in sorted order on the USB folder.
        /// </summary>
        string[] Upload(string command)
        {
            TagEnum state = f.Tags.FindByName<TagEnum>("DAS_UPLOAD_STATE");
            f.Tags["DAS_UPLOAD_CONTROL"].ValueStr = command;
            f.WaitFor(() => state.ValueStr != "UPLOADING", 10);
            Assert.Equal("SUCCESS", state.ValueStr);
            f.Tags["DAS_UPLOAD_CONTROL"].ValueStr = "NONE";   // as UsbDasDownloadScreen's Done does
            state.ValueStr = "IDLE";
            string dir = Directory.GetDirectories(Configuration.UsbFolder, "DL_*").OrderBy(d => d).Last();
            string[] lines = File.ReadAllLines(Path.Combine(dir, "DL_TRIG.txt"));
            Assert.Equal("Date & Time (Local), Flow A, S", lines[0]);   // no UTC column: DL_INCLUDE_UNIVERSAL_TIME is off
            Thread.Sleep(1100);                                         // next upload gets its own DL_MMddyy_HHmmss folder
            return lines.Skip(1).ToArray();
        }

        [Fact]
        public void DasUploadExportsLogsToUsbAndHonoursTheTimeWindows()
        {
            // Four fresh toggles give DL_TRIG its full four records before the uploads.
            f.Toggle(4);
            f.Tags["DL_TIME_FORMAT"].ValueStr = "24HOUR";

            // In 24-hour format, rows read like "dd/dd/dddd dd:dd:dd, 1.5, s…", and the file holds
            // DL_TRIG's four records.
            string[] all = Upload("UPLOAD");
            Assert.Equal(4, all.Length);   // trimmed to MaxRecords
            Assert.All(all, r => Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d, 1.5, s", r));

            f.Tags["DL_DAS_DOWNLOAD_T1"].ValueStr = DateTime.Parse(all[1].Split(',')[0]).ToString();
            f.Tags["DL_DAS_DOWNLOAD_T2"].ValueStr = DateTime.Parse(all[2].Split(',')[0]).ToString();
            // T1 and T2 are the times of rows 1 and 2, so exactly those two rows are expected,
            // with both ends included.
            Assert.Equal(all.Skip(1).Take(2), Upload("UPLOAD_ALL_BETWEEN_T1_AND_T2"));

            f.Tags["DL_DAS_DOWNLOAD_FROM"].ValueStr = DateTime.Parse(all[3].Split(',')[0]).ToString();
            // Starting from row 3's time returns only that last row.
            Assert.Equal(all.Skip(3), Upload("UPLOAD_ALL_SINCE_T1"));

            DateTime last = DateTime.Parse(f.Tags["DL_LAST_DOWNLOAD_TIME"].ValueStr);
            f.Toggle(1);
            // One new toggle after the last download gives exactly one row, not older than
            // DL_LAST_DOWNLOAD_TIME.
            string[] since = Upload("UPLOAD_SINCE_LAST");
            Assert.Single(since);
            Assert.True(DateTime.Parse(since[0].Split(',')[0]) >= last);
        }

        [Fact]
        public void PreStartCleanUpKeepsTheAuditLogWhichRecordsTheWrites()
        {
            // One toggle makes sure the engine has written DL_TRIG.txt and recorded it in the
            // audit log.
            f.Toggle(1);

            Assert.False(File.Exists(Path.Combine(f.Folder, "STRAY.txt")));
            string[] log = f.Lines("DataLogger.log");
            Assert.Equal("earlier entry", log[1]);
            // The audit log gains a Data Collection entry naming DL_TRIG.txt and the datalog
            // folder.
            Assert.Contains(log, l => l.Contains(", Data Collection, ") && l.Contains("DL_TRIG.txt") && l.EndsWith("written to folder " + f.Folder));
        }
    }
}
