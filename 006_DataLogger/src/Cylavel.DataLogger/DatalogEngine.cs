using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using Cylavel.Common;
using Cylavel.Common.Trigger;
using Cylavel.Library;
using Cylavel.Tags;

namespace Cylavel.DataLogger
{
    #region DASUpload class

    /// <summary>
    /// Helper class to perform DAS Upload
    /// </summary>
    class DASUpload
    {
        #region variables
        private bool cancelUpload = false;
        private DateTime uploadFrom = DateTime.MinValue;
        private DateTime uploadTo = DateTime.MaxValue;

        private static DASUpload _instance = null;
        private ICylavelService service = null;
        #endregion

        #region Properties

        #endregion

        #region Public methods
        /// <summary>
        /// The service given on the first call is kept for the life of the process. Later calls,
        /// including after an engine restart, ignore their argument.
        /// </summary>
        public static DASUpload GetInstance(ICylavelService service)
        {
            if (_instance == null)
            {
                _instance = new DASUpload(service);
            }
            return _instance;
        }
        #endregion

        #region Private implementation
        #region Constructor
        private DASUpload(ICylavelService service)
        {
            this.service = service;
        }
        #endregion

        #region Misc methods
        public void ProcessCommand(string command)
        {
            string uploadStateCurrentValue = DatalogEngine.TagDASUploadState.ValueStr;
            string newUploadState = uploadStateCurrentValue;

            switch (command)
            {
                case DatalogEngine.DAS_UPLOAD_COMMAND_NONE:
                    break;
                case DatalogEngine.DAS_UPLOAD_COMMAND_UPLOAD:
                case DatalogEngine.DAS_UPLOAD_COMMAND_UPLOAD_SINCE_LAST:
                case DatalogEngine.DAS_UPLOAD_COMMAND_UPLOAD_ALL_SINCE_T1:
                case DatalogEngine.DAS_UPLOAD_COMMAND_UPLOAD_ALL_BETWEEN_T1_AND_T2:
                    // Upload commands act only from IDLE. A repeated UPLOAD while uploading is
                    // ignored, and so is one after SUCCESS, FAILED or NO_ROOM, until a CANCEL has
                    // brought the state back to IDLE.
                    if (uploadStateCurrentValue == DatalogEngine.DAS_UPLOAD_STATE_IDLE)
                    {
                        // The window is set before the space check, so a NO_ROOM result still
                        // leaves the window of the refused command in place until the next upload
                        // command.
                        SetUploadTimeWindow(command);
                        if (IsEnoughSpaceAvailable())
                        {
                            newUploadState = DatalogEngine.DAS_UPLOAD_STATE_UPLOADING;
                            // uploadStateCurrentValue gets the same value, so the write at the end
                            // of this method is skipped. That write cannot overwrite a SUCCESS or
                            // FAILED result that a fast upload thread has already stored.
                            DatalogEngine.TagDASUploadState.ValueStr = uploadStateCurrentValue = newUploadState;   // before the upload thread can write its result
                            Thread thrd = new Thread(new ThreadStart(PerformUpload));
                            thrd.Start();
                        }
                        else
                        {
                            newUploadState = DatalogEngine.DAS_UPLOAD_STATE_NO_ROOM;
                        }
                    }
                    break;
                case DatalogEngine.DAS_UPLOAD_COMMAND_CANCEL:
                    // CANCEL while uploading only raises the flag and reports IDLE at once. The
                    // upload thread stops at its next checkpoint, and because a cancelled run
                    // without an exception writes no state, IDLE is kept.
                    switch (uploadStateCurrentValue)
                    {
                        case DatalogEngine.DAS_UPLOAD_STATE_UPLOADING:
                            CancelUpload();
                            newUploadState = DatalogEngine.DAS_UPLOAD_STATE_IDLE;
                            break;
                        case DatalogEngine.DAS_UPLOAD_STATE_SUCCESS:
                            newUploadState = DatalogEngine.DAS_UPLOAD_STATE_IDLE;
                            break;
                        case DatalogEngine.DAS_UPLOAD_STATE_FAILED:
                            newUploadState = DatalogEngine.DAS_UPLOAD_STATE_IDLE;
                            break;
                        case DatalogEngine.DAS_UPLOAD_STATE_NO_ROOM:
                            newUploadState = DatalogEngine.DAS_UPLOAD_STATE_IDLE;
                            break;
                    }
                    break;
            }

            // The tag is written only on a real change, so NONE, and commands ignored in the
            // current state, raise no tag update.
            if (newUploadState != uploadStateCurrentValue)
            {
                DatalogEngine.TagDASUploadState.ValueStr = newUploadState;
            }
        }

        /// <summary>
        /// Sets the time window of the rows to upload from the command UsbDasDownloadScreen sends.
        /// </summary>
        private void SetUploadTimeWindow(string command)
        {
            // Both bounds are reset first, so a T1/T2 window from an earlier command never carries
            // over. Plain UPLOAD therefore takes every row.
            uploadFrom = DateTime.MinValue;
            uploadTo = DateTime.MaxValue;
            switch (command)
            {
                case DatalogEngine.DAS_UPLOAD_COMMAND_UPLOAD_SINCE_LAST:
                    // When a tag is missing or its text does not parse, the bound falls back to
                    // MinValue or MaxValue, which means no limit on that side.
                    uploadFrom = ReadTimeTag("DL_LAST_DOWNLOAD_TIME", DateTime.MinValue);
                    break;
                case DatalogEngine.DAS_UPLOAD_COMMAND_UPLOAD_ALL_SINCE_T1:
                    uploadFrom = ReadTimeTag("DL_DAS_DOWNLOAD_FROM", DateTime.MinValue);
                    break;
                case DatalogEngine.DAS_UPLOAD_COMMAND_UPLOAD_ALL_BETWEEN_T1_AND_T2:
                    uploadFrom = ReadTimeTag("DL_DAS_DOWNLOAD_T1", DateTime.MinValue);
                    uploadTo = ReadTimeTag("DL_DAS_DOWNLOAD_T2", DateTime.MaxValue);
                    break;
            }
        }

        private DateTime ReadTimeTag(string tagName, DateTime fallback)
        {
            ITag tag;
            DateTime time;
            service.Tags.TryFindByName(tagName, out tag);
            // TryParse uses the current culture. That is the same culture ToString uses when
            // DL_LAST_DOWNLOAD_TIME is written after an upload, so that value reads back.
            return (tag != null && DateTime.TryParse(tag.ValueStr, out time)) ? time : fallback;
        }

        private FileInfo[] GetFilesToCopy(string path, string pattern)
        {
            /* 
             * Get the list of files in the directory owned by the application and determine its total size
             * This will give us the file(s) to copy into the USB Storage.
             */
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            return dirInfo.GetFiles(pattern);
        }

        private bool IsEnoughSpaceAvailable()
        {
            service.Logger.Debug(string.Format("DL: Started determining if enough space is available @ {0}", DateTime.Now.ToLongTimeString()));


            /*
             * Calculate the total size of files to be copied.
            */
            ulong filesSize = 0;
            FileInfo[] files = GetFilesToCopy(Configuration.DataLogFolder, "*.txt");
            foreach (FileInfo info in files)
            {
                // The sum covers every .txt file in the log folder, metadata files included, so it
                // measures the inputs rather than the combined output.
                filesSize += (ulong)info.Length;
            }

            service.Logger.Debug(string.Format("DL: Finished determining if enough space is available @ {0}", DateTime.Now.ToLongTimeString()));

            // Get the available free space on the USB and see if it enough to copy the files.
            return DataLogger.Utilities.IsEnoughDiskSpaceAvailable(service.Platform, Configuration.UsbFolder, filesSize);
        }

        private void PerformUpload()
        {
            // for internal use only
            bool success = false;
            // success is set only when every file was processed without a cancel. result turns
            // false only on an exception. A cancelled run without an exception leaves both as they
            // are, and no state is written.
            bool result = true;

            // reset
            cancelUpload = false;

            // This returns false if Initialize has not yet created the mutex, or if it is not
            // acquired within DATALOG_MUTEX_TIMEOUT (5000 ms). In that case the upload reports
            // FAILED without touching any file.
            bool mutexSignalReceived = DatalogEngine.WaitForNamedMutex();

            if (mutexSignalReceived)
            {
                try
                {
                    /*
                     * 1. Create a folder named DL_MMDDYY_HHMMSS w.r.t. the current system time in the USB
                     */
                    DateTime uploadStartTime = DateTime.Now;
                    // The name has one-second resolution: month, day, two-digit year, then 24-hour
                    // time. A second upload started in the same second reuses the folder, and each
                    // output file in it is recreated because append is false.
                    string time = uploadStartTime.ToString("MMddyy_HHmmss");
                    string folderName = "DL_" + time;
                    string outputFolderPath = System.IO.Path.Combine(Configuration.UsbFolder, folderName);

                    if (Directory.Exists(outputFolderPath) == false)
                    {
                        Directory.CreateDirectory(outputFolderPath);
                    }

                    // for each output file
                    DirectoryInfo dirInfo = new DirectoryInfo(Configuration.DataLogFolder);
                    FileInfo[] metaFileInfoArr = dirInfo.GetFiles("*_metadata.txt");

                    foreach (FileInfo metaFileInfo in metaFileInfoArr)
                    {
                        // Cancel is checked between output files, while reading metadata lines,
                        // between data files and after each row. Files already written stay in the
                        // USB folder.
                        if (cancelUpload) break;

                        /*
                         * 2. Create a file in the folder created in step 1 with the output file name
                         */
                        string outputFileName = metaFileInfo.Name.Substring(0, metaFileInfo.Name.IndexOf("_metadata", 0)) + ".txt";

                        // metafile
                        string metaFilePath = Path.Combine(Configuration.DataLogFolder, metaFileInfo.Name);
                        string inMetaLine = null;

                        // data buffer file
                        string dataFilePath = null;
                        string inLine = null;

                        // data to be written to output buffer file
                        string headerLine = null;
                        string dataLine = null;
                        StringBuilder outLine = new StringBuilder();
                        bool outputLineModified = false;

                        #region See if we need to rotate
                        string metaHeaderLastLine = null;
                        // These defaults matter only when the metadata file has vanished since the
                        // directory listing. In that case the whole entry is skipped.
                        int configMaxRecordsBeforeRotate = int.MaxValue;
                        int actualMaxRecords = int.MaxValue;
                        int numRecordsOver = 0;
                        bool lineRecordOver = false;
                        bool ignoreCurrentLine = false;
                        TagDatalog tagDataLog = null;
                        #endregion

                        #region See if we need to remove the time stamp and/or the first column
                        // The lookup runs once per output file. If either tag is missing or of
                        // another type, the first dereference below throws and the upload ends as
                        // FAILED.
                        TagBool tagIncludeUniversalTime = service.Tags.FindByName("DL_INCLUDE_UNIVERSAL_TIME") as TagBool;
                        TagEnum tagTimeFormat = service.Tags.FindByName("DL_TIME_FORMAT") as TagEnum;
                        #endregion

                        // There is one stack per output file. Data files are pushed in metadata
                        // order and popped in reverse, so the last listed data file is written
                        // first.
                        Stack <string> commitOrder = new Stack<string>();

                        if (File.Exists(metaFilePath))
                        {
                            using (StreamReader metaFileReader = new StreamReader(metaFilePath))
                            {
                                /*
                                 * 3. Read the metafile of the input file. The input file will have the comma separated list of 
                                 *    items logged.
                                 */
                                metaFileReader.ReadLine();
                                // The first metadata line is skipped. The first comma field of the
                                // second line is the configured record count before rotation, and
                                // int.Parse throws on a missing or non-numeric value, which fails
                                // the upload. Every later line names one data file.
                                metaHeaderLastLine = metaFileReader.ReadLine();
                                configMaxRecordsBeforeRotate = int.Parse(metaHeaderLastLine.Split(',')[0].Trim());

                                // Look up for a tag, if it exists we have an overridden value for rotation, otherwise use the config fallback
                                service.Tags.TryFindByName<Cylavel.Tags.TagDatalog>(metaFileInfo.Name.Substring(0, metaFileInfo.Name.IndexOf("_metadata", 0)), out tagDataLog);

                                // A TagDatalog whose name equals the metadata file prefix
                                // overrides the configured count with its MaxRecords.
                                actualMaxRecords = tagDataLog != null ? tagDataLog.MaxRecords : configMaxRecordsBeforeRotate;

                                commitOrder.Clear();
                                while ((inMetaLine = metaFileReader.ReadLine()) != null)
                                {
                                    if (cancelUpload) break;

                                    commitOrder.Push(inMetaLine);
                                }

                                metaFileReader.Close();
                            }

                            service.Logger.Debug(string.Format("DL: Started writing output File {0} @ {1}", outputFileName, DateTime.Now.ToLongTimeString()));

                            using (StreamWriter outputWriter = new StreamWriter(System.IO.Path.Combine(outputFolderPath, outputFileName), false))
                            {
                                // Pop the data selection files in the chronological order in which they were logged
                                while (commitOrder.Count > 0)
                                {
                                    if (cancelUpload) break;

                                    inMetaLine = commitOrder.Pop();

                                    // The first comma field of a metadata line, with spaces
                                    // replaced by underscores, names the data file. For example,
                                    // "Batch 7,..." maps to "Batch_7.txt". A data file that no
                                    // longer exists is skipped without error.
                                    dataFilePath = Path.Combine(Configuration.DataLogFolder, inMetaLine.Split(',')[0].Replace(" ", "_") + ".txt");

                                    if (File.Exists(dataFilePath))
                                    {
                                        service.Logger.Debug(string.Format("DL: Started processing Data File {0} @ {1}", dataFilePath, DateTime.Now.ToLongTimeString()));

                                        using (StreamReader dataFileReader = new StreamReader(dataFilePath))
                                        {
                                            /*
                                            * 4. Open the input file and output buffer file for reading and writing respectively.
                                            */
                                            headerLine = dataFileReader.ReadLine();

                                            /*
                                             * 5. If the output buffer file is empty, write the first line (headers) from the input file
                                             *    into it and move on to the next line in the input file. If its not blank, go to the 
                                             *    next step. (while rotatiing) Jump the difference between actualMaxRecords - configMaxRecordsBeforeRotate
                                             */
                                            if (outputWriter.BaseStream.Length == 0)
                                            {
                                                // The header is written only while the output is
                                                // still empty. Every later data file's first line is
                                                // read and discarded, so a combined file has one
                                                // header.
                                                headerLine = Utility.GetHeaderLineWithHMILabels(headerLine, ',', service.Tags);

                                                // if tagIncludeUniversalTime is false, then remove the second element
                                                if (!tagIncludeUniversalTime.Value)
                                                {
                                                    // Column index 1 is dropped. For example,
                                                    // "Time,UTC,Temp" becomes "Time,Temp". The same
                                                    // column is removed from each row below, so headers
                                                    // and rows stay aligned.
                                                    string[] arr = headerLine.Split(',');
                                                    headerLine = "";
                                                    for (int k = 0; k < arr.Length; ++k)
                                                    {
                                                        if (k == 1)
                                                            continue;

                                                        headerLine = headerLine + arr[k];
                                                        if (k != arr.Length - 1)
                                                            headerLine = headerLine + ',';
                                                    }
                                                }

                                                outputWriter.WriteLine(headerLine);
                                                // Without this flush the header would still sit in
                                                // the writer's buffer. BaseStream.Length would stay
                                                // 0, and the next data file's header would be
                                                // written again.
                                                outputWriter.Flush();

                                            }

                                            /*
                                             * Skip the oldest records if the user has specified to rotate after fewer records than configured,
                                             * counting the skipped records in numRecordsOver.
                                             */
                                            while ((dataLine = dataFileReader.ReadLine()) != null)
                                            {
                                                ignoreCurrentLine = false;
                                                // numRecordsOver lives per output file, so the skip
                                                // spans all its data files in pop order. With a
                                                // configured 1000 and a MaxRecords of 600, the first
                                                // 400 rows are dropped. When MaxRecords is not
                                                // smaller, nothing is skipped.
                                                if (actualMaxRecords < configMaxRecordsBeforeRotate)
                                                {
                                                    if (numRecordsOver < configMaxRecordsBeforeRotate - actualMaxRecords)
                                                    {
                                                        ignoreCurrentLine = true;
                                                        numRecordsOver++;
                                                    }
                                                }

                                                // Rows already skipped for rotation still count
                                                // toward the skip and are never parsed. When the
                                                // window is unbounded on both sides, timestamps are
                                                // not parsed at all.
                                                if (ignoreCurrentLine == false && (uploadFrom != DateTime.MinValue || uploadTo != DateTime.MaxValue))
                                                {
                                                    // Both bounds are inclusive. A first column that
                                                    // DateTime.Parse cannot read throws and ends the
                                                    // upload as FAILED.
                                                    DateTime rowTime = DateTime.Parse(dataLine.Split(',')[0]);
                                                    ignoreCurrentLine = rowTime < uploadFrom || rowTime > uploadTo;
                                                }

                                                if (ignoreCurrentLine == false)
                                                {
                                                    outLine.Length = 0;

                                                    outputLineModified = false;
                                                    /*
                                                     * if the TagStatusTimeIncludeUniversalTime is false, then I have two fields that are double sub fields of DateTime, namely Relative Time
                                                     * (column 1) and Universal Time (column 2), removed Universal Time i.e. the second element. The following code takes care of that.
                                                     */
                                                    if (!tagIncludeUniversalTime.Value || tagTimeFormat.ValueStr.Equals("24HOUR"))
                                                    {
                                                        string[] parts = dataLine.Split(',');

                                                        // if the TagStatusTimeFormat is set to 24 HOUR, then convert the AM and PM to 24 hour times for subsequent processing
                                                        if (tagTimeFormat.ValueStr.Equals("24HOUR"))
                                                        {
                                                            // Column 0 is always converted in 24HOUR mode.
                                                            // Column 1 is converted only when it is kept, since
                                                            // it is dropped otherwise.
                                                            parts[0] = Utility.ConvertTo24HourDateTime(parts[0]);

                                                            if (tagIncludeUniversalTime.Value)
                                                            {
                                                                parts[1] = Utility.ConvertTo24HourDateTime(parts[1]);
                                                            }
                                                        }

                                                        for (int i = 0; i < parts.Length; ++i)
                                                        {
                                                            // This is true only for column index 1 when
                                                            // universal time is excluded. Every other column is
                                                            // copied in its original order.
                                                            lineRecordOver = (i == 1 && !tagIncludeUniversalTime.Value == true ? true : false);
                                                            if (lineRecordOver == false)
                                                            {
                                                                outLine.Append(parts[i]);
                                                                if (i != parts.Length - 1)
                                                                    outLine.Append(',');
                                                            }
                                                        }

                                                        outputLineModified = true;
                                                    }

                                                    // A row that needs neither change is copied exactly
                                                    // as read.
                                                    if (outputLineModified)
                                                        outputWriter.WriteLine(outLine);
                                                    else
                                                        outputWriter.WriteLine(dataLine);
                                                }

                                                if (cancelUpload) break;
                                            }

                                            dataFileReader.Close();
                                        }

                                        service.Logger.Debug(string.Format("DL: Finished processing Data File {0} @ {1}", dataFilePath, DateTime.Now.ToLongTimeString()));
                                    }
                                }

                                outputWriter.Close();
                            }

                            service.Logger.Debug(string.Format("DL: Finished writing output File {0} @ {1}", outputFileName, DateTime.Now.ToLongTimeString()));
                        }
                    }

                    // DL_LAST_DOWNLOAD_TIME takes the upload start time, not the end. Rows logged
                    // during the upload then fall inside the next "since last" window. A cancelled
                    // run leaves it unchanged.
                    if (!cancelUpload)
                    {
                        success = true;

                        ITag lastDownloadTime;
                        if (service.Tags.TryFindByName("DL_LAST_DOWNLOAD_TIME", out lastDownloadTime))
                            lastDownloadTime.ValueStr = uploadStartTime.ToString();
                    }
                }
                catch
                {
                    // Any exception in folder creation, parsing or writing turns into FAILED.
                    // Partial output files stay on the USB.
                    result = false;
                }

                if (success)
                {
                    DatalogEngine.TagDASUploadState.ValueStr = DatalogEngine.DAS_UPLOAD_STATE_SUCCESS;
                }
                else if (!result)
                {
                    DatalogEngine.TagDASUploadState.ValueStr = DatalogEngine.DAS_UPLOAD_STATE_FAILED;
                }

                // The mutex is released only when it was acquired, and only after the final state
                // has been written.
                DatalogEngine.ReleaseNamedMutex(mutexSignalReceived);
            }
            else
            {
                DatalogEngine.TagDASUploadState.ValueStr = DatalogEngine.DAS_UPLOAD_STATE_FAILED;
            }
        }

        private void CancelUpload()
        {
            cancelUpload = true;
        }
        #endregion
        #endregion
    }
    #endregion

    #region ActiveFileInfo Class
    /// <summary>
    /// Class that holds the output items for a profile.
    /// </summary>
    internal class ActiveFileInfo
    {
        #region Properties
        /// <summary>
        /// The file name of the output file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Indicates the last row index of the input file written to the output buffer.
        /// </summary>
        public int LastBackedUpIndex { get; set; }
        #endregion

        #region CTORs
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName">The file name of the output file</param>
        public ActiveFileInfo(string fileName)
        {
            this.FileName = fileName;

            this.LastBackedUpIndex = 0;
        }
        #endregion
    }
    #endregion

    public class DatalogEngine
    {
        #region Private Constants
        /// <summary>
        /// Timer wakes up every these many since the creation of the timer the first time.
        /// </summary>
        private const int TIMER_INITIAL_INTERVAL = 60000;

        /// <summary>
        /// Timer checks for event after these many msec again.
        /// </summary>
        private const int TIMER_PERIOD = 250;

        /// <summary>
        /// Wait for thread termination max for these many msec.
        /// If its not terminated in that much time, OpenNETCF.Threading.Thread.Terminate() doesn't
        /// seem to work.
        /// </summary>
        private const int MAX_WAIT_FOR_THREAD_TERMINATION_MS = 2000;
        #endregion

        #region Public Constants
        public enum ENGINE_STATE
        {
            IDLE = 0, RUNNING, PAUSED, STOPPED
        };

        public const string FLUSHING_STATE_IDLE = "IDLE";
        public const string FLUSHING_STATE_REQUEST_FLUSH = "REQUEST_FLUSH";
        public const string FLUSHING_STATE_FLUSHING = "FLUSHING";

        /* DAS Upload Tag Commands */
        public const string DAS_UPLOAD_COMMAND_NONE = "NONE";
        public const string DAS_UPLOAD_COMMAND_UPLOAD = "UPLOAD";
        public const string DAS_UPLOAD_COMMAND_CANCEL = "CANCEL";
        public const string DAS_UPLOAD_COMMAND_UPLOAD_SINCE_LAST = "UPLOAD_SINCE_LAST";
        public const string DAS_UPLOAD_COMMAND_UPLOAD_ALL_SINCE_T1 = "UPLOAD_ALL_SINCE_T1";
        public const string DAS_UPLOAD_COMMAND_UPLOAD_ALL_BETWEEN_T1_AND_T2 = "UPLOAD_ALL_BETWEEN_T1_AND_T2";

        /* DAS Upload States */
        public const string DAS_UPLOAD_STATE_IDLE = "IDLE";
        public const string DAS_UPLOAD_STATE_UPLOADING = "UPLOADING";
        public const string DAS_UPLOAD_STATE_SUCCESS = "SUCCESS";
        public const string DAS_UPLOAD_STATE_FAILED = "FAILED";
        public const string DAS_UPLOAD_STATE_NO_ROOM = "NO_ROOM";
        #endregion

        #region Private Readonly Constants
        #endregion

        #region Public Readonly Constants
        /// <summary>
        /// Timer wakes up every these many since the creation of the timer the first time.
        /// </summary>
        private const int MODIFICATION_TIMER_INITIAL_INTERVAL = 60000;

        /// <summary>
        /// Timer checks for event after these many msec again.
        /// </summary>
        private const int MODIFICATION_TIMER_PERIOD = 10000;
        #endregion

        #region Private Variables
        private static DatalogEngine _instance = null;
        private static DataCollectorManager dataCollectorManagerMaster = null;
        private DataCollectorManager dataCollectorManagerCopy = null;
        private ENGINE_STATE state;
        private ENGINE_STATE previousState;
        private DataLogger dataLogger = null;
        private Timer timer = null;
        private EventWaitHandle serviceEngineEvent = null;
        private Thread serviceThread = null;
        private ICylavelService service = null;
        private static ITag tagDatalogLastFlushed = null;
        private static ITag tagDatalogFlush = null;
        /* added for DAS Upload */
        private static ITag tagDASUploadControl = null;
        private static ITag tagDASUploadState = null;

        // Task to perform Upload
        private DASUpload dasUploadTask;

        /* used to time modification on datalogger definition s.t. buffer doesn't contain two or more rows of headers */
        private Queue<DataCollector> modificationQueue = null;
        private Timer modificationUpdateTimer = null;

        /* Used as a signaling mechanism to block DL_FLUSH (commit to file system) if the data logger engine is in the
         * process of writing contents of the data log buffers to file.
         */
        public const int DATALOG_MUTEX_TIMEOUT = 5000;
        public const string DATALOG_MUTEX_NAME = "{3F9524A2-2D7D-4872-9C61-447E04D09B24}";
        #endregion

        #region public variables
        /// <summary>
        /// This is null until the first Initialize. Until then WaitForNamedMutex returns false and
        /// every upload fails.
        /// </summary>
        private static OpenNETCF.Threading.NamedMutex datalogMutex = null;
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the singleton DatalogEngine instance.
        /// </summary>
        public static DatalogEngine Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Gets the state of the datalogger engine.
        /// </summary>
        public ENGINE_STATE State
        {
            get { return state; }
        }

        /// <summary>
        /// Gets the tags manager.
        /// </summary>
        public ITagsManager TagsManager
        {
            get 
            {
                if (service != null)
                {
                    return service.Tags;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the last flushed timestamp of the log data.
        /// </summary>
        public static ITag TagDatalogLastFlushed
        {
            get { return tagDatalogLastFlushed; }
        }

        /// <summary>
        /// Gets the tag used to request for immediate flush of log buffers to output file.
        /// </summary>
        public static ITag TagDatalogFlush
        {
            get { return tagDatalogFlush; }
        }

        /// <summary>
        /// Gets the tag to control DAS upload.
        /// </summary>
        public static ITag TagDASUploadControl
        {
            get { return tagDASUploadControl; }
        }

        /// <summary>
        /// Gets the tag that stores current state of DAS uplaod.
        /// </summary>
        public static ITag TagDASUploadState
        {
            get { return tagDASUploadState; }
        }
        #endregion

        #region The singleton method
        /// <summary>
        /// Gets the singleton instance of the datalogger engine.
        /// </summary>
        /// <param name="service">Service that provides the tags, logger and platform.</param>
        /// <returns>DatalogEngine instance</returns>
        public static DatalogEngine GetInstance(ICylavelService service)
        {
            if (_instance == null)
            {
                DatalogEngine engine = new DatalogEngine(service);
                _instance = engine;
            }

            return _instance;
        }
        #endregion

        #region Private CTOR
        /// <summary>
        /// This guards dataCollectorManagerCopy. Every loop over the copy, and every rebuild of it,
        /// takes this lock.
        /// </summary>
        readonly object lockDataCollector = new object();
        private DatalogEngine(ICylavelService service)
        {
            this.service = service;

            // We start the engine in the next iteration of Service()
            previousState = ENGINE_STATE.IDLE;
            // state already defaults to IDLE (0), so this is a no-op. IDLE makes the first Service
            // pass call Initialize.
            SetState(ENGINE_STATE.IDLE);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Starts the data logger engine.
        /// </summary>
        public void Start()
        {
            /* 
             * If the engine has never started, create the thread and indicate that it has started
             * for the first time
             */
            if (state == ENGINE_STATE.IDLE)
            {
                // Start acts only from IDLE, so it is ignored while running, paused or stopped.
                // The event is created before the thread, which waits on it at once.
                serviceEngineEvent = new AutoResetEvent(false);

                serviceThread = new Thread(Service);
                serviceThread.Name = "Event Engine Service Thread";
                serviceThread.Start();
                // The AutoResetEvent stays signalled if the thread has not reached WaitOne yet, so
                // this first wake is not lost. That wake runs Initialize.
                serviceEngineEvent.Set();
            }
        }

        /// <summary>
        /// Pauses the data logger engine.
        /// </summary>
        public void Pause()
        {
            // Buffers are flushed before the state changes. While paused, the service loop skips
            // collection, but the timer keeps calling dataLogger.Service.
            if (state == ENGINE_STATE.RUNNING)
            {
                // flush already collected data first
                dataLogger.FlushBuffers();

                // engine is paused
                SetState(ENGINE_STATE.PAUSED);
            }
        }

        /// <summary>
        /// Resumes the data logger engine.
        /// </summary>
        public void Resume()
        {
            if (state == ENGINE_STATE.PAUSED)
            {
                // we want the datalogger engine to pick up the trigger values for triggers when it resumes again
                UpdateAllTriggerTagValues(true);

                // resume logging
                SetState(ENGINE_STATE.RUNNING);
            }
        }

        /// <summary>
        /// Stops the data logger engine.
        /// </summary>
        public void Stop()
        {
            // STOPPED is set before Terminate, so the service thread returns on the wake Terminate
            // gives it instead of collecting again.
            if (state == ENGINE_STATE.RUNNING || state == ENGINE_STATE.PAUSED)
            {
                SetState(ENGINE_STATE.STOPPED);
                Terminate();
            }
        }

        public static bool WaitForNamedMutex()
        {
            bool mutexSignalReceived = false;
            if (datalogMutex != null)
            {
                // A negative result covers both a timeout and a mutex that does not exist yet.
                // Callers must pass it to ReleaseNamedMutex unchanged.
                mutexSignalReceived = datalogMutex.WaitOne(DATALOG_MUTEX_TIMEOUT, false);
            }

            return mutexSignalReceived;
        }

        public static void ReleaseNamedMutex(bool mutexSignalReceived)
        {
            if (mutexSignalReceived == true && datalogMutex != null)
            {
                datalogMutex.ReleaseMutex();
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// This runs on a thread-pool thread. The timer first fires TIMER_INITIAL_INTERVAL (60 s)
        /// after Initialize and then every 250 ms. Before that, only trigger changes wake the
        /// service thread.
        /// </summary>
        private void OnTimerElapsed(object t)
        {
            serviceEngineEvent.Set();

            // call the service methods in dataLogger here.
            dataLogger.Service();
        }

        #region Tag Event Handlers
        private void OnCreateTag(object sender, TagEventArgs e)
        {
            TagDatalog tag = e.Tag as TagDatalog;
            if (tag != null)
            {
                // Only TagDatalog tags get a collector. The trigger value is read with
                // initialValue true before subscribing, so the current value is taken as a
                // baseline.
                DataCollector dataCollector = new DataCollector(service.Tags, tag.Name);

                // this update is needed because it reads the initial value
                TagTriggerEvent triggerEvent = dataCollector.TriggeredEvent as TagTriggerEvent;
                if (triggerEvent != null)
                {
                    triggerEvent.UpdateTriggerTagValue(service.Tags[triggerEvent.TagName].ValueStr, true);
                }

                dataCollector.OnTagChangeEvent += OnDataCollectorTagChange;
                // Adding to the master raises OnModificationEvent, which rebuilds the copy the
                // service loop iterates.
                dataCollectorManagerMaster.Add(dataCollector);

                dataLogger.AddNewLogItem(dataCollector);
                
                // add new column that will capture time at which the data log tag was re-configured.
                dataLogger.AddNewMetaFile(dataCollector);
            }
        }

        private void OnDeleteTag(object sender, TagEventArgs e)
        {
            List<DataCollector> removeCollectors = new List<DataCollector>();

            DataCollector.TagSource type;

            // The copy is iterated under the lock while removals are only collected, because
            // removing from the master rebuilds the copy.
            lock(lockDataCollector)
            foreach (DataCollector dataCollector in dataCollectorManagerCopy)
            {
                type = DataCollector.Utilities.DetermineTagType(e.Tag.Name, dataCollector);
                switch( type )
                {
                    case DataCollector.TagSource.TRIGGER_TAG:
                    case DataCollector.TagSource.DATALOG_TAG:
                        dataCollector.IsActive = false;         // stop logging
                        dataCollector.OnTagChangeEvent -= OnDataCollectorTagChange;
                        dataLogger.OnDataCollectorChange(dataCollector, DataCollector.DataCollectorEventArgs.EVENT_TYPE.DATALOG_TAG_DELETED);
                        removeCollectors.Add(dataCollector);
                        break;

                    case DataCollector.TagSource.LOG_TAG:
                        // The collector is inactive while its log tag is removed, then resumes
                        // logging with the remaining tags.
                        dataCollector.IsActive = false;
                        dataCollector.DeleteRelevantTag( DataCollector.TagSource.LOG_TAG, e.Tag.Name );
                        dataCollector.IsActive = true;
                        break;

                    case DataCollector.TagSource.NONE:
                        break;
                }
            }

            // This runs after the loop. Each Remove raises the modification event that clears and
            // refills the copy, which would break an enumeration still in progress.
            foreach (DataCollector dataCollector in removeCollectors)
            {
                dataCollectorManagerMaster.Remove(dataCollector);
            }
        }

        private void OnTagPropertyChanged(object sender, PropertyEventArgs e)
        {
            DataCollector.TagSource tagSrc;
            bool found;

            lock (lockDataCollector)
            foreach (DataCollector dataCollector in dataCollectorManagerCopy)
            {
                tagSrc = DataCollector.Utilities.DetermineTagType(e.Tag.Name, dataCollector);

                switch (tagSrc)
                {
                    case DataCollector.TagSource.DATALOG_TAG:
                        switch (e.Property)
                        {
                            // Enabling or disabling is applied at once. Definition changes go
                            // through modificationQueue and wait for the modification timer.
                            case "IsEnabled":
                                {
                                    // call reconfigure immediately if IsEnabled has changed.
                                    dataCollector.ReConfigure();
                                    break;
                                }
                            case "Category":
                            case "StartTime":
                            case "MaxRecords":
                            case "Interval":
                            case "IsAveraged":
                            case "SpecificTimes":
                            case "TriggerTag":
                            case "TriggerCondition":
                            case "TriggerThresholdValue1":
                            case "TriggerThresholdValue2":
                            case "LogTags":
                                {
                                    // This is done to ensure that the row in the data log buffer is not re-written after we
                                    // change or modify the definition of the datalogger tag
                                    lock (modificationQueue)
                                    {
                                        found = false;
                                        // Matching on ID keeps one queue entry per collector,
                                        // however many properties change before the next timer
                                        // tick.
                                        foreach (DataCollector collector in modificationQueue)
                                        {
                                            if (collector.ID == dataCollector.ID)
                                            {
                                                found = true;
                                                break;
                                            }
                                        }

                                        if (found == false)
                                        {
                                            modificationQueue.Enqueue(dataCollector);
                                        }
                                    }

                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;

                    case DataCollector.TagSource.LOG_TAG:
                        break;

                    case DataCollector.TagSource.TRIGGER_TAG:
                        break;
                }
            }
        }

        private void OnTagValueUpdated(object sender, TagEventArgs e)
        {
            if (e.Tag.Name == TagDatalogFlush.Name)
            {

                switch (e.Tag.ValueStr)
                {
                    case FLUSHING_STATE_REQUEST_FLUSH:
                        {
                            dataLogger.FlushBuffers();
                            break;
                        }
                    case FLUSHING_STATE_IDLE:
                        {
                            break;
                        }
                    case FLUSHING_STATE_FLUSHING:
                        {
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            else if (e.Tag.Name == TagDASUploadControl.Name)
            {
                // The command runs on the thread that raised the tag update. Only the upload
                // itself gets its own thread.
                dasUploadTask.ProcessCommand(e.Tag.ValueStr);
            }
        }

        private void OnDataCollectorTagChange(object sender, DataCollector.DataCollectorEventArgs e)
        {
            switch (e.EventType)
            {
                case DataCollector.DataCollectorEventArgs.EVENT_TYPE.TRIGGER_TAG_VALUE_CHANGED:
                    {
                        // Setting the event wakes the service loop at once instead of waiting for
                        // the 250 ms timer.
                        serviceEngineEvent.Set();
                        break;
                    }
            }
        }
        #endregion

        #region DataCollectorManager Event Handlers
        private void OnDataCollectorListModification(object sender, DataCollectorManager.DataCollectorManagerEventArgs e)
        {
            lock (lockDataCollector)
            {
                DataCollectorManager manager = sender as DataCollectorManager;
                if (manager != null)
                {
                    // The copy is a snapshot of the master. It is rebuilt under lockDataCollector,
                    // so no loop over the copy sees it half filled.
                    dataCollectorManagerCopy.Clear();
                    foreach (DataCollector dataCollector in manager)
                    {
                        dataCollectorManagerCopy.Add(dataCollector);
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Service thread worker
        private void Service()
        {
            DateTime time;

            while (true)
            {
                // Each Set wakes exactly one pass of this loop.
                serviceEngineEvent.WaitOne();

                // time to exit, state has changed to be stopped
                if (state == ENGINE_STATE.STOPPED)
                {
                    return;
                }

                // The whole pass runs under the instance lock, so Initialize and a collection pass
                // never overlap.
                lock (_instance)
                {
                    switch (state)
                    {
                        case ENGINE_STATE.IDLE:
                            {
                                // Initialize
                                Initialize();
                                break;
                            }
                        case ENGINE_STATE.RUNNING:
                            {
                                lock (lockDataCollector)
                                {
                                    // One timestamp is shared by all collectors in a pass, so rows
                                    // logged in the same pass carry the same time.
                                    time = DateTime.Now;

                                    // log data out
                                    foreach (DataCollector dataCollector in dataCollectorManagerCopy)
                                    {
                                        dataCollector.Service(time);
                                    }
                                }

                                // With initialValue false, the current trigger values become the
                                // reference for the next pass's comparisons.
                                UpdateAllTriggerTagValues(false);

                                break;
                            }
                        case ENGINE_STATE.PAUSED:
                            {
                                break;
                            }
                        case ENGINE_STATE.STOPPED:
                            {
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// previousState changes only on a real transition, so setting the same state twice keeps
        /// the earlier previous state.
        /// </summary>
        private void SetState(ENGINE_STATE newState)
        {
            if (newState != state)
            {
                previousState = state;
                state = newState;
            }
        }

        private void Initialize()
        {
            bool mutexCreated;
            // The mutex is named, so any process opening the same name contends for it. It starts
            // unowned.
            datalogMutex = new OpenNETCF.Threading.NamedMutex(false, DATALOG_MUTEX_NAME, out mutexCreated);

            dataCollectorManagerMaster = new DataCollectorManager();

            // create a list of DataCollector's that will be evaluated
            foreach (ITag tag in service.Tags)
            {
                if (tag is TagDatalog)
                {
                    DataCollector collector = new DataCollector(service.Tags, tag.Name);
                    if (collector != null)
                    {
                        collector.OnTagChangeEvent += OnDataCollectorTagChange;
                        dataCollectorManagerMaster.Add(collector);
                    }
                }
            }

            // The copy is taken after the master is filled. OnModificationEvent is subscribed only
            // further down, so these initial Adds do not trigger a rebuild.
            dataCollectorManagerCopy = new DataCollectorManager(dataCollectorManagerMaster);

            // we call this so that the trigger tags are initialized to their value and the data is logged out
            // if such data collecors are enabled.
            UpdateAllTriggerTagValues(true);

            // dataLogger is created before the timer, so OnTimerElapsed never sees it null on its
            // first call.
            dataLogger = new DataLogger(service, ref dataCollectorManagerMaster, Configuration.Instance.Datalogger.FileWriteIntervalInSec, Configuration.Instance.Datalogger.MaxQueueBufferSize);
            dataLogger.OnFilesWritten += OnDataLoggerFilesWritten;


            service.Tags.OnCreateTag += OnCreateTag;
            service.Tags.OnDeleteTag += OnDeleteTag;
            service.Tags.OnUpdateTag += OnTagPropertyChanged;

            // initialize tag to monitor value updates
            service.Tags.TryFindByName("DL_FLUSH", out tagDatalogFlush);
            if (tagDatalogFlush != null)
            {
                tagDatalogFlush.OnTagValueUpdate += OnTagValueUpdated;
            }

            service.Tags.TryFindByName("DL_LAST_FLUSHED", out tagDatalogLastFlushed);

            dataCollectorManagerMaster.OnModificationEvent += OnDataCollectorListModification;

            // start thread that wakes up every X unit time and runs the service loop for us
            if (timer == null)
            {
                // After a Stop and Start, the existing timer is restarted with the same 60 s delay
                // instead of being recreated.
                timer = new Timer(OnTimerElapsed, null, TIMER_INITIAL_INTERVAL, TIMER_PERIOD);
            }
            else
            {
                timer.Change(TIMER_INITIAL_INTERVAL, TIMER_PERIOD);
            }

            /* Initialize the modification queue and thread if not done already... */
            if (modificationQueue == null)
            {
                modificationQueue = new Queue<DataCollector>();
            }
            else
            {
                modificationQueue.Clear();
            }

            if (modificationUpdateTimer == null)
            {
                // Queued definition changes are applied 60 s after Initialize and then every 10 s.
                modificationUpdateTimer = new Timer(OnModificationTimerElapsed, null, MODIFICATION_TIMER_INITIAL_INTERVAL, MODIFICATION_TIMER_PERIOD);
            }
            else
            {
                modificationUpdateTimer.Change(MODIFICATION_TIMER_INITIAL_INTERVAL, MODIFICATION_TIMER_PERIOD);
            }

            // DAS Upload Tags
            service.Tags.TryFindByName("DAS_UPLOAD_STATE", out tagDASUploadState);
            service.Tags.TryFindByName("DAS_UPLOAD_CONTROL", out tagDASUploadControl);
            if (tagDASUploadControl != null)
            {
                tagDASUploadControl.OnTagValueUpdate += OnTagValueUpdated;
            }

            // create a DAS Upload object
            dasUploadTask = DASUpload.GetInstance(service);

            /*
             * We are now running
             */
            SetState(ENGINE_STATE.RUNNING);
        }

        private void UpdateAllTriggerTagValues(bool initialValue)
        {
            System.Collections.IEnumerator enu;
            DataCollector dataCollector;
            TagTriggerEvent triggerEvent;
            ITag trigTag;

            lock (lockDataCollector)
            {
            // Only collectors with a tag trigger are visited. An exception for one collector is
            // swallowed, so the remaining triggers are still updated.
            enu = dataCollectorManagerCopy.GetTagTriggeredCollectors();
            while (enu.MoveNext())
            {
                dataCollector = (DataCollector)enu.Current;

                triggerEvent = dataCollector.TriggeredEvent as TagTriggerEvent;

                // NOTE: We check for an event being a TagTriggerEvent here so we can update the trigger tag value. If
                // trigger event is a time marker event we don't need to do anything.
                if (triggerEvent != null)
                {

                    try
                    {
                        trigTag = service.Tags.FindByName(triggerEvent.TagName);
                        if (trigTag != null)
                        {
                            triggerEvent.UpdateTriggerTagValue(trigTag.ValueStr, initialValue);
                        }
                    }
                    catch (Exception)
                    {
                        // do nothing -- we just prevent an exception handling
                    }
                }
            }
            }
        }


        private void Terminate()
        {
            // Both timers stop first, so no callback reaches dataLogger after it is set to null
            // below.
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            modificationUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            service.Tags.OnCreateTag -= OnCreateTag;
            service.Tags.OnDeleteTag -= OnDeleteTag;
            service.Tags.OnUpdateTag -= OnTagPropertyChanged;
            if (tagDatalogFlush != null)
            {
                tagDatalogFlush.OnTagValueUpdate -= OnTagValueUpdated;
            }
            if (tagDASUploadControl != null)
            {
                tagDASUploadControl.OnTagValueUpdate -= OnTagValueUpdated;
            }

            // signal main thread to close event, gets hung in auto reset event
            serviceEngineEvent.Set();
            // The wait is bounded to 2000 ms. Shutdown continues even if the service thread has
            // not returned by then.
            serviceThread.Join(MAX_WAIT_FOR_THREAD_TERMINATION_MS);

            serviceThread = null;
            serviceEngineEvent = null;

            // flushes out and closes/commits data to the corresponding files
            dataLogger.FlushBuffers();
            dataLogger.Terminate(dataCollectorManagerMaster);
            dataLogger.OnFilesWritten -= OnDataLoggerFilesWritten;
            dataLogger = null;

            foreach (DataCollector dataCollector in dataCollectorManagerMaster)
            {
                dataCollector.OnTagChangeEvent -= OnDataCollectorTagChange;
            }

            dataCollectorManagerMaster.OnModificationEvent -= OnDataCollectorListModification;
            dataCollectorManagerMaster.Dispose();
            dataCollectorManagerMaster = null;

            dataCollectorManagerCopy.Dispose();
            dataCollectorManagerCopy = null;
            // IDLE allows Start to create a new service thread, and the next Initialize rebuilds
            // the mutex, collectors, logger and handlers.
            SetState(ENGINE_STATE.IDLE);
        }

        private void OnDataLoggerFilesWritten(object sender, DataLogger.DataLoggerEventArgs e)
        {
            if (tagDatalogLastFlushed != null)
            {
                // Short date plus long time in the current culture, the same form the tag shows to
                // the user.
                tagDatalogLastFlushed.ValueStr = e.When.ToShortDateString() + " " + e.When.ToLongTimeString();
            }
        }

        private void OnModificationTimerElapsed(object t)
        {
            DataCollector dataCollector;
            // The unlocked Count is only an early-out. A collector queued just after this check is
            // handled on the next tick.
            if (modificationQueue.Count > 0)
            {
                lock (modificationQueue)
                {
                    while (modificationQueue.Count > 0)
                    {
                        dataCollector = modificationQueue.Dequeue();
                        // The logger is told about the change before ReConfigure. A new log item
                        // and metadata file are then added, so the buffer never holds rows under
                        // two different headers.
                        dataLogger.OnDataCollectorChange(dataCollector, DataCollector.DataCollectorEventArgs.EVENT_TYPE.DATALOG_TAG_DEFINITION_CHANGED);
                        dataCollector.ReConfigure();
                        dataLogger.AddNewLogItem(dataCollector);

                        // add new column that will capture time at which the data log tag was re-configured.
                        dataLogger.AddNewMetaFile(dataCollector);
                    }
                }
            }
        }
        #endregion
    }

}
