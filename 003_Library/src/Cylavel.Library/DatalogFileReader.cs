/*
 * Reads CSV datalog files for one TagDatalog. The main file has index 0, and backup files are
 * named with a three-digit index. On construction it asks for a flush through the DL_FLUSH and
 * DL_LAST_FLUSHED tags, then loads a metadata file into a list sorted by each file's oldest
 * timestamp, holding the file's index, entry count and time range. Time-range queries use a binary
 * search over that list to choose which files to read. Paging reads rows newest-first, starting
 * with the main file and then the backups from the highest index down. On WinCE a named mutex is
 * held while the main file or the metadata file is read, and elsewhere no lock is taken.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Cylavel.Common;
using OpenNETCF.Threading;
using Cylavel.Tags;
using System.Linq;

namespace Cylavel.Library {
    public class DatalogFileReader : DisposableBase {
        private const int DefaultPageSize = 25;
        /// <summary>
        /// getFileName returns null for any index at or above this value.
        /// </summary>
        private const int MAX_FILE_INDEX = 998;
        private static readonly char[] CSV = new char[]{','};

        private const int DATALOG_MUTEX_TIMEOUT = 5000;
        /// <summary>
        /// Because the mutex is named, any process that opens the same name shares the same lock.
        /// </summary>
        private const string DATALOG_MUTEX_NAME = "{3F9524A2-2D7D-4872-9C61-447E04D09B24}";

        /// <summary>
        /// A flush is requested only when the last one is older than 30 seconds. Tag polling waits
        /// 250 ms between checks, and the wait for a flush to finish is limited to 2 seconds.
        /// </summary>
        private const int DL_FLUSH_FRESH_TIMEOUT_SEC = 30;
        private const int DL_FLUSH_CHECK_PERIOD_MSEC = 250;
        private const int DL_FLUSH_TIMEOUT_SEC = 2;

        /// <summary>
        /// Static, so the tag lookups happen once and the results are shared by all instances.
        /// </summary>
        private static TagEnum dlFlushTag = null;
        private static TagString dlLastFlushTimeTag = null;

        /// <summary>
        /// Stays null outside WinCE, and every lock and release is skipped when it is null.
        /// </summary>
        private NamedMutex mutex;
        private bool isCreatedNew;

        /// <summary>
        /// Keyed by each file's oldest timestamp, so iterating Values walks the files from oldest
        /// data to newest. It is set to null in CleanUp and rebuilt lazily by GetLogByTimeRange.
        /// </summary>
        private SortedList<DateTime, LogFileInfo> sortedListOfLogFiles;
        private ICylavelService service;

        
        /// <summary>
        /// One metadata row per log file: its index (0 is the main file), its number of entries,
        /// and the first and last timestamps it holds.
        /// </summary>
        private class LogFileInfo {
            public DateTime OldestTimestamp;
            public DateTime NewestTimestamp;
            public int FileIndex;
            public int NumberOfEntries;
            public LogFileInfo( int fileIndex, DateTime oldest, DateTime newest, int n ) {
                OldestTimestamp = oldest;
                NewestTimestamp = newest;
                FileIndex = fileIndex;
                NumberOfEntries = n;
            }
        }

        // Constructors
        public DatalogFileReader(ICylavelService service, TagDatalog log) {
            this.service = service;
            Log = log;
            // Only WinCE creates the cross-process mutex.
            if (Environment.OSVersion.Platform == PlatformID.WinCE) {
                this.mutex = new NamedMutex( false, DATALOG_MUTEX_NAME, out isCreatedNew );
            }
            // The flush is requested before the metadata is read so that the metadata includes
            // recently logged entries.
            flushDataLog(TimeSpan.FromSeconds(DL_FLUSH_TIMEOUT_SEC));
            sortedListOfLogFiles = getLogTimeIndexSortedListFromMetafile(Log.Name);
        }
        public TagDatalog Log { get; private set; }
        /// <summary>
        /// Page 1 holds the newest maxRows rows, and the header line comes first in the result.
        /// </summary>
        public String[] GetPage(int page, int maxRows) {
            return readPage( Log.Name, page, maxRows );
        }

        /// <summary>
        /// Returns the header line followed by rows whose timestamps fall within [oldestTime,
        /// newestTime], with at most maxRows lines in total, header included. Any failure is
        /// wrapped in an ApplicationException.
        /// </summary>
        public string[] GetLogByTimeRange(DateTime oldestTime, DateTime newestTime, int maxRows) {
            List<string> strList = new List<string>(maxRows);

            try {
                if (this.sortedListOfLogFiles == null) {
                    flushDataLog(TimeSpan.FromSeconds(DL_FLUSH_TIMEOUT_SEC));
                    sortedListOfLogFiles = getLogTimeIndexSortedListFromMetafile(Log.Name);
                }
                // determine last log file
                if (this.sortedListOfLogFiles.Count == 0) {
                    return strList.ToArray();
                }
                // This is the highest backup index, used as the upper end when the range ends in
                // the main file.
                int lastLogFileIndex = this.sortedListOfLogFiles.Values.Max<LogFileInfo>(x => x.FileIndex);

                // Both ends are mapped to file indices through the metadata. A timestamp later
                // than the start of the newest file maps to the main file, index 0.
                int fromFileOrder = findFileContainingTimestamp(this.sortedListOfLogFiles,oldestTime);
                int toFileOrder = findFileContainingTimestamp(this.sortedListOfLogFiles, newestTime);
                bool readMainFilePass2 = false;
                // When the range ends in the main file but starts in a backup, the backups are
                // read from fromFileOrder up to the highest index, and the main file is read
                // afterwards in a second pass.
                if (toFileOrder == 0 && toFileOrder != fromFileOrder) {
                    readMainFilePass2 = true;
                    toFileOrder = lastLogFileIndex;
                }
                String header = null;
                String fileHeader;
                
                for (int fileIndex = fromFileOrder; fileIndex <= toFileOrder; fileIndex++) {
                    // The header counts toward maxRows, so with maxRows 10 at most 9 data rows
                    // follow it.
                    int remainingRows = maxRows - strList.Count;
                    if (remainingRows <= 0)
                        break;
                    string[] localStrList = readLog( Log.Name, fileIndex, remainingRows,
                        delegate( DateTime t ) { return t <= newestTime && t >= oldestTime; },
                        out fileHeader );
                    // put the column header in front of the result set
                    if (String.IsNullOrEmpty(header)) {
                        // The header is taken from the first file that has one, and headers from
                        // later files are dropped.
                        header = fileHeader;
                        strList.Add(header);
                    }
                    strList.AddRange(localStrList);
                }
                // The second pass reads the main file. Its header is written into header but not
                // added to the result.
                if (readMainFilePass2) {
                    int remainingRows = maxRows - strList.Count;
                    if (remainingRows > 0) {
                        String[] mainFilestrList = readLog(Log.Name, 0, remainingRows,
                        delegate(DateTime t) { return t <= newestTime && t >= oldestTime; },
                        out header);

                        strList.AddRange(mainFilestrList);
                    }

                }
            } catch (Exception ex) {
                 // Any exception, including one from parsing timestamps, is rethrown as an
                 // ApplicationException with the original attached.
                 throw new ApplicationException(String.Format("GetLog Failure: {0}", ex.Message),ex);
            }
            return strList.ToArray();
        }

        /// <summary>
        /// Counting starts at the file whose range contains oldestTime and adds whole-file counts
        /// through the file whose range contains newestTime, so partial files are counted in full.
        /// With files A(10), B(20), C(5), oldestTime in A and newestTime in B give 30. If no file's
        /// range contains oldestTime, the result is 0.
        /// </summary>
        public int EstimateNumberOfEntries(DateTime oldestTime, DateTime newestTime) {
            if (sortedListOfLogFiles == null) {
                return 0;
            }
            int nRecords = 0;
            bool bCounting = false;
            foreach (LogFileInfo info in sortedListOfLogFiles.Values) {
                if (!bCounting && oldestTime >= info.OldestTimestamp && oldestTime <= info.NewestTimestamp) {
                    bCounting = true;
                }
                if (bCounting && newestTime >= info.OldestTimestamp && newestTime <= info.NewestTimestamp) {
                    nRecords += info.NumberOfEntries;
                    break;
                }
                if( bCounting ) 
                    nRecords += info.NumberOfEntries;
            }
            return nRecords;

        }

        /// <summary>
        /// The last entry has the latest oldest timestamp, and its newest timestamp is returned.
        /// With no metadata, DateTime.Now is returned.
        /// </summary>
        public DateTime GetNewestTimestamp() {
            if (sortedListOfLogFiles == null || sortedListOfLogFiles.Count == 0) {
                return DateTime.Now;
            }
            return sortedListOfLogFiles.Last().Value.NewestTimestamp;
        }

        /// <summary>
        /// Starting at the file that contains oldestTime, whole-file counts are added until they
        /// reach maxEntries, and the newest timestamp of the last file added is returned. For A(10)
        /// then B(20) with maxEntries 25, the total reaches 30 at B, so B's newest timestamp is
        /// returned. If no file contains oldestTime, DateTime.Now is returned.
        /// </summary>
        public DateTime GetNewestTimestamp( DateTime oldestTime, int maxEntries ) {
            if (sortedListOfLogFiles == null || sortedListOfLogFiles.Count == 0) {
                return DateTime.Now;
            }
            int nRecords = 0;
            bool bCounting = false;
            DateTime newest = DateTime.Now;
            //Log file entries tend to be chronologically organized in queue style. 
            //The Log archiving process moves entries from upper files into bottom files.
            foreach (LogFileInfo info in sortedListOfLogFiles.Values) {
                if (!bCounting && oldestTime >= info.OldestTimestamp && oldestTime <= info.NewestTimestamp) {
                    bCounting = true;
                }
                if (bCounting ) {
                    nRecords += info.NumberOfEntries;
                    newest = info.NewestTimestamp;
                    if (nRecords >= maxEntries)
                        break;
                }
            }
            //Return newest selected timestamp within maximum capability
            return newest;
        }

        public DateTime GetOldestTimestamp() {
            if (sortedListOfLogFiles == null || sortedListOfLogFiles.Count == 0) {
                return DateTime.Now;
            }
            return sortedListOfLogFiles.First().Value.OldestTimestamp;
        }

        /// <summary>
        /// Mirrors the overload above, walking from the newest file backward. It starts at the file
        /// that contains newestTime and returns the oldest timestamp of the file at which the count
        /// reaches maxEntries.
        /// </summary>
        public DateTime GetOldestTimestamp(DateTime newestTime, int maxEntries) {
            if (sortedListOfLogFiles == null || sortedListOfLogFiles.Count==0) {
                return DateTime.Now;
            }
            int nRecords = 0;
            bool bCounting = false;
            DateTime oldest = DateTime.Now;
            //Log file entries tend to be chronologically organized in queue style. 
            //The Log archiving process moves entries from upper files into bottom files.
            foreach (LogFileInfo info in sortedListOfLogFiles.Values.Reverse()) {
                if (!bCounting && newestTime >= info.OldestTimestamp && newestTime <= info.NewestTimestamp) {
                    bCounting = true;
                }
                if (bCounting ) {
                    nRecords += info.NumberOfEntries;
                    oldest = info.OldestTimestamp;
                    if( nRecords >= maxEntries )
                        break;
                }
            }
            //Return oldest selected timestamp within maximum capability
            return oldest;
        }

        /// <summary>
        /// Dropping the list makes a later GetLogByTimeRange reload the metadata. Closing the mutex
        /// releases the handle, and base.CleanUp runs even if these steps throw.
        /// </summary>
        protected override void CleanUp() {

            try {
                if (sortedListOfLogFiles != null) {
                    this.sortedListOfLogFiles.Clear();
                    this.sortedListOfLogFiles = null;
                }
                if (this.mutex != null) {
                    this.mutex.Close();
                }

            } finally {
                base.CleanUp();
            }
        }
         
        /// <summary>
        /// Reads the header line, then each row whose first CSV field, parsed as a timestamp,
        /// passes the filter, stopping after maxRows matches. A missing file gives an empty header
        /// and no rows.
        /// </summary>
        private string[] readLog( string logName, int fileIndex, int maxRows, Predicate<DateTime> filter, out string header ) {
            try {
                // Only the main file is read under the lock; backup files are read without it.
                if (fileIndex == 0 && this.mutex != null) {
                    if (this.mutex.WaitOne(DATALOG_MUTEX_TIMEOUT, false) == false) {
                        throw new ApplicationException("Unable to lock on datalog files.");
                    } 
                }
                List<String> logRows = new List<String>();
                string fileName = this.getFileName(logName, fileIndex);
                if (File.Exists(fileName)) {
                    using (StreamReader sr = new StreamReader(fileName)) {
                        header = sr.ReadLine();
                        // A null filter accepts every row.
                        if( filter == null ) {
                            filter = delegate( DateTime t ) { return true;};
                        }
                        int count = 0;
                        String row = null;
                        while ((row = sr.ReadLine()) != null) {
                            //Extract DateTime from first item
                            DateTime timestamp  = extractTimestamp(row);
                            // Rows are kept in file order, and a row whose first field cannot be
                            // parsed as a timestamp throws out of the loop.
                            if (filter(timestamp)) {
                                logRows.Add(row);
                                if ((++count) >= maxRows) {
                                    break;
                                }
                            }
                        }
                    }
                } else {
                    header = string.Empty;
                }
                return logRows.ToArray();
            } finally {
                if (fileIndex == 0 && this.mutex != null) {
                    this.mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Walks rows newest-first across files: the main file from its last line to its first,
        /// then the backups from the highest index down to 1. Page numbers start at 1, and the
        /// header from the main file is added once at the start of the output.
        /// </summary>
        private String[] readPage(string logName, int page, int recordsPerPage) {
            string fileName = this.getFileName(logName, 0);
            int fileIndex = 0;
            List<String> logRows = new List<String>();
            List<String> outputRows = new List<String>(recordsPerPage);
            int currentPage = 0;
            int remainingRows = 0;
            String row;
            bool done = false;
            String header = null;
            while (!done) {
                try {
                    if (!File.Exists(fileName))
                        break;


                    using (StreamReader sr = new StreamReader(fileName)) {
                        if (String.IsNullOrEmpty(header)) {
                            header = sr.ReadLine();
                            outputRows.Add(header);
                        }
                        while ((row = sr.ReadLine()) != null) {
                            logRows.Add(row);
                        }
                    }

                    // With 3 rows per page and page 2 over rows r9..r0, rows r9 to r7 complete
                    // page 1 and rows r6, r5 and r4 are added to the output. At r4 the page count
                    // reaches 2, so reading stops.
                    for (int index = logRows.Count - 1; index >= 0; index--) {
                        row = logRows[index];
                        if (currentPage == page - 1) {
                            outputRows.Add(row);
                        }
                        if (remainingRows == recordsPerPage - 1) {
                            currentPage++;
                            remainingRows = 0;
                            if (currentPage == page) {
                                done = true;
                                break;
                            }
                        } else {
                            remainingRows++;
                        }
                    }
                    // With zero rows per page the page counter never advances, so only the main
                    // file is read. For page 1 every one of its rows is returned.
                    if( recordsPerPage == 0 ) {
                        done = true;
                    }
                    if (!done) {
                        // After the main file, reading jumps to the highest backup index and then
                        // counts down. Reaching index 0, either because there are no backups or
                        // because backup 1 has been read, ends the walk with the page incomplete.
                        if (fileIndex == 0) {
                            fileIndex = this.getLogLastIndex(logName);
                        } else {
                            fileIndex--;
                        }

                        if (fileIndex == 0) {
                            break;
                        }
                        fileName = getFileName(logName, fileIndex);
                        logRows.Clear();
                        if (fileName == null) {
                            throw new Exception("Invalid file index: " + fileIndex);
                        }
                    }
                } catch (Exception ex) {
                    throw new ApplicationException("Failed to read datalog file",ex);
                }
            }
            // If the page was never completed, the error depends on whether a header was read:
            // with a header the data simply ran out, and without one the main file was missing.
            if (!done ) {
                if (outputRows.Count >= 1) {
                    throw new ApplicationException("Not enough data in datalog!");
                }
                throw new ApplicationException("Invalid datalog file");
            }
            return outputRows.ToArray();
        }

        /// <summary>
        /// Finds backup files by pattern and parses the digits between "_bk" and the first dot that
        /// follows. "Tank_Level_bk012.txt" gives 12, and the largest such number is returned, or 0
        /// when there are none.
        /// </summary>
        private int getLogLastIndex(string tagName) {
            int nLastIndex = 0;
            string dirName = Configuration.DataLogFolder;
            tagName = tagName.Replace(' ', '_');
            string[] logFiles = Directory.GetFiles(dirName, tagName + "_bk*.txt");
            foreach (string logFile in logFiles) {
                String s = logFile.Substring(logFile.IndexOf(tagName)).Substring(tagName.Length + 3);
                int index = int.Parse(s.Substring(0, s.IndexOf('.')));
                if (index > nLastIndex) {
                    nLastIndex = index;
                }
            }
            return nLastIndex;
        }

        /// <summary>
        /// Spaces in the log name become underscores. "Tank Level" with index 0 gives
        /// "Tank_Level.txt", and with index 7 gives "Tank_Level_bk007.txt".
        /// </summary>
        private string getFileName(string logName, int fileIndex) {
            if (fileIndex >= MAX_FILE_INDEX) {
                return null;
            }

            if (fileIndex == 0) {
                return Path.Combine(Configuration.DataLogFolder, String.Format("{0}.txt",logName.Replace(' ', '_')));
            } else {
                return Path.Combine(Configuration.DataLogFolder, String.Format("{0}_bk{1}.txt", logName.Replace(' ', '_'), fileIndex.ToString().PadLeft(3, '0')));
            }
        }

        private SortedList<DateTime, int> getLogTimeIndexMap(String logName) {
            Dictionary<DateTime, int> keyValuePairs = new Dictionary<DateTime, int>();
            DateTime oldestTime = this.getFileOldestTime(logName, 0);

            keyValuePairs.Add(oldestTime, 0);
            String dirName = Configuration.DataLogFolder;
            string[] logFiles = Directory.GetFiles(dirName, logName + "_bk*.txt");
            foreach (string logFile in logFiles) {
                String s = logFile.Substring(logFile.IndexOf(logName)).Substring(logName.Length + 3);
                int fileIndex = int.Parse(s.Substring(0, s.IndexOf('.')));
                oldestTime = this.getFileOldestTime(logName, fileIndex);
                keyValuePairs.Add(oldestTime, fileIndex);
            }

            return new SortedList<DateTime, int>(keyValuePairs);
        }

        /// <summary>
        /// Builds the sorted file index from "&lt;logName&gt;_metadata.txt" while holding the
        /// mutex. A missing file gives an empty list.
        /// </summary>
        private SortedList<DateTime, LogFileInfo> getLogTimeIndexSortedListFromMetafile(String logName) {
            SortedList<DateTime, LogFileInfo> f = new SortedList<DateTime, LogFileInfo>();

            try {
                if (this.mutex != null) {
                    if (this.mutex.WaitOne(DATALOG_MUTEX_TIMEOUT, false) == false) {
                        throw new ApplicationException("Unable to lock on datalog files.");
                    }
                }

                List<String> metafile = new List<String>();
                string metaDataFileName = Path.Combine(Configuration.DataLogFolder, String.Format("{0}_metadata.txt", logName));
                if (File.Exists(metaDataFileName)) {
                    using (StreamReader sr = new StreamReader(metaDataFileName)) {
                        // The first two lines are skipped, and the rows after them are read as
                        // data.
                        String header = sr.ReadLine();
                        header = sr.ReadLine();
                        String row;
                        while ((row = sr.ReadLine()) != null) {
                            String[] items = row.Split(CSV);
                            // Only rows with exactly five fields are used: field 1 is the file
                            // index, field 2 the entry count, and fields 3 and 4 the oldest and
                            // newest timestamps. Field 0 is ignored.
                            if (items.Length == 5) {
                                int fileIndex = int.Parse(items[1]);
                                int numberOfEntries = int.Parse(items[2]);
                                DateTime fileOldestTime = DateTime.Parse(items[3]);
                                DateTime fileNewestTime = DateTime.Parse(items[4]);
                                // SortedList.Add throws if two files have the same oldest
                                // timestamp. Parsing errors also propagate after the mutex is
                                // released.
                                f.Add(fileOldestTime, new LogFileInfo(fileIndex, fileOldestTime, fileNewestTime, numberOfEntries));
                            }
                        }
                    }
                }
            } finally {
                if (this.mutex != null) {
                    this.mutex.ReleaseMutex();
                }
            }

            return f;
        }

        private DateTime getFileOldestTime(String logName, int fileIndex) {
            try {
                if (fileIndex == 0 && this.mutex != null) {
                    if (this.mutex.WaitOne(DATALOG_MUTEX_TIMEOUT, false) == false) {
                        throw new ApplicationException("Unable to lock on datalog files.");
                    }
                }
                List<String> strList = new List<String>();
                string fileName = this.getFileName(logName, fileIndex);
                String row;
                if (File.Exists(fileName)) {
                    using (StreamReader sr = new StreamReader(fileName)) {
                        String header = sr.ReadLine();
                        row = sr.ReadLine();
                        if (row == null) {
                            return DateTime.MinValue;
                        }
                        return this.extractTimestamp(row);
                    }
                }
                return DateTime.MinValue;
            } finally {
                if (fileIndex == 0 && this.mutex != null) {
                    this.mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Binary search over the files' oldest timestamps, which requires a non-empty list. With
        /// keys t1 &lt; t2 &lt; t3, a timestamp between t2 and t3 ends with i = 1 and returns that
        /// file's index, and a timestamp before t1 ends with i = 0.
        /// </summary>
        private int findFileContainingTimestamp(SortedList<DateTime,LogFileInfo> sortedTimeIndexMap, DateTime timestamp) {
            // do a binary search
            int lo = 0;
            int hi = sortedTimeIndexMap.Count-1;
            int i = (lo+hi) /2;
            do {
                int d = DateTime.Compare(timestamp, sortedTimeIndexMap.Keys[i]);
                if (d == 0) {
                    return sortedTimeIndexMap.Values[i].FileIndex;
                } 
                if (d < 0) {
                    hi = i-1;
                } else {
                    lo = i+1;
                }
                i = (lo+hi) /2;
            } while (lo <= hi);

            // A timestamp after the start of the newest file leaves i at the last position, which
            // maps to index 0. An exact match on a key returns from inside the loop instead.
            if (i >= sortedTimeIndexMap.Count -1) {
                i = 0;  // return MAIN file always
            } else if (i<0) {
                i = sortedTimeIndexMap.Values[0].FileIndex;
            } else {
                i = sortedTimeIndexMap.Values[i].FileIndex;
            }

            return i;

        }
        /// <summary>
        /// The timestamp is the text before the first comma, or the whole row if it has no comma.
        /// DateTime.Parse uses the current culture.
        /// </summary>
        private DateTime extractTimestamp(string row) {
            int pos = row.IndexOf(",");
            string timestamp = pos < 0 ? row : row.Substring(0, pos);
            return DateTime.Parse(timestamp);
        }

        /// <summary>
        /// Does nothing if either tag is missing. Otherwise, when the last flush is more than 30
        /// seconds old, it waits for DL_FLUSH to be idle, sets it to REQUEST_FLUSH, and polls
        /// DL_LAST_FLUSHED until it reaches the request time or the wait runs out.
        /// </summary>
        private void flushDataLog( TimeSpan maxWait ) {
            try {
                if (dlFlushTag == null) {
                    dlFlushTag = service.Tags.FindByName<TagEnum>("DL_FLUSH");
                }
                if (dlLastFlushTimeTag == null) {
                    dlLastFlushTimeTag = service.Tags.FindByName<TagString>("DL_LAST_FLUSHED");
                }

                if (dlFlushTag != null && dlLastFlushTimeTag != null) {
                    DateTime now = DateTime.Now;
                    DateTime lastFlush = DateTime.Parse(dlLastFlushTimeTag.Value);
                    bool needToFlush = (now - lastFlush).TotalSeconds > DL_FLUSH_FRESH_TIMEOUT_SEC;

                    if (needToFlush) {
                        // wait for dlFlushTag to be idle
                        DateTime idleWaitStart = DateTime.Now;
                        // Polls every 250 ms for up to maxWait. If the tag is still not idle when
                        // the time is up, no flush is requested and the method returns normally.
                        while (dlFlushTag.Value != dlFlushTag.ParseValue("IDLE") && (DateTime.Now - idleWaitStart) < maxWait) {
                            System.Threading.Thread.Sleep(DL_FLUSH_CHECK_PERIOD_MSEC);
                        }

                        if (dlFlushTag.Value == dlFlushTag.ParseValue("IDLE")) {
                            DateTime flushReqUpdateTime = DateTime.Now;
                            // The request time is recorded before the tag is written, so any flush
                            // time at or after it counts as a response to this request.
                            dlFlushTag.Value = dlFlushTag.ParseValue("REQUEST_FLUSH");

                            int x = 0;
                            int y = 4;
                            lastFlush = DateTime.Parse(dlLastFlushTimeTag.Value);
                            // wait until the last flush time has surpassed the time we sent the request to flush
                            while (lastFlush < flushReqUpdateTime) {
                                System.Threading.Thread.Sleep(DL_FLUSH_CHECK_PERIOD_MSEC);
                                lastFlush = DateTime.Parse(dlLastFlushTimeTag.Value);
                                // With y = 4, elapsed time is checked on iterations 0, 4, 8 and so
                                // on, about once a second at 250 ms per poll. The loop therefore
                                // stops within about a second after DL_FLUSH_TIMEOUT_SEC has
                                // passed; this limit does not depend on maxWait.
                                if (x % y == 0) {
                                    now = DateTime.Now;
                                    if ((now - flushReqUpdateTime).TotalSeconds > DL_FLUSH_TIMEOUT_SEC) { // after the timeout, just stop waiting. 
                                        break;
                                    }
                                }
                                x++;
                            }
                        }
                    }
                }
            } catch (ApplicationException ex) {
                throw new ApplicationException("Failed while flushing datalog", ex);
            }
        }

    }
}
