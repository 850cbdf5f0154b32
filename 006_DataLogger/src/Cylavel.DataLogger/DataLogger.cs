/*
 * Buffers timestamped lines from each DataCollector in a DataLogItem. A single background thread
 * appends them to that collector's file in the datalog folder, rolling the file over to a numbered
 * backup when it would reach the configured size and keeping the collector's MetaFile in step.
 * Callers hand work to that thread through FlushBuffers, which signals writeEvent and blocks until
 * the thread sets bufferFlushedEvent. While writing, the thread holds the engine's named mutex and
 * locks currentFiles before itemsToLog. Before each round it checks free disk space and, if short,
 * deletes old subdirectories and then old files. Collector changes either move a file into a
 * time-stamped subfolder or delete its files, and construction first removes files not tied to a
 * collector with metadata.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.IO;

using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.DataLogger
{
    public partial class DataLogger
    {
        /// <summary>
        /// Free-space threshold for a small volume: 5 * 1024 * 1024 = 5,242,880 bytes.
        /// </summary>
        private const ulong DISK_SPACE_THRESHOLD_IN_BYTES_DOM_SIZE_SMALL = 5 * 1024 * 1024;
        /// <summary>
        /// Threshold for a larger volume: 128 * 1000 * 1024 = 131,072,000 bytes; the constructor
        /// picks one of the two.
        /// </summary>
        private const ulong DISK_SPACE_THRESHOLD_IN_BYTES_DOM_SIZE_LARGE = 128 * 1000 * 1024;
        /// <summary>
        /// Payload of every event raised here: when it happened, a reason text, the folder
        /// involved, and either one file name or several joined with ", ".
        /// </summary>
        public class DataLoggerEventArgs : EventArgs
        {
            #region Field Definitions
            public DateTime When;
            public string Reason;
            public string Folder;
            public string FileList;
            #endregion

            public DataLoggerEventArgs(DateTime when, string reason, string folder, string fileList)
            {
                this.Reason = reason;
                this.When = when;
                this.Folder = folder;
                this.FileList = fileList;
            }
        }
        /// <summary>
        /// Raised by the writer thread after a round that wrote at least one non-empty buffer,
        /// listing those files.
        /// </summary>
        public event EventHandler<DataLoggerEventArgs> OnFilesWritten;
        /// <summary>
        /// Raised once for each file removed while freeing disk space.
        /// </summary>
        public event EventHandler<DataLoggerEventArgs> OnFilesDeleted;
        /// <summary>
        /// Raised when a collector's current file is moved into a DL_ subfolder after a definition
        /// change or deletion.
        /// </summary>
        public event EventHandler<DataLoggerEventArgs> OnFilesMovedToSubDirectory;
        /// <summary>
        /// Raised when HandleDiskSpaceShortage removes a whole subdirectory; Folder then holds only
        /// the subdirectory name, not a full path.
        /// </summary>
        public event EventHandler<DataLoggerEventArgs> OnOldestSubdirectoryDeleted;
        #region Field Definitions
        /// <summary>
        /// Pending lines per collector ID, guarded by locking the dictionary itself; emptied only
        /// by WriteIndividualFile.
        /// </summary>
        private Dictionary<int, DataLogItem> itemsToLog;
        /// <summary>
        /// MetaFile per collector ID; WriteIndividualFile and the disk-shortage code use the
        /// indexer, so an entry must exist for every collector being written.
        /// </summary>
        private Dictionary<int, MetaFile> metaFileDict;
        private DateTime timeFileWritingAttemptMade;
        /// <summary>
        /// Stays at DateTime.MinValue until the first flush, so the first Service call always
        /// flushes.
        /// </summary>
        private DateTime timeLastFileWritingRequestMade;

        /// <summary>
        /// Both are AutoResetEvents: each Set of writeEvent wakes the writer for one round, and
        /// each Set of bufferFlushedEvent releases one waiting FlushBuffers call.
        /// </summary>
        private EventWaitHandle writeEvent, bufferFlushedEvent;
        /// <summary>
        /// Seconds between timed flushes, compared with TotalSeconds in Service.
        /// </summary>
        private int writeInterval;
        /// <summary>
        /// Line count per collector at which OnNewData forces a flush; it is also passed to each
        /// DataLogItem.
        /// </summary>
        private int maxBufferSize;
        /// <summary>
        /// Read by the writer thread after each wake-up; only Terminate sets it.
        /// </summary>
        private bool terminate;

        private Thread writerThread;

        /// <summary>
        /// Guards dataCollectorManagerCopy between OnDataCollectorModification and the
        /// disk-shortage scan.
        /// </summary>
        private readonly object lockDataCollector = new object();
        /// <summary>
        /// Private copy of the master manager's collectors, rebuilt on each of its modification
        /// events.
        /// </summary>
        private DataCollectorManager dataCollectorManagerCopy;

        /// <summary>
        /// These static fields are shared by every DataLogger instance in the process.
        /// </summary>
        private static string datalogFolder;
        /// <summary>
        /// Per collector ID, the active file name and LastBackedUpIndex (the number of the last
        /// backup made); restored from metadata at start and increased on each rollover.
        /// </summary>
        private static Dictionary<int, ActiveFileInfo> currentFiles = new Dictionary<int, ActiveFileInfo>();
        private static ulong DISK_SPACE_THRESHOLD_IN_BYTES = DISK_SPACE_THRESHOLD_IN_BYTES_DOM_SIZE_SMALL; // both in bytes

        LogFile logFile;
        ICylavelService service;
        #endregion

        #region Lifetime

        /// <summary>
        /// Order matters here. The folder must exist before cleanup and the log file.
        /// PreStartCleanUp must fill currentFiles from metadata before AddNewLogItem runs, because
        /// AddNewLogItem only adds missing IDs, so restored backup indexes survive. writeEvent must
        /// exist before the writer thread starts waiting on it.
        /// </summary>
        public DataLogger(ICylavelService service, ref DataCollectorManager dataCollectorManagerMaster, int writeInterval, int maxBufferSize)
        {
            this.service = service;
            datalogFolder = Configuration.DataLogFolder;
            if (!Directory.Exists(datalogFolder))
            {
                Directory.CreateDirectory(datalogFolder);
            }
            logFile = new LogFile(this);

            PreStartCleanUp(dataCollectorManagerMaster);

            this.terminate = false;

            this.writeInterval = writeInterval;
            this.maxBufferSize = maxBufferSize;

            this.itemsToLog = new Dictionary<int, DataLogItem>();
            this.metaFileDict = new Dictionary<int, MetaFile>();
            // Iteration uses a copy, and OnDataCollectorModification keeps that copy in step with
            // the master.
            dataCollectorManagerCopy = new DataCollectorManager(dataCollectorManagerMaster);

            dataCollectorManagerMaster.OnModificationEvent += new EventHandler<DataCollectorManager.DataCollectorManagerEventArgs>(OnDataCollectorModification);

            foreach (DataCollector d in dataCollectorManagerCopy)
            {
                AddNewLogItem(d);
                AddNewMetaFile(d);
            }

            // 2010-11-26: decide disk space threshold based on tatal RAM size of the DOM
            ulong freeBytesAvailable, totalNumberOfBytes, totalNumberOfFreeBytes;
            int RAMSizeMB;
            try
            {
                // The size comes from the total byte count of the volume holding the root folder.
                // For example, 2,147,483,648 bytes / 1024 / 1024 = 2048, which is 400 or more and
                // picks the large threshold, while 256 picks the small one.
                service.Platform.GetDiskFreeSpace(Configuration.RootFolder, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes);
                RAMSizeMB = (int)(totalNumberOfBytes / 1024) / 1024;
                if (RAMSizeMB < 400)
                {
                    //tiny DOM - keep threshold low
                    DISK_SPACE_THRESHOLD_IN_BYTES = DISK_SPACE_THRESHOLD_IN_BYTES_DOM_SIZE_SMALL;
                }
                else
                {
                    //decent size DOM - keep threshold high to prevent lots of I/O
                    DISK_SPACE_THRESHOLD_IN_BYTES = DISK_SPACE_THRESHOLD_IN_BYTES_DOM_SIZE_LARGE;
                }
            }
            catch
            {
                //default to small
                DISK_SPACE_THRESHOLD_IN_BYTES = DISK_SPACE_THRESHOLD_IN_BYTES_DOM_SIZE_SMALL;
            }

            // Created before the thread starts because WriteAllFiles waits on it straight away.
            this.writeEvent = new AutoResetEvent(false);

            writerThread = new Thread(new ThreadStart(WriteAllFiles));
            writerThread.Start();

            this.bufferFlushedEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Meant to be called periodically. With writeInterval 10, a call 12 seconds after the last
        /// flush request flushes and blocks until the round is done, while a call after 9 seconds
        /// does nothing.
        /// </summary>
        public void Service()
        {
            if ((DateTime.Now - timeLastFileWritingRequestMade).TotalSeconds >= writeInterval)
            {
                FlushBuffers();
            }
        }

        /// <summary>
        /// The flag is set before signalling so the woken thread sees it and returns without
        /// writing, and Join waits for any round in progress. Lines still buffered are not written
        /// here, and the events are dropped, so FlushBuffers and Service must not be called
        /// afterwards.
        /// </summary>
        public void Terminate(DataCollectorManager dataCollectorManager)
        {
            terminate = true;
            writeEvent.Set();
            if (writerThread != null)
                writerThread.Join();

            writerThread = null;

            // Unhooks OnNewData and drops the itemsToLog and currentFiles entries for each
            // collector of the given manager.
            foreach (DataCollector d in dataCollectorManager)
            {
                RemoveExitingLogItem(d);
            }

            bufferFlushedEvent = null;
            writeEvent = null;
        }

        #endregion

        #region Trigger and buffers

        /// <summary>
        /// Synchronous hand-off: records the request time, shows FLUSHING on the flush tag if it
        /// exists, wakes the writer thread and waits. The writer sets bufferFlushedEvent both after
        /// a write round and when disk space could not be freed.
        /// </summary>
        public void FlushBuffers()
        {
            timeLastFileWritingRequestMade = DateTime.Now;
            if (DatalogEngine.TagDatalogFlush != null)
            {
                DatalogEngine.TagDatalogFlush.ValueStr = "FLUSHING";
            }
            writeEvent.Set();
            bufferFlushedEvent.WaitOne();
            if (DatalogEngine.TagDatalogFlush != null)
            {
                DatalogEngine.TagDatalogFlush.ValueStr = "IDLE";
            }
        }

        #endregion

        #region DataCollector related activities

        /// <summary>
        /// Creates the line buffer with the collector's header, subscribes OnNewData to its data
        /// events, and registers its file in currentFiles unless PreStartCleanUp already did.
        /// Dictionary.Add throws if the ID is already in itemsToLog.
        /// </summary>
        public void AddNewLogItem(DataCollector d)
        {
            DataLogItem item = new DataLogItem(d.ID, d.FileName, Utilities.BuildFileHeader(d.TagNameValuePair), maxBufferSize);
            if (item != null)
            {
                lock (itemsToLog) { itemsToLog.Add(d.ID, item); }
            }
            d.OnDataCollectedEvent += new EventHandler<DataCollector.DataCollectorEventArgs>(OnNewData);
            lock (currentFiles)
            {
                if (!currentFiles.ContainsKey(d.ID))
                {
                    currentFiles.Add(d.ID, new ActiveFileInfo(d.FileName));
                }
            }
        }

        /// <summary>
        /// Does nothing for an ID with no item. Otherwise it unhooks OnNewData (a new delegate for
        /// the same method and target removes the earlier one), disposes the buffer before removing
        /// it, and drops the currentFiles entry.
        /// </summary>
        public void RemoveExitingLogItem(DataCollector d)
        {
            if (itemsToLog.ContainsKey(d.ID))
            {
                d.OnDataCollectedEvent -= new EventHandler<DataCollector.DataCollectorEventArgs>(OnNewData);
                if (itemsToLog[d.ID] != null)
                {
                    lock (itemsToLog)
                    {
                        itemsToLog[d.ID].Dispose();
                        itemsToLog.Remove(d.ID);
                    }
                }
                lock (currentFiles)
                {
                    if (currentFiles.ContainsKey(d.ID))
                    {
                        currentFiles.Remove(d.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the collector's MetaFile and then loads it with Read; a duplicate ID makes Add
        /// throw before any read.
        /// </summary>
        public void AddNewMetaFile(DataCollector d)
        {
            MetaFile metaFile = new MetaFile(d.ID, d.DataLogTagName);
            lock (metaFileDict)
            {
                metaFileDict.Add(d.ID, metaFile);
            }
            metaFile.Read();
        }

        /// <summary>
        /// Removes only the dictionary entry; the metadata file on disk stays unless the caller
        /// deletes it, as the DATALOG_TAG_DELETED case does.
        /// </summary>
        public void RemoveExisitingMetaFile(DataCollector d)
        {
            if (metaFileDict.ContainsKey(d.ID) && (metaFileDict[d.ID] != null))
            {
                lock (metaFileDict)
                {
                    metaFileDict.Remove(d.ID);
                }
            }
        }

        /// <summary>
        /// Runs for each collected sample: it formats one line from the event time and the
        /// collector's current tag values and queues it. When the queue reaches exactly
        /// maxBufferSize lines, for example the 100th line with a size of 100, it flushes
        /// synchronously.
        /// </summary>
        private void OnNewData(object sender, DataCollector.DataCollectorEventArgs e)
        {
            DataCollector d = (sender as DataCollector);
            if (d != null)
            {
                string t = Utilities.BuildFileLine(e.When, d.TagNameValuePair);

                DataLogItem item = itemsToLog[d.ID];
                if (item != null)
                {
                    item.AddItem(t);
                    if (item.ValueCount == maxBufferSize)
                    {
                        FlushBuffers();
                    }
                }
            }
        }

        /// <summary>
        /// Each case that retires a collector flushes first, so queued lines reach its file before
        /// the file is moved or deleted and the buffer is disposed.
        /// </summary>
        public void OnDataCollectorChange(DataCollector d, DataCollector.DataCollectorEventArgs.EVENT_TYPE e)
        {
            DataCollector.DataCollectorEventArgs.EVENT_TYPE type = e;
            string temp;

            switch (type)
            {
                case DataCollector.DataCollectorEventArgs.EVENT_TYPE.TRIGGER_TAG_DEFINITION_CHANGED:
                case DataCollector.DataCollectorEventArgs.EVENT_TYPE.TRIGGER_TAG_DELETED:
                    FlushBuffers();
                    // Moves the current file into a new DL_ subfolder, keeping its data apart from
                    // files written under the new definition.
                    MoveIndividualFileToDirectory(itemsToLog[d.ID]);
                    this.RemoveExitingLogItem(d);
                    this.RemoveExisitingMetaFile(d);
                    break;
                case DataCollector.DataCollectorEventArgs.EVENT_TYPE.TRIGGER_TAG_VALUE_CHANGED:  // do nothing
                    break;
                // Here the whole log goes away: after unregistering, the metadata file, the
                // current file and all of its backups are deleted.
                case DataCollector.DataCollectorEventArgs.EVENT_TYPE.DATALOG_TAG_DELETED:
                    FlushBuffers();
                    this.RemoveExitingLogItem(d);
                    this.RemoveExisitingMetaFile(d);
                    //2012-12-25: also remove all residual files
                    temp = Configuration.DataLogFolder;
                    List<string> outFileList = new List<string>();
                    outFileList.Add(Path.Combine(temp, string.Format("{0}_metadata.txt", d.DataLogTagName)));
                    outFileList.Add(Path.Combine(temp, d.FileName));
                    // Backup names share the base name, for example Line1.txt gives the pattern
                    // Line1_bk*.txt.
                    string s1 = string.Format("{0}_bk*.txt", Path.GetFileNameWithoutExtension(d.FileName));
                    string[] s2 = Directory.GetFiles(temp, s1);
                    foreach (string s in s2)
                    {
                        outFileList.Add(s);
                    }
                    foreach (string s in outFileList)
                    {
                        if (File.Exists(s))
                            File.Delete(s);
                    }

                    break;
                // Handled the same way as a trigger tag change: flush, archive the file to a
                // subfolder, and forget the collector.
                case DataCollector.DataCollectorEventArgs.EVENT_TYPE.DATALOG_TAG_DEFINITION_CHANGED:
                case DataCollector.DataCollectorEventArgs.EVENT_TYPE.LOG_TAG_DEFINITION_CHANGED:
                case DataCollector.DataCollectorEventArgs.EVENT_TYPE.LOG_TAG_DELETED:
                    FlushBuffers();
                    MoveIndividualFileToDirectory(itemsToLog[d.ID]);
                    this.RemoveExitingLogItem(d);
                    this.RemoveExisitingMetaFile(d);
                    break;
            }

        }

        /// <summary>
        /// Rebuilds the private copy from the master under lockDataCollector; senders that are not
        /// a DataCollectorManager are ignored.
        /// </summary>
        private void OnDataCollectorModification(object sender, DataCollectorManager.DataCollectorManagerEventArgs e)
        {
            lock (lockDataCollector)
            {
                DataCollectorManager dataCollectorManager = (sender as DataCollectorManager);
                if (dataCollectorManager != null)
                {
                    dataCollectorManagerCopy.Clear();
                    foreach (DataCollector d in dataCollectorManager)
                    {
                        dataCollectorManagerCopy.Add(d);
                    }
                }
            }
        }

        #endregion
        #region Worker threads for file operations

        /// <summary>
        /// Holds the named mutex and then currentFiles while it writes the item's pending lines and
        /// moves the file into a subfolder of datalogFolder. If a file of that name already exists
        /// in the subfolder, the current file is deleted instead. ReleaseNamedMutex is given the
        /// flag telling whether the mutex was obtained.
        /// </summary>
        private void MoveIndividualFileToDirectory(DataLogItem di)
        {
            bool iGotMutex = DatalogEngine.WaitForNamedMutex();

            lock (currentFiles)
            {
                WriteIndividualFile(di);

                // Name format: two-digit month, day and year, then hours, minutes and seconds;
                // HandleDiskSpaceShortage removes subfolders of datalogFolder first.
                string subFolderName = "DL_" + DateTime.Now.ToString("MMddyy_HHmmss");

                string folder = datalogFolder;

                string subFolder = Path.Combine(folder, subFolderName);

                if (File.Exists(Path.Combine(folder, di.FileName)))
                {
                    if (!Directory.Exists(subFolder))
                    {
                        Directory.CreateDirectory(subFolder);
                    }
                    if (!File.Exists(Path.Combine(subFolder, di.FileName)))
                    {
                        File.Move(Path.Combine(folder, di.FileName), Path.Combine(subFolder, di.FileName));
                        EventsHelper.FireEvent<DataLoggerEventArgs>(OnFilesMovedToSubDirectory, this, new DataLoggerEventArgs(DateTime.Now, "Change in critical tag value", subFolder, di.FileName));
                    }
                    else
                        File.Delete(Path.Combine(folder, di.FileName));
                }
            }
            DatalogEngine.ReleaseNamedMutex(iGotMutex);
        }

        /// <summary>
        /// Frees space in up to three stages and stops as soon as IsEnoughDiskSpaceAvailable
        /// reports the threshold met; it returns that last result.
        /// </summary>
        private bool HandleDiskSpaceShortage()
        {
            bool ret = false;
            string oldestSubdir;
            bool availableSpaceEnough = false;

            // Stage one deletes the oldest subdirectory, rechecks space, and repeats while space
            // is short and a subdirectory was found; availableSpaceEnough here only records that
            // something was deleted.
            do
            {
                availableSpaceEnough = false;
                // 1st pass
                oldestSubdir = Utilities.GetOldestSubdirectoryName(datalogFolder);
                if (oldestSubdir != "")
                {
                    Directory.Delete(Path.Combine(datalogFolder, oldestSubdir), true);
                    EventsHelper.FireEvent<DataLoggerEventArgs>(OnOldestSubdirectoryDeleted, this, new DataLoggerEventArgs(DateTime.Now, "Running short on disk space", oldestSubdir, ""));
                    availableSpaceEnough = true;
                }
                ret = Utilities.IsEnoughDiskSpaceAvailable(service.Platform, Configuration.DataLogFolder, DISK_SPACE_THRESHOLD_IN_BYTES);
            } while (!ret && availableSpaceEnough != false);

            if (!ret)
            {
                // Stage two takes one candidate per collector from GetOldestFileForDataCollector
                // with false. The list is not refilled, so this stage deletes at most one file per
                // collector, earliest modified first.
                List<string> fileList = new List<string>();
                lock (lockDataCollector)
                {
                    foreach (DataCollector d in dataCollectorManagerCopy)
                    {
                        string f = Utilities.GetOldestFileForDataCollector(datalogFolder, d.FileName, false);
                        if (f != "")
                            fileList.Add(f);
                    }
                }
                int index;
                do
                {
                    index = Utilities.FindEarliestModifiedFile(datalogFolder, fileList);
                    if (index != -1)
                    {
                        string filenameWithPath;
                        filenameWithPath = Path.Combine(datalogFolder, fileList[index]);
                        File.Delete(filenameWithPath);
                        fileList.RemoveAt(index);

                        DataCollector d;
                        int fileIndex;
                        // Maps the deleted file back to its collector and backup index so that
                        // collector's MetaFile stops listing it.
                        Utilities.GetDataCollectorFromFileName(filenameWithPath, dataCollectorManagerCopy, out d, out fileIndex);

                        MetaFile m = metaFileDict[d.ID];
                        if (m != null)
                        {
                            m.RemoveFinalizedFile(fileIndex);
                        }
                        EventsHelper.FireEvent<DataLoggerEventArgs>(OnFilesDeleted, this, new DataLoggerEventArgs(DateTime.Now, "Running short on disk space", datalogFolder, Path.GetFileName(filenameWithPath)));

                    }
                    ret = Utilities.IsEnoughDiskSpaceAvailable(service.Platform, Configuration.DataLogFolder, DISK_SPACE_THRESHOLD_IN_BYTES);

                } while (!ret && fileList.Count > 0);
            }

            // last pass
            if (!ret)
            {
                // Same loop, with GetOldestFileForDataCollector called with true and again one
                // candidate per collector.
                List<string> fileList = new List<string>();
                lock (lockDataCollector)
                {
                    foreach (DataCollector d in dataCollectorManagerCopy)
                    {
                        string f = Utilities.GetOldestFileForDataCollector(datalogFolder, d.FileName, true);
                        if (f != "")
                            fileList.Add(f);
                    }
                }
                int index;
                do
                {
                    index = Utilities.FindEarliestModifiedFile(datalogFolder, fileList);
                    if (index != -1)
                    {
                        string filenameWithPath;
                        filenameWithPath = Path.Combine(datalogFolder, fileList[index]);
                        File.Delete(filenameWithPath);
                        fileList.RemoveAt(index);

                        DataCollector d;
                        int fileIndex;
                        Utilities.GetDataCollectorFromFileName(filenameWithPath, dataCollectorManagerCopy, out d, out fileIndex);

                        MetaFile m = metaFileDict[d.ID];
                        if (m != null)
                        {
                            m.RemoveFinalizedFile(fileIndex);
                        }

                        EventsHelper.FireEvent<DataLoggerEventArgs>(OnFilesDeleted, this, new DataLoggerEventArgs(DateTime.Now, "Running short on disk space", datalogFolder, Path.GetFileName(filenameWithPath)));
                    }
                    ret = Utilities.IsEnoughDiskSpaceAvailable(service.Platform, Configuration.DataLogFolder, DISK_SPACE_THRESHOLD_IN_BYTES);

                } while (!ret && fileList.Count > 0);
            }
            return ret;
        }

        /// <summary>
        /// Writer thread body: each Set of writeEvent runs one round. It checks space, freeing some
        /// if needed, then writes every non-empty buffer under the named mutex with currentFiles
        /// locked before itemsToLog. Any other code taking both locks should keep this order.
        /// </summary>
        private void WriteAllFiles()
        {
            bool success = false;
            bool bufferNotEmpty = false;
            bool availableSpaceEnough;

            while (!terminate)
            {
                writeEvent.WaitOne();

                if (terminate) return;

                availableSpaceEnough = Utilities.IsEnoughDiskSpaceAvailable(service.Platform, Configuration.DataLogFolder, DISK_SPACE_THRESHOLD_IN_BYTES);
                if (availableSpaceEnough || HandleDiskSpaceShortage())
                {
                    bool iGotMutex = DatalogEngine.WaitForNamedMutex();

                    string allFileNames = "";
                    lock (currentFiles)
                    {
                        lock (itemsToLog) 
                        {
                            foreach (int k in itemsToLog.Keys)
                            {
                                DataLogItem item = this.itemsToLog[k];
                                if (item != null)
                                {
                                    if (item.ValueCount > 0)
                                    {
                                        bufferNotEmpty = WriteIndividualFile(item);
                                        // success takes WriteIndividualFile's result, which is
                                        // true when the call pruned an old file, started a file
                                        // with a header, or rolled over.
                                        success = success || bufferNotEmpty;
                                        allFileNames = allFileNames + item.FileName + ", ";
                                    }
                                }
                            }
                        }
                    }
                    timeFileWritingAttemptMade = DateTime.Now;
                    // Set before the event fires and the mutex is released, so the FlushBuffers
                    // caller may resume while those still run.
                    this.bufferFlushedEvent.Set();
                    // Trims the trailing separator, for example "a.txt, b.txt, " becomes "a.txt,
                    // b.txt".
                    if (allFileNames != "")
                    {
                        // remove last ", "
                        allFileNames = allFileNames.Remove(allFileNames.Length - 2, 2);
                        EventsHelper.FireEvent<DataLoggerEventArgs>(OnFilesWritten, this, new DataLoggerEventArgs(timeFileWritingAttemptMade, "Data Collection", datalogFolder, allFileNames));
                    }

                    DatalogEngine.ReleaseNamedMutex(iGotMutex);

                    if (success)
                    {
                        TagBool t;
                        // The tag is optional; when present it is set true to signal that files or
                        // their metadata changed.
                        service.Tags.TryFindByName<TagBool>("DL_REPO_CHANGED", out t);
                        if (t != null) t.Value = true;
                    }
                }
                else
                {
                    // Space could not be freed, so nothing is written and the buffers keep their
                    // lines, but the waiting caller is still released.
                    this.bufferFlushedEvent.Set();
                }
            }
        }

        /// <summary>
        /// Appends all queued lines of one item to its file and returns true when metadata changed.
        /// On any exception the streams are closed and false or the flag so far is returned,
        /// without flushing the MetaFile.
        /// </summary>
        private bool WriteIndividualFile(DataLogItem di)
        {
            bool fileNotEmpty = false;

            MetaFile m = this.metaFileDict[di.ID];
            bool metaDataUpdated = false;

            string logLine;
            FileStream outFile = null;
            StreamWriter outWriter = null;

            try
            {
                // first see if any of the finalized files needs removal
                if ((m.FinalizedFiles != null) && (m.FinalizedFiles.Count > 0))
                {
                    DataCollector d;
                    int index;
                    Utilities.GetDataCollectorFromFileName(di.FileName, dataCollectorManagerCopy, out d, out index);
                    if (d   != null)
                    {
                        string outTag;
                        TagDatalog t = d.TagsManager.FindByName(d.DataLogTagName) as TagDatalog;
                        if (t != null)
                        {
                            // Trims by record count: add the records of all finalized files and
                            // the current one, and delete the oldest file if the rest would still
                            // exceed MaxRecords. For example, finalized counts 50, 40, 30 (newest
                            // first) and current 20 give 140; 140 - 30 = 110, so with MaxRecords
                            // 100 the 30-record file is deleted.
                            int recordCount = 0;
                            foreach (IndividualFileInfo i in m.FinalizedFiles)
                            {
                                recordCount += i.recordCount;
                            }
                            recordCount = recordCount + m.CurrentFile.recordCount;
                            // finalized files are sorted newest first: the oldest is the last one
                            if (t.MaxRecords < recordCount - m.FinalizedFiles[m.FinalizedFiles.Count - 1].recordCount)
                            {
                                outTag = Utilities.GetOldestFileForDataCollector(Configuration.DataLogFolder, di.FileName, false);
                                File.Delete(Path.Combine(Configuration.DataLogFolder, outTag));
                                m.FinalizedFiles.RemoveAt(m.FinalizedFiles.Count - 1);
                                m.Flush();
                                metaDataUpdated = true;
                            }
                        }
                    }
                }

                ulong fileSize;

                // Append mode creates the file if absent; a length of 0 marks a fresh file that
                // needs the header line.
                outFile = new FileStream(Path.Combine(datalogFolder, di.FileName), FileMode.Append, FileAccess.Write);
                outWriter = new StreamWriter(outFile);
                fileSize = (ulong)outFile.Length;

                if (fileSize == 0)
                {
                    // fileNotEmpty is true only for a fresh file: it makes the first record open a
                    // new file entry in the MetaFile and set its item names, and is then cleared.
                    fileNotEmpty = true;
                    string tempHeaderLine = Utilities.GetLogFileHeaderLine(di.ItemNames, DatalogEngine.Instance.TagsManager);
                    outWriter.WriteLine(tempHeaderLine);
                    fileSize += (ulong)tempHeaderLine.Length;
                    metaDataUpdated = true;
                }
                else
                {
                    fileNotEmpty = false;
                }

                for (int i = di.ValueCount; i > 0; i--)
                {
                    logLine = di.RemoveItem();
                    // Sizes count the characters of each line without the line break. A line is
                    // written only while the running total stays below MaxFileSizeInKB * 1024,
                    // which is 65,536 for 64.
                    fileSize += (ulong)logLine.Length;
                    if (fileSize < (ulong)(Configuration.Instance.Datalogger.MaxFileSizeInKB * 1024))
                    {
                        outWriter.WriteLine(logLine);
                        // The first comma-separated field of each line is parsed as the record
                        // time.
                        m.AddNewRecord(fileNotEmpty, DateTime.Parse(logLine.Split(',')[0]));
                        if (fileNotEmpty)
                        {
                            if (m != null)
                                m.SetLogItems(Utilities.GetLogTagNamesFromHeaderLine(di.ItemNames));
                            fileNotEmpty = false;
                        }
                    }
                    else
                    {
                        // Rollover: close the full file, increase the collector's
                        // LastBackedUpIndex, rename the file to the backup name GetNextOldFileName
                        // gives for that index, and record it as finalized.
                        outWriter.Flush();
                        outWriter.Close();
                        outFile.Close();
                        currentFiles[di.ID].LastBackedUpIndex = currentFiles[di.ID].LastBackedUpIndex + 1;
                        string sourceFileName = Path.Combine(datalogFolder, di.FileName);
                        string destFileName = Path.Combine(datalogFolder, Utilities.GetNextOldFileName(di.FileName, currentFiles[di.ID].LastBackedUpIndex));
                        try
                        {
                            File.Move(sourceFileName, destFileName);
                            if (m != null)
                                m.AddFinalizedFile(currentFiles[di.ID].LastBackedUpIndex);
                        }
                        catch (Exception)
                        {
                            // If the rename fails, delete the collector's oldest file, drop it
                            // from the MetaFile and retry the rename once; a second failure goes
                            // to the outer catch.
                            string f = Path.Combine(datalogFolder, Utilities.GetOldestFileForDataCollector(datalogFolder, di.FileName, false));
                            File.Delete(f);
                            DataCollector d;
                            int index;
                            Utilities.GetDataCollectorFromFileName(f, dataCollectorManagerCopy, out d, out index);
                            if (m != null)
                                m.RemoveFinalizedFile(index);
                            File.Move(sourceFileName, destFileName);
                            if (m != null)
                                m.AddFinalizedFile(currentFiles[di.ID].LastBackedUpIndex);
                        }
                        // Starts a fresh file with the header and the line that did not fit,
                        // opening a new MetaFile entry for it.
                        outFile = new FileStream(Path.Combine(datalogFolder, di.FileName), FileMode.Append, FileAccess.Write);
                        outWriter = new StreamWriter(outFile);
                        fileSize = 0;
                        string tempHeaderLine = Utilities.GetLogFileHeaderLine(di.ItemNames, DatalogEngine.Instance.TagsManager);
                        outWriter.WriteLine(tempHeaderLine);
                        fileSize += (ulong)tempHeaderLine.Length;
                        outWriter.WriteLine(logLine);
                        fileSize += (ulong)logLine.Length;
                        if (m != null)
                        {
                            m.SetLogItems(Utilities.GetLogTagNamesFromHeaderLine(di.ItemNames));
                            m.AddNewRecord(true, DateTime.Parse(logLine.Split(',')[0]));
                        }
                        metaDataUpdated = true;
                    }
                }

                // The writer is flushed and the MetaFile saved once per call, after all queued
                // lines are handled.
                outWriter.Flush();
                outWriter.Close();
                outFile.Close();
                if (m != null)
                    m.Flush();
            }
            catch (Exception)
            {
                if (outWriter != null)
                    outWriter.Close();   // writes the lines already taken from the buffer
                if (outFile != null)
                    outFile.Close();
            }
            return metaDataUpdated;
        }


        /// <summary>
        /// Runs from the constructor and does nothing unless the named mutex was obtained. It
        /// rebuilds the static currentFiles from each collector's _metadata.txt file. It then
        /// deletes every file in the folder except the audit log and any file whose base name, with
        /// spaces changed to underscores, starts with an active file's base name; for example,
        /// Line1.txt keeps Line1_bk3.txt.
        /// </summary>
        public void PreStartCleanUp(DataCollectorManager dm)
        {
            bool iGotMutex = DatalogEngine.WaitForNamedMutex();

            if (iGotMutex)
            {
                currentFiles.Clear();
                foreach (DataCollector d in dm)
                {
                    // Collectors without a metadata file get no currentFiles entry, so their files
                    // count as deletable below unless another active name is a prefix of them.
                    string metaDataFileName = Path.Combine(Configuration.DataLogFolder ,d.DataLogTagName + "_metadata.txt");
                    if (File.Exists(metaDataFileName))
                    {
                        currentFiles.Add(d.ID, new ActiveFileInfo(d.FileName));
                        using (StreamReader metaFileReader = new StreamReader(metaDataFileName))
                        {
                            // metaDataFileName is fixed!
                            metaFileReader.ReadLine();
                            metaFileReader.ReadLine();
                            string line = null;
                            string[] strings;

                            // After the two skipped lines, each line's second comma field is a
                            // backup index; the first positive one is kept, or, if none is
                            // positive, the last line's value.
                            while ((line = metaFileReader.ReadLine()) != null)
                            {
                                strings = line.Split(',');
                                currentFiles[d.ID].LastBackedUpIndex = int.Parse(strings[1]);
                                // this is the last incomplete file that needs filling
                                if (currentFiles[d.ID].LastBackedUpIndex > 0)
                                    break;
                            }
                            metaFileReader.Close();
                        }
                    }
                }
                // now delete all files that are not marked in metaData
                string[] files = Directory.GetFiles(datalogFolder, "*.*");
                if ((files != null) && (files.Length > 0))
                {
                    service.Logger.Debug(string.Format("DL: Started determining which files should be deleted @ {0}", DateTime.Now.ToLongTimeString()));
                    foreach (string s in files)
                    {
                        bool ok2Delete = Path.GetFileName(s) != LogFile.LOG_FILENAME;   // keep the audit log
                        string temp = Path.GetFileNameWithoutExtension(s).Replace(' ', '_');
                        foreach (ActiveFileInfo a in currentFiles.Values)
                        {
                            if (temp.StartsWith(Path.GetFileNameWithoutExtension(a.FileName)))
                            {
                                ok2Delete = false;
                                break;
                            }
                        }
                        if (ok2Delete)
                        {
                            File.Delete(s);
                        }
                    }
                    service.Logger.Debug(string.Format("DL: Finished determining which files should be deleted @ {0}", DateTime.Now.ToLongTimeString()));
                }

                DatalogEngine.ReleaseNamedMutex(iGotMutex);
            }

        }

        #endregion
    }
}
