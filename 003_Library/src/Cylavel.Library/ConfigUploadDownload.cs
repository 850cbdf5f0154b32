/*
 * Packs the tag definitions into one file in a chosen folder (download), finds such files there,
 * and applies a chosen one back to the live tags (upload). Each public Start method sets the
 * static performing and cancel flags, then runs DownloadConfig, FindLatestConfigFile or
 * UploadConfig on a new thread. That thread reports the outcome through an instance event, raised
 * on the worker thread. The file is built by the header writer and unpacked by
 * ExtractConfigZipFile: header strings, a zip payload, a 2-byte header length, then a 4-byte
 * byte-sum checksum, which ReadHeader, ValidateHeader and ValidateChecksum check. Progress, state,
 * result and error text are copied into tags through the static tagsManager, which only
 * StartDownload assigns.
 */
using System;
using System.IO;
using System.Threading;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using Ionic.Zip;
using Cylavel.Library.Service;

namespace Cylavel.Library
{
    /// <summary>
    /// The operation flags and tagsManager are static, so every instance shares them, while the
    /// three completion events belong to each instance. An operation clears its own two flags just
    /// before it raises its event.
    /// </summary>
    public class ConfigUploadDownload
    {
        /// <summary>
        /// The header writer stores these two names as the first two header fields, and
        /// ValidateHeader requires both to match exactly. Changing either makes files written
        /// earlier fail every header match.
        /// </summary>
        public const string COMPANY_NAME = "CYLAVEL";
        public const string APPLICATION_NAME = "NumaView";
        
        /// <summary>
        /// DownloadConfig and UploadConfig both build their work file paths in CONFIG_FILE_PATH
        /// from these names, so the two operations use the same zip and headed-file paths.
        /// </summary>
        public const string ZIP_FILE_NAME = "NumaViewConfig";
        public const string ZIP_FILE_EXTENSION = ".zip";
        /// <summary>
        /// The folder scans in IsConfigFileAvailable and FindLatestConfigFile search for this
        /// extension with the literal pattern *.tapicfg.
        /// </summary>
        public const string CONFIG_FILE_EXTENSION = ".tapicfg";
        public const string CONFIG_FILE_NAME = ZIP_FILE_NAME + CONFIG_FILE_EXTENSION;
        public static readonly string CONFIG_FILE_PATH = Configuration.ConfigFolder;

        /// <summary>
        /// UploadConfig extracts the archive into this folder and then reads tags.xml from here.
        /// </summary>
        public static readonly string TEMP_FILE_PATH = Configuration.TempFolder;
        
        public static readonly string TAGS_FILE_PATH = Configuration.ConfigFolder;
        /// <summary>
        /// The download zips tags.xml from CONFIG_FILE_PATH at the archive root, so the upload's
        /// extraction places it at TEMP_FILE_PATH plus this name.
        /// </summary>
        public const string TAGS_FILE_NAME_EXTENSION = "tags.xml";

        public const string ZIP_FILE_NAME_EXTENSION = ZIP_FILE_NAME + ZIP_FILE_EXTENSION;
        
        public static readonly string NEW_TAGS_FILE_PATH = TEMP_FILE_PATH;
        public const string NEW_TAGS_FILE_NAME_EXTENSION = "newtags.xml";

        /// <summary>
        /// This is the chunk size for every streaming read here, and also the size of the buffer
        /// the header writer fills, so the written header has to fit in 32768 bytes.
        /// </summary>
        private const Int32 MAX_BYTES_TO_READ = 32768;
        /// <summary>
        /// The footer is 2 offset bytes followed by 4 checksum bytes at the very end. The offset
        /// therefore starts 6 bytes before the end and the checksum starts 4 bytes before the end.
        /// </summary>
        private const Int32 NUM_CHECKSUM_BYTES = 4;
        private const Int32 NUM_OFFSET_TO_DATA_BYTES = 2;
        /// <summary>
        /// ReadHeader rejects any file shorter than this before it parses anything.
        /// </summary>
        private const Int32 MIN_SIZE_OF_CONFIG_FILE = 256;

        private const Int32 MAX_CHARS_IN_COMPANY_NAME = 15;
        private const Int32 MAX_CHARS_IN_APPLICATION_NAME = 20;
        private const Int32 MAX_CHARS_IN_PART_NUMBER = 50;
        private const Int32 MAX_CHARS_IN_INSTRUMENT_FAMILY_NAME = 20;
        private const Int32 MAX_CHARS_IN_INSTRUMENT_MODEL_NAME = 40;

        /// <summary>
        /// 2 × (15 + 20 + 50 + 20 + 40) = 290. ReadHeader reads at most this many bytes from the
        /// start of the file and parses the five fields from them.
        /// </summary>
        private const Int32 MAX_HEADER_BYTES = 2 * (MAX_CHARS_IN_COMPANY_NAME + 
                                               MAX_CHARS_IN_APPLICATION_NAME +
                                               MAX_CHARS_IN_PART_NUMBER +
                                               MAX_CHARS_IN_INSTRUMENT_FAMILY_NAME +
                                               MAX_CHARS_IN_INSTRUMENT_MODEL_NAME);

        /// <summary>
        /// Only StartDownload assigns this. While it is null, SetState and SetResult change only
        /// their local out value, and SetProgressPercent and SetErrorDetails do nothing.
        /// </summary>
        private static ITagsManager tagsManager = null;

        /// <summary>
        /// ValidateChecksum reads these flags, so a cancel requested while a search is running also
        /// stops a checksum scan that is in progress.
        /// </summary>
        private static bool performingFindLatestFile = false;
        private static bool cancelFindLatestFile = false;
        /// <summary>
        /// FileName holds the destination path for a download, the chosen source for an upload, and
        /// the newest matching file (or an empty string) for a search.
        /// </summary>
        public event EventHandler<ConfigDownloadUploadEventArgs> OnDownloadConfigComplete;
        public event EventHandler<ConfigDownloadUploadEventArgs> OnUploadConfigComplete;
        public event EventHandler<ConfigDownloadUploadEventArgs> OnLatestUploadConfigFileFound;


        /// <summary>
        /// Each performing flag is set by its Start method and cleared by its worker just before
        /// the completion event. ValidateChecksum honours a cancel flag only while its performing
        /// flag is true.
        /// </summary>
        private static bool performingUpload = false;
        private static bool cancelUpload = false;

        private static bool performingDownload = false;
        private static bool cancelDownload = false;

        public ConfigUploadDownload()
        {
        }

        #region High Level Functions for Config Download

        /// <summary>
        /// Stores the given tagsManager in the static field before the thread starts, so the
        /// worker's status tags are written there. It returns at once, and the outcome arrives only
        /// through OnDownloadConfigComplete.
        /// </summary>
        public void StartDownload(DirectoryInfo di, string partNumber, string instrumentFamily, string instrumentModel, ITagsManager tagsManager)
        {
            ConfigUploadDownload.tagsManager = tagsManager;
            performingDownload = true;
            cancelDownload = false;

            // The delegate captures the arguments, so the worker uses the values passed to this
            // call.
            Thread downloadThread = new Thread(delegate() { DownloadConfig(di, partNumber, instrumentFamily, instrumentModel); });
            downloadThread.Start();
        }

        /// <summary>
        /// This only sets the flag. DownloadConfig checks it between steps and ValidateChecksum
        /// checks it between chunks, so a step that is already running finishes first.
        /// </summary>
        public void CancelDownload()
        {
            cancelDownload = true;
        }

        #endregion

        #region Static Helper Functions

        /// <summary>
        /// Looks in given directory for config files that have the appropriate headers loaded.
        /// Examines the headers for those files and checks for the appropriate family/model to make sure we only look at/ 
        /// compare relevant config files.
        /// </summary>
        public static bool IsConfigFileAvailable(DirectoryInfo di, string instrumentFamily, string instrumentModel)
        {
            // Stops at the first file whose header matches and does not check its checksum, so a
            // file that passes here can still fail ValidateConfigFile. An exception, such as the
            // directory being missing, ends the scan and returns false.
            bool retVal = false;
            try
            {
                string companyName; 
                string applicationName; 
                string partNumber;
                string foundInstrumentFamily;
                string foundInstrumentModel;
                FileInfo[] tapicfgFiles = di.GetFiles("*.tapicfg");
                foreach (FileInfo fi in tapicfgFiles)
                {
                    // Files that cannot be opened or are too short make ReadHeader return false
                    // and are skipped.
                    bool bHeaderValidated = ReadHeader(fi.FullName, out companyName, out applicationName, out partNumber, out foundInstrumentFamily, out foundInstrumentModel);
                    if (bHeaderValidated)
                    {
                        // The two true flags add family and model to the company and application
                        // check. The part number is passed but never compared.
                        bool bIsHeaderMatch = ValidateHeader(
                            instrumentFamily,
                            instrumentModel,
                            companyName,
                            applicationName,
                            partNumber,
                            foundInstrumentFamily,
                            foundInstrumentModel,
                            true,
                            true);

                        if (bIsHeaderMatch == true)
                        {
                            retVal = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            { } 
            return retVal;
        }


        #endregion

        #region High Level Functions For Finding Latest Config

        /// <summary>
        /// Runs FindLatestConfigFile on its own thread, and OnLatestUploadConfigFileFound reports
        /// the file it picks.
        /// </summary>
        public void StartFindMostRecentConfigFile(DirectoryInfo di, string instrumentFamily, string instrumentModel)
        {
            performingFindLatestFile = true;
            cancelFindLatestFile = false;

            Thread findLatestConfigFileThread = new Thread(delegate() { FindLatestConfigFile(di, instrumentFamily, instrumentModel); });
            findLatestConfigFileThread.Start();
        }

        /// <summary>
        /// Sets the flag only. The scan loop checks it before each file, and ValidateChecksum
        /// checks it before each chunk.
        /// </summary>
        public void CancelFindLatestConfigFile()
        {
            cancelFindLatestFile = true;
        }

        #endregion

        #region High Level Functions for Upload
        /// <summary>
        /// Does not assign tagsManager, so the upload's status tags are written only if an earlier
        /// StartDownload set it.
        /// </summary>
        public void StartUpload(string instrumentFamily, string instrumentModel, string configFileNameWithPath)
        {
            performingUpload = true;
            cancelUpload = false;

            Thread uploadThread = new Thread(delegate() { UploadConfig(instrumentFamily, instrumentModel, configFileNameWithPath); });
            uploadThread.Start();
        }

        /// <summary>
        /// Checked between upload steps and inside ValidateChecksum. A cancel at any point reports
        /// CANCELLED, even if a step had already failed.
        /// </summary>
        public void CancelUpload()
        {
            cancelUpload = true;
        }
        #endregion
        
        #region Operations: Config Download/Upload/FindLatest
        /// <summary>
        /// Runs five guarded steps in order: flush, zip, add header, copy, validate. Once bSuccess
        /// is false or a cancel is seen, the remaining steps are skipped, and the work files are
        /// then deleted in every case. Each step sets its state before it starts, so on failure
        /// callbackState names the step that failed and the switch below maps it to a Result.
        /// Progress rises by 15 per finished step, and is set to 100 only on success. Each step
        /// ends with a one-second sleep.
        /// </summary>
        private void DownloadConfig(DirectoryInfo di, string partNumber, string instrumentFamily, string instrumentModel)
        {// section 1
            bool bSuccess = true;
            Result callbackResult = Result.UNDEFINED;
            States callbackState = States.IDLE;

            string configFilesDirectory = di.FullName;
            // The name is NV_, the model, an underscore, then month, day, two-digit year,
            // underscore, and 24-hour hours, minutes and seconds, with .tapicfg added. Two
            // downloads in the same second produce the same name, and the copy step overwrites the
            // earlier file.
            string desiredFileNameWithPath =Path.Combine(configFilesDirectory, "NV_" + instrumentModel + "_" + DateTime.Now.ToString("MMddyy_HHmmss") + CONFIG_FILE_EXTENSION);
            // Both work files sit in CONFIG_FILE_PATH next to tags.xml, and the delete step
            // removes both afterwards.
            string configZipFile =Path.Combine(CONFIG_FILE_PATH, ZIP_FILE_NAME + ZIP_FILE_EXTENSION);
            string configFile =Path.Combine(CONFIG_FILE_PATH, CONFIG_FILE_NAME);

            int percentComplete = 0;

            #region Flush Registers
            if (bSuccess == true && cancelDownload == false)
            {// section 1.1
                try
                {
                    SetResult(out callbackResult, Result.UNDEFINED);
                    SetState(out callbackState, States.IDLE);
                    SetProgressPercent(percentComplete);
                    SetErrorDetails(null);

                    // These two flush tags come from the service locator, not from tagsManager, so
                    // the flush runs even when no tagsManager was given.
                    TagEnum tagsFlushControl= Cylavel.Library.Service.CylavelServiceLocator.Instance.Tags.FindByName<TagEnum>("TAGS_FLUSH_CONTROL");
                    TagEnum tagsFlushState = Cylavel.Library.Service.CylavelServiceLocator.Instance.Tags.FindByName<TagEnum>("TAGS_FLUSH_STATE");
                    // Writing FLUSH requests the flush. The loop below then polls TAGS_FLUSH_STATE
                    // once a second, for at most 10 seconds.
                    tagsFlushControl.ValueStr = "FLUSH";

                    for (int flushTime = 10; flushTime > 0; flushTime--)
                    {
                        Thread.Sleep(1000);
                        // SUCCESS ends the wait early and FAILED fails the step; any other text
                        // keeps the loop polling.
                        if (tagsFlushState.ValueStr.Equals("SUCCESS"))
                            break;

                        if (tagsFlushState.ValueStr.Equals("FAILED"))
                        {
                            bSuccess = false;
                            break;
                        }
                    }

                    // A state that never reached SUCCESS, whether it timed out or reported FAILED,
                    // fails the step. The state is still IDLE at that point, so the switch reports
                    // FAILED_UNKNOWN.
                    if (!tagsFlushState.ValueStr.Equals("SUCCESS"))
                        bSuccess = false;


                }
                catch (Exception e)
                {//
                    bSuccess = false;
                    SetErrorDetails(e);
                }
                Thread.Sleep(1000);
            }// section 1.1
            #endregion

            #region Zip Files
            // Runs only if the flush succeeded, so a failed flush means no archive is built.
            if (bSuccess == true && cancelDownload == false)
            {// section 1.2
                try
                {
                    SetState(out callbackState, States.DOWNLOAD_ZIPPING_FILE);

                    // Only tags.xml from CONFIG_FILE_PATH goes into the archive.
                    string[] zipFiles = new string[]
                    {
                        Path.Combine(CONFIG_FILE_PATH, TAGS_FILE_NAME_EXTENSION)
                    };

                    // ZipFiles catches its own exceptions, so a failed save does not reach the
                    // catch below. It shows up only if the next step cannot open configZipFile.
                    ZipFiles(zipFiles, configZipFile);

                    // Progress advances only when no cancel arrived during the step; the same
                    // pattern repeats in each later step.
                    if (cancelDownload == false)
                    {
                        percentComplete += 15;
                        SetProgressPercent(percentComplete);
                    }
                }
                catch (Exception e)
                {//
                    bSuccess = false;
                    SetErrorDetails(e);
                }
                Thread.Sleep(1000);
            }// section 1.2
            #endregion

            #region Add Config Header
            // The headed file is written to configFile in CONFIG_FILE_PATH, not to the destination
            // folder; the copy step moves it there.
            if (bSuccess == true && cancelDownload == false)
            {// section 1.3
                try
                {
                    SetState(out callbackState, States.DOWNLOAD_ADDING_CYLAVEL_HEADER);

                    // Reads configZipFile and writes configFile as header, then zip bytes, then
                    // the 2-byte offset, then the 4-byte checksum.
                    AddCYLAVELConfigHeaderToFile(configZipFile, configFile, partNumber, instrumentFamily, instrumentModel);

                    if (cancelDownload == false)
                    {
                        percentComplete += 15;
                        SetProgressPercent(percentComplete);
                    }
                }
                catch (Exception e)
                {//
                    bSuccess = false;
                    SetErrorDetails(e);
                }
                Thread.Sleep(1000);
            }// section 1.3
            #endregion

            #region Copy to USB
            if (bSuccess == true && cancelDownload == false)
            {// section 1.4
                try
                {
                    SetState(out callbackState, States.DOWNLOAD_COPYING_FILE);

                    // The overwrite flag is true, so a file with the same name at the destination
                    // is replaced.
                    File.Copy(configFile, desiredFileNameWithPath, true);

                    if (cancelDownload == false)
                    {
                        percentComplete += 15;
                        SetProgressPercent(percentComplete);
                    }
                }
                catch (Exception e)
                {//
                    bSuccess = false;
                    SetErrorDetails(e);
                }
                Thread.Sleep(1000);
            }// section 1.4
            #endregion

            #region Validate Copied File
            // Validates the file at the destination rather than the source, so a bad copy is
            // caught.
            if (bSuccess == true && cancelDownload == false)
            {// section 1.5
                try
                {
                    SetState(out callbackState, States.DOWNLOAD_VALIDATING_COPIED_FILE);

                    // Re-reads the copy and checks its checksum, company, application, family and
                    // model. A false result fails the step without an exception, so the error
                    // details tag keeps the No Errors text set at the start.
                    bSuccess = bSuccess && ValidateConfigFile(desiredFileNameWithPath, instrumentFamily, instrumentModel, true, true);

                    if (cancelDownload == false)
                    {
                        percentComplete += 15;
                        SetProgressPercent(percentComplete);
                    }
                }
                catch (Exception e)
                {//
                    bSuccess = false;
                    SetErrorDetails(e);
                }
                Thread.Sleep(1000);
            }// section 1.5
            #endregion

            #region Delete Flash files
            // This step is not guarded by bSuccess. If every earlier step passed and a delete
            // throws, the state is DOWNLOAD_DELETING_FILES and the result becomes
            // DOWNLOAD_FAILED_DELETING_FILES.
            try
            {
                if (bSuccess) SetState(out callbackState, States.DOWNLOAD_DELETING_FILES); // keep the state of a failed step for its result

                // Clean up temporary files, regardless of the cancel/error state above
                if (File.Exists(configZipFile)) File.Delete(configZipFile);
                if (File.Exists(configFile)) File.Delete(configFile);
                if (cancelDownload == false)
                {
                    percentComplete += 15;
                    SetProgressPercent(percentComplete);
                }
            }
            catch (Exception e)
            {//
                bSuccess = false;
                SetErrorDetails(e);
            }
            Thread.Sleep(1000);
            #endregion

            #region Cancellation Processing

            // Clean up partional one, if we've canceled
            if (cancelDownload == true && File.Exists(desiredFileNameWithPath)) File.Delete(desiredFileNameWithPath);

            #endregion

            #region Processing Calback

            // Cancellation wins over failure: any cancel seen during the run reports CANCELLED.
            if (cancelDownload == true)
            {
                #region Processing Calback - Cancel
                SetResult(out callbackResult, Result.CANCELLED);
                SetState(out callbackState, States.CANCELLED);

                #endregion
            }
            else if (bSuccess == true)
            {
                #region Processing Calback - Success
                SetResult(out callbackResult, Result.SUCCESS);
                SetState(out callbackState, States.IDLE);
                // Sets progress to exactly 100 from whatever it reached, for example from 75 after
                // five steps.
                percentComplete += (100 - percentComplete);
                SetProgressPercent(percentComplete);
                #endregion
            }
            else
            {
                #region Processing Calback - States
                // callbackState holds the last state set. Each step sets its state before working
                // and later steps are skipped after a failure, so this is the failed step.
                // Example: if File.Copy throws, the state stays DOWNLOAD_COPYING_FILE and the
                // result is DOWNLOAD_FAILED_COPYING_FILES.
                switch (callbackState)
                {
                    case States.IDLE:
                        SetResult(out callbackResult, Result.FAILED_UNKNOWN);
                        break;
                    case States.CANCELLED:
                        SetResult(out callbackResult, Result.CANCELLED);
                        break;
                    case States.DOWNLOAD_ZIPPING_FILE:
                        SetResult(out callbackResult, Result.DOWNLOAD_FAILED_ZIPPING_FILES);
                        break;
                    case States.DOWNLOAD_ADDING_CYLAVEL_HEADER:
                        SetResult(out callbackResult, Result.DOWNLOAD_FAILED_ADDING_HEADER);
                        break;
                    case States.DOWNLOAD_COPYING_FILE:
                        SetResult(out callbackResult, Result.DOWNLOAD_FAILED_COPYING_FILES);
                        break;
                    case States.DOWNLOAD_VALIDATING_COPIED_FILE:
                        SetResult(out callbackResult, Result.DOWNLOAD_FAILED_VALIDATION);
                        break;
                    case States.DOWNLOAD_DELETING_FILES:
                        SetResult(out callbackResult, Result.DOWNLOAD_FAILED_DELETING_FILES);
                        break;
                    default:
                        SetResult(out callbackResult, Result.FAILED_UNKNOWN);
                        break;
                }// switch
                #endregion
            }
            #endregion

            // The flags are cleared before the event, so they are already idle when handlers run,
            // including a handler that starts another operation. The event is raised without a
            // null check, so a subscriber has to be attached before the operation starts.
            performingDownload = false;
            cancelDownload = false;
            OnDownloadConfigComplete(this, new ConfigDownloadUploadEventArgs(callbackResult, desiredFileNameWithPath));
        }

        /// <summary>
        /// Scans the *.tapicfg files and keeps the header match with the latest LastWriteTime. It
        /// then runs full validation, checksum included, on that one file only. If that newest
        /// match fails, the result is UPLOAD_FAILED_CONFIG_FILE_VALIDATION with that file's path;
        /// no older file is tried. A directory that cannot be listed is treated as empty.
        /// </summary>
        private void FindLatestConfigFile(DirectoryInfo di, string instrumentFamily, string instrumentModel)
        {
            bool bFindFileSuccess = false;
            bool bFindFileValidationSuccess = false;

            #region Find The Latest Valid Config File
            Result callbackResult = Result.UNDEFINED;
            // Starting from DateTime.MinValue means any real write time is later, so the first
            // matching file is always taken.
            DateTime latestTimeFound = DateTime.MinValue;
            string latestFilenameFoundWithPath = "";
            FileInfo[] tapicfgFiles;
            try { tapicfgFiles = di.GetFiles("*.tapicfg"); }
            catch (Exception) { tapicfgFiles = new FileInfo[0]; }
            foreach (FileInfo fi in tapicfgFiles)
            {
                string companyName;
                string applicationName;
                string partNumber;
                string instrumentFamilyFound;
                string instrumentModelFound;

                // Cancel is checked before each file, so at most one header read in progress
                // finishes after a cancel.
                if (cancelFindLatestFile) 
                    break;

                bool bHeaderValidated = ReadHeader(fi.FullName, out companyName, out applicationName, out partNumber, out instrumentFamilyFound, out instrumentModelFound);
                if (bHeaderValidated)
                {
                    bool bIsHeaderMatch = ValidateHeader(
                        instrumentFamily,
                        instrumentModel,
                        companyName, 
                        applicationName, 
                        partNumber, 
                        instrumentFamilyFound, 
                        instrumentModelFound, 
                        true, 
                        true);

                    if (bIsHeaderMatch == true)
                    {
                        // Only a strictly later time replaces the pick, so with equal write times
                        // the file listed first stays chosen.
                        if (DateTime.Compare(latestTimeFound, fi.LastWriteTime) == -1)
                        {
                            latestTimeFound = fi.LastWriteTime;
                            latestFilenameFoundWithPath = fi.FullName;
                            bFindFileSuccess = true;
                        }
                    }
                }
            }

            // A cancel discards any pick and reports an empty path.
            if (cancelFindLatestFile)
            {
                callbackResult = Result.CANCELLED;
                latestTimeFound = DateTime.MinValue;
                latestFilenameFoundWithPath = "";
            }
            else if (bFindFileSuccess)
            {
                try
                {
                    // ValidateChecksum polls the cancel flags, so a cancel during its scan makes
                    // it return false. The check below then reports CANCELLED instead of a
                    // validation failure.
                    bFindFileValidationSuccess = ValidateConfigFile(latestFilenameFoundWithPath, instrumentFamily, instrumentModel, true, true);
                }
                catch (Exception)
                {
                    bFindFileValidationSuccess = false;
                }
                if (cancelFindLatestFile)
                    callbackResult = Result.CANCELLED;
                else
                    callbackResult = bFindFileValidationSuccess ? Result.SUCCESS : Result.UPLOAD_FAILED_CONFIG_FILE_VALIDATION;
            }
            else
            {
                // No header matched, including the case of no files at all, so the search reports
                // no valid files with an empty path.
                callbackResult = Result.UPLOAD_FAILED_NO_VALID_CONFIG_FILES;
                latestTimeFound = DateTime.MinValue;
                latestFilenameFoundWithPath = "";
            }
            #endregion
            #region Callback
            performingFindLatestFile = false;
            cancelFindLatestFile = false;
            OnLatestUploadConfigFileFound(this, new ConfigDownloadUploadEventArgs(callbackResult, latestFilenameFoundWithPath));
            #endregion
        }

        /// <summary>
        /// Copies the chosen file into CONFIG_FILE_PATH, validates it, and strips the header and
        /// footer into configZipFile. It then extracts the archive into TEMP_FILE_PATH and applies
        /// TEMP_FILE_PATH/tags.xml to the live tags. Progress goes 0, 25 after copying, 40 after
        /// validating, then 100 on success. The decompress step sets no state of its own, so an
        /// extraction failure is reported as UPLOAD_FAILED_CONFIG_FILE_VALIDATION, the state left
        /// by validation.
        /// </summary>
        private void UploadConfig(string instrumentFamily, string instrumentModel, string configFilenameWithPath)
        {// section 2
            bool bSuccess = true;
            Result callbackResult = Result.UNDEFINED;
            States callbackState = States.IDLE;

            string configZipFile = Path.Combine(CONFIG_FILE_PATH, ZIP_FILE_NAME + ZIP_FILE_EXTENSION);
            string configFile = Path.Combine(CONFIG_FILE_PATH, CONFIG_FILE_NAME);

            // Extraction is expected to place tags.xml here, because the download zips it at the
            // archive root.
            string configTargetFile =Path.Combine(TEMP_FILE_PATH, TAGS_FILE_NAME_EXTENSION);

            int percentComplete = 0;

            #region Initialize
            // This step only resets the status tags, and it fails only if one of those tag writes
            // throws.
            if (bSuccess == true && cancelUpload == false)
            {// section 2.1
                try
                {
                    SetResult(out callbackResult, Result.UNDEFINED);
                    SetState(out callbackState, States.IDLE);
                    SetProgressPercent(percentComplete);
                    SetErrorDetails(null);
                }
                catch (Exception e)
                {// 
                    bSuccess = false;
                    SetErrorDetails(e);
                }
                Thread.Sleep(1000);
            }//section 2.1
            #endregion
            #region Copying the file.
            if (bSuccess == true && cancelUpload == false)
            {// section 2.2
                try
                {
                    SetState(out callbackState, States.UPLOAD_COPYING_FILE);

                    // File.Copy below is called without overwrite, so a leftover copy from an
                    // earlier run has to be deleted first or the copy would throw.
                    if (File.Exists(configFile))
                        File.Delete(configFile);

                    
                    File.Copy(
                        configFilenameWithPath, 
                        configFile);

                    bSuccess = bSuccess && File.Exists(configFile);

                    if (cancelUpload == false)
                    {
                        percentComplete += 25;
                        SetProgressPercent(percentComplete);
                    }
                }
                catch (Exception e)
                {//
                    bSuccess = false;
                    SetErrorDetails(e);
                }
                Thread.Sleep(1000);
            }// section 2.2
            #endregion
            #region Validating the file.
            if (bSuccess == true && cancelUpload == false)
            {// section 2.3
                try
                {
                    SetState(out callbackState, States.UPLOAD_VALIDATING_CONFIG_FILE);

                    // The copy, not the user's original, is validated, so the bytes checked are
                    // the bytes unpacked next.
                    bSuccess = bSuccess && ValidateConfigFile(configFile, instrumentFamily, instrumentModel, true, true);

                    if (cancelUpload == false)
                    {
                        percentComplete += 15;
                        SetProgressPercent(percentComplete);
                    }
                }
                catch (Exception e)
                {//
                    bSuccess = false;
                    SetErrorDetails(e);
                }
                Thread.Sleep(1000);
            }// section 2.3
            #endregion
            #region Decompress the file.
            if (bSuccess == true && cancelUpload == false)
            {// section 2.4
                try
                {
                    // Writes the bytes between the header and the footer to configZipFile. The
                    // headed copy is deleted next, because only the raw zip is needed from here
                    // on.
                    ExtractConfigZipFile(configFile, configZipFile);
                    if (File.Exists(configFile))
                        File.Delete(configFile);

                    // Opens the archive that ExtractConfigZipFile just wrote, and the using block
                    // closes it after extraction.
                    using (ZipFile zip = ZipFile.Read(configZipFile))
                    {
                        foreach (Ionic.Zip.ZipEntry e in zip)
                        {
                            // Entries whose names fail the path check are skipped and not
                            // extracted. The rest land under TEMP_FILE_PATH, replacing files of
                            // the same name.
                            if (!IsEntryPathWithinFolder(e.FileName))
                                continue;
                            e.Extract(TEMP_FILE_PATH, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                }
                catch (Exception ex)
                {//
                    bSuccess = false;
                    SetErrorDetails(ex);
                }
            }// section 2.4
            #endregion
            #region Reading and Saving Configuration Tags.
            if (bSuccess == true && cancelUpload == false)
            {// section 2.5
                SetState(out callbackState, States.UPLOAD_APPLYING_CONFIGURATION);
                // LoadConfigurationTags returns false rather than throwing. tags.xml is deleted
                // afterwards either way, so a retry has to extract it again.
                bSuccess = LoadConfigurationTags(configTargetFile);
                
                if (File.Exists(configTargetFile))
                {
                    File.Delete(configTargetFile);
                }
            }// section 2.5
            #endregion

            if (cancelUpload == true)
            {
                #region Processing Calback - Cancel
                SetResult(out callbackResult, Result.CANCELLED);
                SetState(out callbackState, States.CANCELLED);
                #endregion
            }
            else if (bSuccess == true)
            {
                #region Processing Calback - Success
                SetResult(out callbackResult, Result.SUCCESS);
                SetState(out callbackState, States.IDLE);
                percentComplete += (100 - percentComplete);
                SetProgressPercent(percentComplete);
                #endregion
            }
            else
            {
                #region Processing Calback - State
                switch (callbackState)
                {
                    case States.IDLE:
                        SetResult(out callbackResult, Result.FAILED_UNKNOWN);
                        break;
                    case States.CANCELLED:
                        SetResult(out callbackResult, Result.CANCELLED);
                        break;
                    case States.UPLOAD_COPYING_FILE:
                        SetResult(out callbackResult, Result.UPLOAD_FAILED_COPYING_FILE);
                        break;
                    case States.UPLOAD_VALIDATING_CONFIG_FILE:
                        SetResult(out callbackResult, Result.UPLOAD_FAILED_CONFIG_FILE_VALIDATION);
                        break;
                    case States.UPLOAD_APPLYING_CONFIGURATION:
                        // A failure while applying tags reports the same result as a validation
                        // failure.
                        SetResult(out callbackResult, Result.UPLOAD_FAILED_CONFIG_FILE_VALIDATION);
                        break;
                    default:
                        SetResult(out callbackResult, Result.FAILED_UNKNOWN);
                        break;
                }// switch
                #endregion
            }

            performingUpload = false;
            cancelUpload = false;
            OnUploadConfigComplete(this, new ConfigDownloadUploadEventArgs(callbackResult, configFilenameWithPath));
        }

        /// <summary>
        /// Decodes the XML into a separate TagsManager, then merges each decoded tag into the live
        /// tags from the service locator. Events and datalogs are always created or updated. Other
        /// tags have only IsDashboard copied unless they carry the CLONE group, in which case they
        /// are created or get their value copied. A failure on one tag is logged, sets the result
        /// to false and moves on, so a false return can follow a partly applied configuration. A
        /// failure to open or decode the file returns false without logging.
        /// </summary>
        private static bool LoadConfigurationTags(string file)
        {
            var bSuccess = true;
            try
            {
                ITagsManager updatedTags = new TagsManager();
                using (StreamReader reader = new StreamReader(file))
                {
                    Utility.WriteLineToFile("Loading uploaded tags");

                    TagDefinitionXmlDecoder xmlDecoder = new TagDefinitionXmlDecoder(true);
                    xmlDecoder.DecodeTags(updatedTags, reader);

                    foreach (var newTag in updatedTags.Tags)
                    {
                        try
                        {
                            Utility.WriteLineToFile(string.Format("Tag: {0}", newTag.Name));

                            ITag currentTag;
                            bool found = CylavelServiceLocator.Instance.Tags.TryFindByName(newTag.Name, out currentTag);

                            // Type is decided by comparing the TagType string, so the names
                            // TagDatalog and TagEvent must match exactly.
                            if (!newTag.TagType.Equals("TagDatalog") && !newTag.TagType.Equals("TagEvent"))
                            {
                                if (found)
                                {
                                    // IsDashboard is taken only when both the incoming and the
                                    // live tag allow dashboards. This runs before the CLONE check,
                                    // so it also applies to tags skipped below.
                                    if (newTag.CanDashboard && currentTag.CanDashboard)
                                    {
                                        if (currentTag.IsDashboard != newTag.IsDashboard)
                                        {
                                            Utility.WriteLineToFile(string.Format("IsDashboard changed {0} => {1}.", currentTag.IsDashboard, newTag.IsDashboard));
                                        }

                                        currentTag.IsDashboard = newTag.IsDashboard;
                                    }
                                    else
                                    {
                                        Utility.WriteLineToFile("IsDashboard ignored.");
                                    }
                                }

                                // Groups are matched against the literal CLONE. A tag that is
                                // neither an event nor a datalog and lacks it is neither created
                                // nor given a new value.
                                if (!newTag.Groups.Contains("CLONE"))
                                {
                                    Utility.WriteLineToFile("Skipped (no CLONE group).");
                                    continue;
                                }
                            }

                            if (!found)
                            {
                                // Missing tags are created from the decoded definition, and events
                                // and datalogs absent from the live set also take this path.
                                currentTag = CylavelServiceLocator.Instance.Tags.CreateTag(newTag);
                                Utility.WriteLineToFile("Created new tag.");
                            }
                            else if (newTag.TagType.Equals("TagEvent"))
                            {
                                // The as casts rely on the TagType string matching the runtime
                                // type. If they differ, the null reference throws and ends up in
                                // the per-tag catch.
                                var currentEvent = currentTag as TagEvent;
                                var newEvent = newTag as TagEvent;

                                // The event's settings are copied one property at a time onto the
                                // live tag object, which stays in place.
                                currentEvent.IsVisible = newEvent.IsVisible;
                                currentEvent.IsEnabled = newEvent.IsEnabled;
                                currentEvent.LogLevel = newEvent.LogLevel;
                                currentEvent.IsLatching = newEvent.IsLatching;
                                currentEvent.TriggerCondition = newEvent.TriggerCondition;
                                currentEvent.TriggerTag = newEvent.TriggerTag;
                                currentEvent.TriggerThresholdValue1 = newEvent.TriggerThresholdValue1;
                                currentEvent.TriggerThresholdValue2 = newEvent.TriggerThresholdValue2;
                                currentEvent.WaitForWarmup = newEvent.WaitForWarmup;

                                Utility.WriteLineToFile("Event updated.");
                            }
                            else if (newTag.TagType == "TagDatalog")
                            {
                                var currentDatalog = currentTag as TagDatalog;
                                var newDatalog = newTag as TagDatalog;

                                currentDatalog.IsEnabled = newDatalog.IsEnabled;
                                currentDatalog.LogTags = newDatalog.LogTags;
                                currentDatalog.Category = newDatalog.Category;
                                currentDatalog.StartTime = newDatalog.StartTime;

                                // Only the fields of the incoming category are copied, and fields
                                // of other categories keep their live values. For example, a
                                // datalog switched to PeriodicInterval keeps its old trigger
                                // settings.
                                switch (newDatalog.Category)
                                {
                                    case TagDatalog.CategoryType.PeriodicInterval:
                                        currentDatalog.Interval = newDatalog.Interval;
                                        break;

                                    case TagDatalog.CategoryType.SpecificTimes:
                                        currentDatalog.SpecificTimes = newDatalog.SpecificTimes;
                                        break;

                                    case TagDatalog.CategoryType.TagTrigger:
                                        currentDatalog.TriggerTag = newDatalog.TriggerTag;
                                        currentDatalog.TriggerCondition = newDatalog.TriggerCondition;
                                        currentDatalog.TriggerThresholdValue1 = newDatalog.TriggerThresholdValue1;
                                        currentDatalog.TriggerThresholdValue2 = newDatalog.TriggerThresholdValue2;
                                        break;
                                }

                                Utility.WriteLineToFile("Datalog updated.");
                            }
                            else
                            {
                                // Every other type copies its value as text through ValueStr, and
                                // the old and new values are logged.
                                Utility.WriteLineToFile(string.Format("Value changed {0} => {1}.", currentTag.ValueStr, newTag.ValueStr));
                                currentTag.ValueStr = newTag.ValueStr;
                            }
                        }
                        catch (Exception e)
                        {
                            // The error goes to the debug log and the file log, and the loop
                            // continues with the next decoded tag.
                            Utility.DebugLog(string.Format("Error copying tag {0}.", newTag.Name));
                            Utility.WriteStringToFile(string.Format("Error copying tag {0}.", newTag.Name));
                            Utility.WriteExceptionToFile(e);
                            bSuccess = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reached when the file cannot be opened or the decoder throws. Nothing is logged,
                // and any tags already merged stay changed.
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Undoes the header writer: reads the 2-byte header length stored just before the
        /// checksum, seeks past the header, and copies the rest minus the 6-byte footer. It does
        /// not verify the checksum, so UploadConfig validates the file before calling it. The
        /// output file is created, replacing any existing one, before the source is opened.
        /// </summary>
        public static void ExtractConfigZipFile(string sourceFilename, string configZipFile)
        {
            byte[] data = new byte[MAX_BYTES_TO_READ];
            Int32 bytesRead = 0;
            Int32 totalBytesRead = 0;


            // Open find for writing
            using (FileStream writeFileStream = new FileStream(configZipFile, FileMode.Create))
            {
                // Open file for reading
                using (FileStream readFileStream = new FileStream(sourceFilename, FileMode.Open, FileAccess.Read))
                {
                    int retIndex = 0;
                    // Seek to the offset bytes in front of the checksum, read them to figure out where the data begins
                    readFileStream.Seek(-1 * (NUM_CHECKSUM_BYTES + NUM_OFFSET_TO_DATA_BYTES), SeekOrigin.End);
                    // These are the 2 offset bytes that sit just before the 4 checksum bytes at
                    // the end of the file.
                    readFileStream.Read(data, 0, NUM_OFFSET_TO_DATA_BYTES);
                    // This is the header length the header writer stored, which is also the index
                    // where the zip bytes start.
                    Int32 firstByteOffset = DataBuffering.GetInt2FromBuffer(ref data, ref retIndex);

                    // Now seek to the first byte in the file
                    readFileStream.Seek(firstByteOffset, SeekOrigin.Begin);
                    // Payload length is the file length, minus the 6 footer bytes, minus the
                    // header length; the −1 and +1 cancel out. Example: a 1000-byte file with a
                    // 200-byte header gives 794 bytes to copy.
                    Int32 numDataBytes = (Int32)(readFileStream.Length - 1 - (NUM_CHECKSUM_BYTES + NUM_OFFSET_TO_DATA_BYTES) - firstByteOffset + 1);

                    // read the next bytes
                    bytesRead = readFileStream.Read(data, 0, MAX_BYTES_TO_READ);
                    totalBytesRead += bytesRead;

                    // Read all the contents of the file
                    while (bytesRead > 0)
                    {
                        // Make sure we don't write the checksum numbers
                        if (totalBytesRead > numDataBytes)
                        {
                            // Once the running total passes the payload length, the overshoot is
                            // footer bytes at the end of this chunk. Example: with a 794-byte
                            // payload read as one 800-byte chunk, 6 bytes are footer and 794 are
                            // written.
                            Int32 numChecksumBytesInThisSet = totalBytesRead - numDataBytes;
                            Int32 numDataBytesToWrite = bytesRead - numChecksumBytesInThisSet;

                            // A chunk that holds only footer bytes writes nothing.
                            if (numDataBytesToWrite > 0)
                                writeFileStream.Write(data, 0, numDataBytesToWrite);
                        }
                        else
                        {
                            // Write this set of data to the output file
                            writeFileStream.Write(data, 0, bytesRead);
                        }

                        // read the next bytes
                        bytesRead = readFileStream.Read(data, 0, MAX_BYTES_TO_READ);
                        totalBytesRead += bytesRead;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a zip entry name only if it is non-empty, not rooted, contains no colon, and has
        /// no segment that trims to "..". Both / and \ separate segments. Example: sub/tags.xml
        /// passes, while ../tags.xml and C:x fail.
        /// </summary>
        private static bool IsEntryPathWithinFolder(string entryName)
        {
            if (string.IsNullOrEmpty(entryName) || Path.IsPathRooted(entryName) || entryName.IndexOf(':') >= 0)
                return false;
            foreach (string part in entryName.Split('/', '\\'))
            {
                if (part.Trim() == "..")
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Adds each listed file at the archive root (empty directory name), so folder paths are
        /// not stored, then saves to zipFileName. Exceptions are written to the console and not
        /// rethrown.
        /// </summary>
        private static void ZipFiles(string[] fileNameList, string zipFileName)
        {
            using (ZipFile zip = new Ionic.Zip.ZipFile())
            {
                try
                {
                    zip.AddFiles(fileNameList, "");
                    zip.Save(zipFileName);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Builds targetFile from the five header strings in a fixed order, then all bytes of
        /// sourceFile, then a 2-byte header length and a 4-byte checksum. The checksum is the plain
        /// Int32 sum of every byte written before it: header, payload and the 2 offset bytes.
        /// ReadHeader, ExtractConfigZipFile and ValidateChecksum read this layout back, so the
        /// field order and footer sizes have to stay in step with them.
        /// </summary>
        private static void AddCYLAVELConfigHeaderToFile(string sourceFile, string targetFile, string partNumber, string instrumentFamily, string instrumentModel)
        {
            byte[] data = new byte[MAX_BYTES_TO_READ];
            Int32 bytesRead = 0;
            Int32 fileCrc = 0;

            Int32 retIndex = 0;
            Int32 byteCount = 0;
            Int16 firstByteOffset = 0;

            // Open file for reading (write to file as we go along)
            using (FileStream writeFileStream = new FileStream(targetFile, FileMode.Create))
            {
                // Figure out the header
                byteCount = 0;
                retIndex = 0;

                // Tag order is important, do not change
                DataBuffering.FillBufferWithString(ref data, ref retIndex, COMPANY_NAME);
                DataBuffering.FillBufferWithString(ref data, ref retIndex, APPLICATION_NAME);
                DataBuffering.FillBufferWithString(ref data, ref retIndex, partNumber);
                DataBuffering.FillBufferWithString(ref data, ref retIndex, instrumentFamily);
                DataBuffering.FillBufferWithString(ref data, ref retIndex, instrumentModel);

                // The header length becomes the stored offset to the payload, and it is kept as an
                // Int16 to fit the 2 footer bytes.
                firstByteOffset = (Int16)(retIndex);
                byteCount += retIndex;
                // byteCount equals retIndex here, so this sum covers exactly the header bytes.
                fileCrc += CalculateChecksum(ref data, byteCount);

                // write the header
                writeFileStream.Write(data, 0, retIndex);

                // Now open the original for reading and append to the new file
                using (FileStream readFileStream = new FileStream(sourceFile, FileMode.Open))
                {
                    // read the source data
                    bytesRead = readFileStream.Read(data, 0, MAX_BYTES_TO_READ);

                    // Read all the contents of the file
                    while (bytesRead > 0)
                    {
                        writeFileStream.Write(data, 0, bytesRead);
                        // Only the bytesRead bytes of this chunk are summed, not bytes left in the
                        // buffer from a longer earlier chunk.
                        fileCrc += CalculateChecksum(ref data, bytesRead);

                        // read the next bytes
                        byteCount += bytesRead;
                        bytesRead = readFileStream.Read(data, 0, MAX_BYTES_TO_READ);
                    }
                }
                // Now we need to add the footer which contains checksum, etc
                retIndex = 0;
                DataBuffering.FillBufferWithInt2(ref data, ref retIndex, firstByteOffset);
                // The 2 offset bytes are included in the sum, matching ValidateChecksum, which
                // sums everything except the last 4 bytes.
                fileCrc += CalculateChecksum(ref data, retIndex);

                writeFileStream.Write(data, 0, retIndex);

                // write checksum, 4 bytes
                retIndex = 0;
                // The 4-byte sum is the final part of the file, and ValidateChecksum reads it back
                // from exactly 4 bytes before the end.
                DataBuffering.FillBufferWithInt4(ref data, ref retIndex, fileCrc);
                writeFileStream.Write(data, 0, retIndex);
            }
        }

        /// <summary>
        /// Adds the first count bytes, each as a value from 0 to 255, into an Int32. Example: bytes
        /// 1, 2 and 255 give 258.
        /// </summary>
        private static Int32 CalculateChecksum(ref byte[] buffer, Int32 count)
        {
            Int32 checksum = 0;
            Int32 index = 0;

            for (index = 0; index < count; index++)
            {
                checksum += (Int32)buffer[index];
            }

            return checksum;
        }
        #endregion

        #region Validation Functions
        /// <summary>
        /// Company and application names must equal COMPANY_NAME and APPLICATION_NAME. Family and
        /// model are compared only when their flags are set. partNumber is accepted but never
        /// compared, so files for any part number pass.
        /// </summary>
        private static bool ValidateHeader(
            string desiredInstrumentFamily, string desiredInstrumentModel,
            string companyName, string applicationName, string partNumber, string instrumentFamily, string instrumentModel,
            bool bValidateFamily, bool bValidateModel)
        {
            bool bFileHeaderValidated = true;

            bFileHeaderValidated = bFileHeaderValidated && (string.Compare(companyName, COMPANY_NAME)==0);
            bFileHeaderValidated = bFileHeaderValidated && (string.Compare(applicationName, APPLICATION_NAME)==0);
            if (bValidateFamily)
                bFileHeaderValidated = bFileHeaderValidated && (string.Compare(instrumentFamily, desiredInstrumentFamily)==0);
            if (bValidateModel)
                bFileHeaderValidated = bFileHeaderValidated && (string.Compare(instrumentModel, desiredInstrumentModel)==0);

            return bFileHeaderValidated;
        }

        /// <summary>
        /// Reads the stored 4-byte sum from the end of the file, then re-sums every byte before it
        /// in 32768-byte chunks and compares the two. If the cancel flag of any running operation
        /// is set, it stops early and returns false, so a cancel turns a good file into a failed
        /// check. Errors from opening or reading the file are not caught here.
        /// </summary>
        private static bool ValidateChecksum(string sourceFilename)
        {
            byte[] data = new byte[MAX_BYTES_TO_READ];
            Int32 bytesRead = 0;
            Int32 totalBytesRead = 0;

            bool bValidationSuccess = false;
            bool bCancelValidation = false;
            Int32 retCrc = 0;
            Int32 checksum = 0;

            // Open file for reading
            using (FileStream readFileStream = new FileStream(sourceFilename, FileMode.Open, FileAccess.Read))
            {
                int retIndex = 0;
                // Grab crc first
                readFileStream.Seek(-1 * NUM_CHECKSUM_BYTES, SeekOrigin.End);
                readFileStream.Read(data, 0, NUM_CHECKSUM_BYTES);
                // The sum is read back with the 4-byte helper that matches the one the header
                // writer used to store it.
                retCrc = DataBuffering.GetInt4FromBuffer(ref data, ref retIndex);

                // Now seek to the first byte in the file
                readFileStream.Seek(0, SeekOrigin.Begin);

                // read the next bytes
                bytesRead = readFileStream.Read(data, 0, MAX_BYTES_TO_READ);
                totalBytesRead += bytesRead;

                // Read all the contents of the file
                while (bytesRead > 0)
                {
                    // Checked before each chunk. All three flag pairs are tested, so cancelling a
                    // different running operation also stops this scan.
                    if ((performingFindLatestFile == true && cancelFindLatestFile == true) ||
                        (performingUpload == true && cancelUpload == true) ||
                        (performingDownload == true && cancelDownload == true))
                        bCancelValidation = true;

                    if (bCancelValidation == true)
                        break;

                    // Add the data, don't include checksum stuff
                    if (bytesRead > NUM_CHECKSUM_BYTES)
                    {
                        // A chunk that ends at least 4 bytes before the end of the file is all
                        // data. Example: in a 40000-byte file, the first chunk ends at 32768,
                        // below 39996, so all of it is summed. A read of 4 bytes or fewer is
                        // skipped by the check above.
                        if (totalBytesRead < (readFileStream.Length - NUM_CHECKSUM_BYTES))
                        {
                            checksum += CalculateChecksum(ref data, bytesRead);
                        }
                        else
                        {
                            // This chunk reaches into the last 4 bytes, and the value subtracted
                            // is how many of them it holds. Example continued: the second chunk of
                            // 7232 bytes ends at 40000, so 4 of its bytes are checksum and 7228
                            // are summed.
                            Int32 numChecksumBytesInThisSet = (Int32)(NUM_CHECKSUM_BYTES - (readFileStream.Length - totalBytesRead));
                            Int32 numDataBytesInThisSet = bytesRead - numChecksumBytesInThisSet;
                            if (numDataBytesInThisSet > 0)
                                checksum += CalculateChecksum(ref data, numDataBytesInThisSet);

                        }
                    }

                    // read the next bytes
                    bytesRead = readFileStream.Read(data, 0, MAX_BYTES_TO_READ);
                    totalBytesRead += bytesRead;
                }
            }

            // A cancelled scan never counts as valid, even if the partial sum happened to match.
            bValidationSuccess = (!bCancelValidation && (retCrc == checksum));

            return bValidationSuccess;
        }

        /// <summary>
        /// Checks the checksum first, then reads and matches the header; &amp;&amp; short-circuits,
        /// so a bad checksum skips the header read. Exceptions from ValidateChecksum, such as for a
        /// missing file, reach the caller, and the operations here wrap this call in try blocks.
        /// </summary>
        public static bool ValidateConfigFile(string configFile, string desiredInstrumentFamily, string desiredInstrumentModel, bool bValidateFamily, bool bValidateModel)
        {
            bool bIsValidFile = true;
            string companyName = "";
            string applicationName = "";
            string partNumber = "";
            string instrumentFamily = "";
            string instrumentModel = "";

            bIsValidFile = true;
            bIsValidFile = bIsValidFile && ValidateChecksum(configFile);
            bIsValidFile = bIsValidFile && ReadHeader(configFile, out companyName, out applicationName, out partNumber, out instrumentFamily, out instrumentModel);
            bIsValidFile = bIsValidFile && ValidateHeader(desiredInstrumentFamily, desiredInstrumentModel, companyName, applicationName, partNumber, instrumentFamily, instrumentModel, bValidateFamily, bValidateModel);


            return bIsValidFile;
        }

        /// <summary>
        /// Returns false with empty strings for files shorter than 256 bytes, for empty reads, and
        /// for any exception, including a missing file. Otherwise it parses the five fields, each
        /// bounded by its MAX_CHARS limit, in the order the header writer wrote them. Success means
        /// only that parsing ran, not that the values match.
        /// </summary>
        private static bool ReadHeader(string sourceFilename, out string companyName, out string applicationName, out string partNumber, out string instrumentFamily, out string instrumentModel)
        {
            bool success = false;
            companyName = "";
            applicationName = "";
            partNumber = "";
            instrumentFamily = "";
            instrumentModel = "";

            try
            {
                byte[] data = new byte[MAX_HEADER_BYTES];
                Int32 bytesRead;

                // Open file for reading
                using (FileStream readFileStream = new FileStream(sourceFilename, FileMode.Open, FileAccess.Read))
                {
                    if (readFileStream.Length < MIN_SIZE_OF_CONFIG_FILE)
                    {
                        success = false;
                    }
                    else 
                    {
                        // Read the header data
                        bytesRead = readFileStream.Read(data, 0, MAX_HEADER_BYTES);
                        if (bytesRead > 0)
                        {
                            Int32 retIndex = 0;
                            companyName = DataBuffering.GetStringFromBuffer(ref data, ref retIndex, MAX_CHARS_IN_COMPANY_NAME);
                            applicationName = DataBuffering.GetStringFromBuffer(ref data, ref retIndex, MAX_CHARS_IN_APPLICATION_NAME);
                            partNumber = DataBuffering.GetStringFromBuffer(ref data, ref retIndex, MAX_CHARS_IN_PART_NUMBER);
                            instrumentFamily = DataBuffering.GetStringFromBuffer(ref data, ref retIndex, MAX_CHARS_IN_INSTRUMENT_FAMILY_NAME);
                            instrumentModel = DataBuffering.GetStringFromBuffer(ref data, ref retIndex, MAX_CHARS_IN_INSTRUMENT_MODEL_NAME);
                            success = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                success = false;
            }
            return success;
        }

        #endregion // Validation Functions

        #region Global Tag Functions
        /// <summary>
        /// Always sets the local out value. The state tag is written with the enum member's name
        /// only when tagsManager is set and has a CONFIG_DOWNLOAD_UPLOAD_STATE tag.
        /// </summary>
        private static void SetState(out States state, States newState)
        {
            state = newState;

            if (tagsManager != null)
            {
                ITag tagConfigState;
                tagsManager.TryFindByName("CONFIG_DOWNLOAD_UPLOAD_STATE", out tagConfigState);
                if (tagConfigState != null)
                {
                    tagConfigState.ValueStr = newState.ToString();
                }
            }
        }

        /// <summary>
        /// Always sets the local out value. The result tag is written with the member's name, for
        /// example SUCCESS, only when tagsManager is set and has the tag.
        /// </summary>
        private static void SetResult(out Result result, Result newResult)
        {
            result = newResult;

            if (tagsManager != null)
            {
                ITag tagConfigResult;
                tagsManager.TryFindByName("CONFIG_DOWNLOAD_UPLOAD_RESULT", out tagConfigResult);
                if (tagConfigResult != null)
                {
                    tagConfigResult.ValueStr = newResult.ToString();
                }
            }
        }

        /// <summary>
        /// The percentage is written as decimal text, for example 40 after the upload's validation
        /// step.
        /// </summary>
        private static void SetProgressPercent(int percentComplete)
        {
            if (tagsManager != null)
            {
                ITag tagConfigPercent;
                tagsManager.TryFindByName("CONFIG_DOWNLOAD_UPLOAD_PROGRESS_PERCENT", out tagConfigPercent);
                if (tagConfigPercent != null)
                {
                    tagConfigPercent.ValueStr = percentComplete.ToString();
                }
            }
        }
        /// <summary>
        /// A null exception writes No Errors, which each operation does at its start. Otherwise it
        /// writes the exception's message, followed by " =&gt; " and the inner exception's message
        /// when there is one; deeper inner exceptions are not included.
        /// </summary>
        private static void SetErrorDetails(Exception ex)
        {
            if (tagsManager != null)
            {
                ITag tagConfigErrorDetails;
                tagsManager.TryFindByName("CONFIG_DOWNLOAD_UPLOAD_ERROR_DETAILS", out tagConfigErrorDetails);
                if (tagConfigErrorDetails != null)
                {
                    string errorMsg = "";
                    if (ex != null)
                    {
                        if (ex.Message != null)
                            errorMsg = errorMsg + ex.Message;
                        if (ex.InnerException != null)
                            errorMsg = errorMsg + " => " + ex.InnerException.Message;
                    }
                    else
                    {
                        errorMsg = errorMsg + "No Errors";
                    }


                    tagConfigErrorDetails.ValueStr = errorMsg;
                }
            }

        }
        #endregion // Global Tag Functions

        #region Nested Types
        /// <summary>
        /// An immutable pair of result and file path, handed to all three completion events.
        /// </summary>
        public class ConfigDownloadUploadEventArgs : EventArgs
        {
            private Result result;
            private string fileName;

            public Result Result
            {
                get { return result; }
            }

            public string FileName
            {
                get { return fileName; }
            }

            public ConfigDownloadUploadEventArgs(Result result, string fileName)
            {
                this.result = result;
                this.fileName = fileName;
            }
        }

        /// <summary>
        /// Values reach callers through the event args and, by member name, through the result tag,
        /// so renaming a member changes the tag's text.
        /// </summary>
        public enum Result
        {
            UNDEFINED = 0,
            CANCELLED = 1,
            SUCCESS = 2,
            FAILED_UNKNOWN = 3,
            DOWNLOAD_FAILED_ZIPPING_FILES = 4,
            DOWNLOAD_FAILED_ADDING_HEADER = 5,
            DOWNLOAD_FAILED_COPYING_FILES = 6,
            DOWNLOAD_FAILED_VALIDATION = 7,
            DOWNLOAD_FAILED_DELETING_FILES = 8,
            UPLOAD_FAILED_NO_VALID_CONFIG_FILES = 9,
            UPLOAD_FAILED_CONFIG_FILE_VALIDATION = 10,
            UPLOAD_FAILED_COPYING_FILE = 11,
            UPLOAD_FAILED_EXTRACTING_ZIP_FILE = 12,
            UPLOAD_FAILED_UPLOADING = 13,
            // values the USB utility screen names
            DriveFull = 14,
            DriveRemoved = 15,
            DriveEmpty = 16,
            FileAccessError = 17,
            FileWriteActionFailed = 18,
            FileReadActionFailed = 19,
        }

        /// <summary>
        /// Member names are written to the state tag. In the download and upload operations, the
        /// failure switches read the last state set to choose a Result.
        /// </summary>
        private enum States
        {
            IDLE = 0,
            CANCELLED = 1,
            DOWNLOAD_ZIPPING_FILE = 2,
            DOWNLOAD_ADDING_CYLAVEL_HEADER = 3,
            DOWNLOAD_COPYING_FILE = 4,
            DOWNLOAD_VALIDATING_COPIED_FILE = 5,
            DOWNLOAD_DELETING_FILES = 6,
            UPLOAD_FINDING_VALID_CONFIG_FILES = 7,
            UPLOAD_COPYING_FILE = 8,
            UPLOAD_VALIDATING_CONFIG_FILE = 9,
            UPLOAD_APPLYING_CONFIGURATION = 10,
            UPLOAD_EXTRACTING_ZIP_FILE = 11,
            UPLOAD_UPLOADING = 12,
        }
        #endregion
    }
}
