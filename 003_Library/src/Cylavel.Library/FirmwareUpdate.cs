/*
 * Checks, finds and stages firmware update files. A valid file is at least 2048 bytes long, ends
 * in a four-byte sum of all its other bytes, and begins with six strings: company, application,
 * part number, family, model and version. ValidateFirmwareUpdateFile runs the checksum, the header
 * read and the header match in that order and stops at the first failure. The instance methods
 * start worker threads that either search a folder for the newest matching file or copy a file to
 * the upgrade folder, cut away its header and checksum and decrypt the rest; both report through
 * events. Static flags shared by every instance mark a running search or update and its cancel
 * request, and ValidateChecksum polls them between chunks.
 */
using System;
using System.IO;
using System.Threading;
using Cylavel.Common;
using Cylavel.Library.Service;

namespace Cylavel.Library
{
    public class FirmwareUpdate
    {
        public const string COMPANY_NAME = "CYLAVEL";
        public const string APPLICATION_NAME = "NumaView";
        public const string FIRMWARE_UPDATE_FILE_EXTENSION = ".cylavel";
        /// <summary>
        /// Computed once, when the type is first used, from Configuration.RootFolder as it is at
        /// that moment; a later change to RootFolder does not move this path.
        /// </summary>
        public static readonly string FIRMWARE_UPGRADE_PATH = Path.Combine(Configuration.RootFolder, "Upgrade");
        public const string DECRYPTED_FIRMWARE_UPGRADE_FILENAME = "NumaViewUpdate.cylavel";
        public const string ENCRYPTED_FIRMWARE_UPGRADE_FILENAME = "fw_encrypted.cylavel";

        private const int MAX_BYTES_TO_READ = 32 * 1024;
        private const int NUM_CHECKSUM_BYTES = 4;
        private const int NUM_OFFSET_TO_DATA_BYTES = 2;
        /// <summary>
        /// ReadHeader rejects files under 2048 bytes, so a shorter file never counts as valid.
        /// </summary>
        private const int MIN_SIZE_OF_FIRMWARE_FILE = 2 * 1024;
        private const int MAX_CHARS_IN_COMPANY_NAME = 15;
        private const int MAX_CHARS_IN_APPLICATION_NAME = 20;
        private const int MAX_CHARS_IN_PART_NUMBER = 50;
        private const int MAX_CHARS_IN_INSTRUMENT_FAMILY_NAME = 20;
        private const int MAX_CHARS_IN_INSTRUMENT_MODEL_NAME = 40;
        private const int MAX_CHARS_IN_VERSION_NAME = 16;
        /// <summary>
        /// Upper bound of the header at two bytes a character: 2 × (15 + 20 + 50 + 20 + 40 + 16) =
        /// 2 × 161 = 322 bytes. This is how much ReadHeader reads before parsing.
        /// </summary>
        private const int MAX_FIXED_HEADER_BYTES = (2 * MAX_CHARS_IN_COMPANY_NAME) +
                                               (2 * MAX_CHARS_IN_APPLICATION_NAME) +
                                               (2 * MAX_CHARS_IN_PART_NUMBER) +
                                               (2 * MAX_CHARS_IN_INSTRUMENT_FAMILY_NAME) +
                                               (2 * MAX_CHARS_IN_INSTRUMENT_MODEL_NAME) +
                                               (2 * MAX_CHARS_IN_VERSION_NAME);

        /// <summary>
        /// These flags are static, so a search or update started on one instance can be cancelled
        /// through another. ValidateChecksum reads them as "running and cancelled" pairs, whoever
        /// called it.
        /// </summary>
        private static bool findingLatestFirmware = false;
        private static bool cancelFindLatestFirmware = false;
        private static bool performingFirmwareUpdate = false;
        private static bool cancelFirmwareUpdate = false;

        #region Read / Get Header Info
        /// <summary>
        /// Fills the six strings from the file's first 322 bytes. It returns true when at least one
        /// byte was read from a file of 2048 bytes or more, and it does not judge the strings'
        /// content. Every out value starts as an empty string, so after a false result callers see
        /// empty strings, and a file that cannot be opened gives false instead of an exception.
        /// </summary>
        public static bool ReadHeader(string sourceFilename, out string companyName, out string applicationName, out string partNumber, out string instrumentFamily, out string instrumentModel, out string version)
        {
            bool bResult = false;

            companyName = "";
            applicationName = "";
            partNumber = "";
            instrumentFamily = "";
            instrumentModel = "";
            version = "";

            try
            {
                byte[] buffer = new byte[MAX_FIXED_HEADER_BYTES];
                int bytesRead;
                using (FileStream fileStream = new FileStream(sourceFilename, FileMode.Open, FileAccess.Read))
                {
                    if (fileStream.Length < MIN_SIZE_OF_FIRMWARE_FILE)
                    {
                        bResult = false;
                    }
                    else
                    {
                        bytesRead = fileStream.Read(buffer, 0, MAX_FIXED_HEADER_BYTES);

                        if (bytesRead > 0)
                        {
                            int bufferIndex = 0;
                            // bufferIndex is passed by ref through all six calls, so each string
                            // starts where the previous one ended. The fields must therefore be
                            // read in this order, the same order whose lengths UpdateFirmware adds
                            // up to skip the header.
                            companyName = DataBuffering.GetStringFromBuffer(ref buffer, ref bufferIndex, MAX_CHARS_IN_COMPANY_NAME);
                            applicationName = DataBuffering.GetStringFromBuffer(ref buffer, ref bufferIndex, MAX_CHARS_IN_APPLICATION_NAME);
                            partNumber = DataBuffering.GetStringFromBuffer(ref buffer, ref bufferIndex, MAX_CHARS_IN_PART_NUMBER); 
                            instrumentFamily = DataBuffering.GetStringFromBuffer(ref buffer, ref bufferIndex, MAX_CHARS_IN_INSTRUMENT_FAMILY_NAME);
                            instrumentModel = DataBuffering.GetStringFromBuffer(ref buffer, ref bufferIndex, MAX_CHARS_IN_INSTRUMENT_MODEL_NAME); 
                            version = DataBuffering.GetStringFromBuffer(ref buffer, ref bufferIndex, MAX_CHARS_IN_VERSION_NAME);

                            bResult = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                bResult = false;
            }

            return bResult;
        }
        #endregion

        #region Validate Firmware Update File
        /// <summary>
        /// The &amp;&amp; chain skips every later check once one fails. Family and model are
        /// compared only when their flags are true, while company and application are compared
        /// whenever the header match runs.
        /// </summary>
        public static bool ValidateFirmwareUpdateFile(string firmwareFile, string desiredInstrumentFamily, string desiredInstrumentModel, bool bValidateFamily, bool bValidateModel)
        {
            bool bResult;
            string companyName;
            string applicationName;
            string partNumber;
            string instrumentFamily;
            string instrumentModel;
            string version;

            companyName = "";
            applicationName = "";
            partNumber = "";
            instrumentFamily = "";
            instrumentModel = "";
            version = "";

            bResult = true;
            // The checksum pass reads the whole file and returns false if a cancel flag stops it.
            // It opens the file without catching errors, so a missing file, or one shorter than
            // four bytes where the seek from the end fails, throws to the caller instead of
            // returning false.
            bResult = bResult && ValidateChecksum(firmwareFile);
            bResult = bResult && ReadHeader(firmwareFile, out companyName, out applicationName, out partNumber, out instrumentFamily, out instrumentModel, out version);
            bResult = bResult && ValidateHeader(desiredInstrumentFamily, desiredInstrumentModel, companyName, applicationName, partNumber, instrumentFamily, instrumentModel, bValidateFamily, bValidateModel);

            return bResult;
        }
        #endregion

        #region Compare Application Version
        public static int CompareApplicationVersion(string version1, string version2)
        {
            int instrumentVersionYear, instrumentVersionMonth, instrumentVersionRevision, instrumentVersionBuild;
            string[] splitInstrumentVersion = version1.Split(new char[] { '.' });
            instrumentVersionYear = Int32.Parse(splitInstrumentVersion[0]);
            instrumentVersionMonth = Int32.Parse(splitInstrumentVersion[1]);
            instrumentVersionRevision = Int32.Parse(splitInstrumentVersion[2]);
            instrumentVersionBuild = (splitInstrumentVersion.Length > 3) ? (Int32.Parse(splitInstrumentVersion[3])) : (Int32.MaxValue);

            int firmwareVersionYear, firmwareVersionMonth, firmwareVersionRevision, firmwareVersionBuild;
            string[] splitFirmwareVersion = version2.Split(new char[] { '.' });
            firmwareVersionYear = Int32.Parse(splitFirmwareVersion[0]);
            firmwareVersionMonth = Int32.Parse(splitFirmwareVersion[1]);
            firmwareVersionRevision = Int32.Parse(splitFirmwareVersion[2]);
            firmwareVersionBuild = (splitFirmwareVersion.Length > 3) ? (Int32.Parse(splitFirmwareVersion[3])) : (Int32.MaxValue);

            if (instrumentVersionYear < firmwareVersionYear)
                return -1; // instrument is older than firmware
            else if (instrumentVersionYear > firmwareVersionYear)
                return 1; // instrument is newer than firmware

            if (instrumentVersionMonth < firmwareVersionMonth)
                return -1; // instrument is older than firmware
            else if (instrumentVersionMonth > firmwareVersionMonth)
                return 1; // instrument is newer than firmware

            if (instrumentVersionRevision < firmwareVersionRevision)
                return -1; // instrument is older than firmware
            else if (instrumentVersionRevision > firmwareVersionRevision)
                return 1; // instrument is newer than firmware

            if (instrumentVersionBuild < firmwareVersionBuild)
                return -1; // instrument is older than firmware
            else if (instrumentVersionBuild > firmwareVersionBuild)
                return 1; // instrument is newer than firmware
            else
                return 0; // Versions are the same
        }
        #endregion

        #region Progress
        /// <summary>
        /// Publishes the progress of a firmware step (e.g. decryption) on FIRMWARE_UPDATE_PROGRESS_PERCENT.
        /// </summary>
        public static void SetProgressPercent(int percentComplete)
        {
            // The tag is looked up by name on every call through the service locator; with no tags
            // manager or no such tag, nothing is published and no error is raised.
            ITag tagPercent = null;
            ITagsManager tagsManager = CylavelServiceLocator.Instance.Tags;
            if (tagsManager != null && tagsManager.TryFindByName("FIRMWARE_UPDATE_PROGRESS_PERCENT", out tagPercent))
            {
                tagPercent.ValueStr = percentComplete.ToString();
            }
        }
        #endregion

        #region Find / Perform Firmware Update From USB
        /// <summary>
        /// The search reports DirectoryNotFound when the folder holds no matching file of a new
        /// enough version; a missing folder throws inside the scan and gives Failed instead.
        /// </summary>
        public enum Result
        {
            Success,
            Cancelled,
            DirectoryNotFound,
            FileInvalid,
            Failed
        }

        public class FirmwareUpdateEventArgs : EventArgs
        {
            public Result Result { get; private set; }
            public string FileName { get; private set; }
            public string Version { get; private set; }

            public FirmwareUpdateEventArgs(Result result, string fileName, string version)
            {
                Result = result;
                FileName = fileName;
                Version = version;
            }
        }

        public event EventHandler<FirmwareUpdateEventArgs> OnLatestFirmwareFindComplete;
        public event EventHandler<FirmwareUpdateEventArgs> OnFirmwareUpdateComplete;

        /// <summary>
        /// True when the folder holds an update file for this family and model of the running version or a newer one.
        /// </summary>
        public static bool IsFirmwareUpdateAvailable(DirectoryInfo di, string instrumentFamily, string instrumentModel, string version)
        {
            string latestVersion;
            try
            {
                // Only headers are read here, not checksums, so a file counted as available can
                // still fail ValidateFirmwareUpdateFile. A file of the running version also
                // counts, and any exception, such as a missing folder or a version that does not
                // parse, gives false.
                return FindLatestFirmwareFile(di, instrumentFamily, instrumentModel, version, out latestVersion) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Looks for the newest update file in the background; raises OnLatestFirmwareFindComplete.
        /// </summary>
        public void GetMostRecentFirmwareVersion(DirectoryInfo di, string instrumentFamily, string instrumentModel, string version)
        {
            // The flags are set before the thread starts, so a cancel requested as soon as this
            // method returns is not overwritten. Resetting the cancel flag also drops any request
            // left over from an earlier run.
            findingLatestFirmware = true;
            cancelFindLatestFirmware = false;
            // Threads built this way are foreground threads, and no handle is kept; the result
            // reaches callers only through OnLatestFirmwareFindComplete, which is raised on this
            // worker thread.
            new Thread(delegate() { FindLatestFirmware(di, instrumentFamily, instrumentModel, version); }).Start();
        }

        public void CancelFindLatestFirmware()
        {
            // Only sets the flag. A running checksum pass stops at its next chunk, and the worker
            // turns its result into Cancelled when it finishes, whatever it found.
            cancelFindLatestFirmware = true;
        }

        /// <summary>
        /// Copies the update file to the upgrade folder and decrypts its image there, for the instrument to install at
        /// its next power-up; raises OnFirmwareUpdateComplete.
        /// </summary>
        public void PerformFirmwareUpdateFromUSB(string instrumentFamily, string instrumentModel, string firmwareFile, ITagsManager tags)
        {
            performingFirmwareUpdate = true;
            cancelFirmwareUpdate = false;
            // Same pattern as GetMostRecentFirmwareVersion; OnFirmwareUpdateComplete is raised on
            // the new thread.
            new Thread(delegate() { UpdateFirmware(instrumentFamily, instrumentModel, firmwareFile); }).Start();
        }

        public void CancelFirmwareUpdate()
        {
            cancelFirmwareUpdate = true;
        }

        /// <summary>
        /// Scans the top level of the folder for files with the update extension and keeps the
        /// highest version among files whose headers read and match company, application, family
        /// and model. latestVersion starts at currentVersion, so older files are skipped. Because
        /// the test is &gt;= 0, an equal version also replaces the kept file, so among files of the
        /// same version the last one listed wins. Returns null, with latestVersion unchanged, when
        /// nothing qualifies.
        /// </summary>
        private static string FindLatestFirmwareFile(DirectoryInfo di, string desiredInstrumentFamily, string desiredInstrumentModel, string currentVersion, out string latestVersion)
        {
            string latestFile = null;
            latestVersion = currentVersion;
            foreach (FileInfo fi in di.GetFiles("*" + FIRMWARE_UPDATE_FILE_EXTENSION))
            {
                string companyName, applicationName, partNumber, instrumentFamily, instrumentModel, version;
                if (ReadHeader(fi.FullName, out companyName, out applicationName, out partNumber, out instrumentFamily, out instrumentModel, out version)
                    && ValidateHeader(desiredInstrumentFamily, desiredInstrumentModel, companyName, applicationName, partNumber, instrumentFamily, instrumentModel, true, true)
                    && CompareApplicationVersion(version, latestVersion) >= 0)
                {
                    latestFile = fi.FullName;
                    latestVersion = version;
                }
            }
            return latestFile;
        }

        /// <summary>
        /// The file the scan picked is checked again in full, checksum included, because the scan
        /// only read headers. Exceptions become Failed, and a cancel request overrides every
        /// result.
        /// </summary>
        private void FindLatestFirmware(DirectoryInfo di, string instrumentFamily, string instrumentModel, string currentVersion)
        {
            Result result;
            string file = null;
            string version = "";
            try
            {
                file = FindLatestFirmwareFile(di, instrumentFamily, instrumentModel, currentVersion, out version);
                if (file == null)
                    result = Result.DirectoryNotFound;
                else
                    result = ValidateFirmwareUpdateFile(file, instrumentFamily, instrumentModel, true, true) ? Result.Success : Result.FileInvalid;
            }
            catch (Exception)
            {
                result = Result.Failed;
            }
            if (cancelFindLatestFirmware)
                result = Result.Cancelled;

            // Both flags are cleared before the event is raised, so a handler can start a new
            // search at once without this thread resetting its flags afterwards.
            findingLatestFirmware = false;
            cancelFindLatestFirmware = false;
            if (OnLatestFirmwareFindComplete != null)
                OnLatestFirmwareFindComplete(this, new FirmwareUpdateEventArgs(result, file, version));
        }

        /// <summary>
        /// The source file is copied first, so validation, header stripping and decryption all work
        /// on the copy in the upgrade folder. The copy is validated in full and its header read
        /// again for the string lengths. The bytes between the header and the checksum then go to
        /// an intermediate image file, which is decrypted into DECRYPTED_FIRMWARE_UPGRADE_FILENAME.
        /// </summary>
        private void UpdateFirmware(string desiredInstrumentFamily, string desiredInstrumentModel, string firmwareFile)
        {
            Result result;
            // version starts empty so the completion event carries a value even when the header is
            // never read.
            string companyName, applicationName, partNumber, instrumentFamily, instrumentModel, version = "";
            string encryptedFile = Path.Combine(FIRMWARE_UPGRADE_PATH, ENCRYPTED_FIRMWARE_UPGRADE_FILENAME);
            string imageFile = Path.Combine(FIRMWARE_UPGRADE_PATH, "fw_image.cylavel");
            try
            {
                Directory.CreateDirectory(FIRMWARE_UPGRADE_PATH);
                File.Copy(firmwareFile, encryptedFile, true);
                if (ValidateFirmwareUpdateFile(encryptedFile, desiredInstrumentFamily, desiredInstrumentModel, true, true)
                    && ReadHeader(encryptedFile, out companyName, out applicationName, out partNumber, out instrumentFamily, out instrumentModel, out version))
                {
                    // the header's strings (2 bytes a character, 2 to end each) come before the encrypted image, the checksum after it
                    int headerBytes = 2 * (companyName.Length + applicationName.Length + partNumber.Length + instrumentFamily.Length + instrumentModel.Length + version.Length + 6);
                    using (FileStream fsIn = new FileStream(encryptedFile, FileMode.Open, FileAccess.Read))
                    using (FileStream fsOut = new FileStream(imageFile, FileMode.Create))
                    {
                        byte[] buffer = new byte[MAX_BYTES_TO_READ];
                        // Example: if the six strings total 40 characters, headerBytes is 2 × (40
                        // + 6) = 92, and a 10,000-byte file gives 10,000 − 92 − 4 = 9,904 image
                        // bytes, copied from offset 92.
                        long bytesLeft = fsIn.Length - headerBytes - NUM_CHECKSUM_BYTES;
                        int bytesRead;
                        fsIn.Seek(headerBytes, SeekOrigin.Begin);
                        // bytesLeft caps each read, so the four checksum bytes at the end are not
                        // copied; the loop also ends if Read returns 0 before bytesLeft reaches
                        // zero.
                        while (bytesLeft > 0 && (bytesRead = fsIn.Read(buffer, 0, (int)Math.Min(bytesLeft, MAX_BYTES_TO_READ))) > 0)
                        {
                            fsOut.Write(buffer, 0, bytesRead);
                            bytesLeft -= bytesRead;
                        }
                    }
                    // The cancel flag is passed by reference, so the call works with the field
                    // itself instead of a copy of its value at this point.
                    bool decrypted = FileEncryption.DecryptFile(imageFile, Path.Combine(FIRMWARE_UPGRADE_PATH, DECRYPTED_FIRMWARE_UPGRADE_FILENAME), FileEncryption.ENCRYPTION_KEY, ref cancelFirmwareUpdate, 0, 100);
                    // The intermediate image is deleted once DecryptFile returns, whether it
                    // returned true or false; the copied update file stays in the upgrade folder.
                    File.Delete(imageFile);
                    result = decrypted ? Result.Success : Result.Failed;
                }
                else
                {
                    result = Result.FileInvalid;
                }
            }
            catch (Exception)
            {
                result = Result.Failed;
            }
            // Checked after the work ends, so a cancel requested during the update marks it
            // Cancelled even when the decrypted file was already written.
            if (cancelFirmwareUpdate)
                result = Result.Cancelled;

            performingFirmwareUpdate = false;
            cancelFirmwareUpdate = false;
            if (OnFirmwareUpdateComplete != null)
                OnFirmwareUpdateComplete(this, new FirmwareUpdateEventArgs(result, firmwareFile, version));
        }
        #endregion

        #region Helper Functions for Firmware Update Validation
        /// <summary>
        /// Company and application must equal COMPANY_NAME and APPLICATION_NAME with case taken
        /// into account; family and model are compared only when their flags are set.
        /// </summary>
        private static bool ValidateHeader(string desiredInstrumentFamily, string desiredInstrumentModel, string companyName, string applicationName, string partNumber, string instrumentFamily, string instrumentModel, bool bValidateFamily, bool bValidateModel)
        {
            bool bResult = true;

            bResult = bResult && String.Compare(companyName, COMPANY_NAME) == 0;
            bResult = bResult && String.Compare(applicationName, APPLICATION_NAME) == 0;

            if (true == bValidateFamily)
            {
                bResult = bResult && string.Compare(instrumentFamily, desiredInstrumentFamily) == 0;
            }
            if (true == bValidateModel)
            {
                bResult = bResult && string.Compare(instrumentModel, desiredInstrumentModel) == 0;
            }

            return bResult;
        }

        /// <summary>
        /// Adds every byte except the last four as unsigned values into an int, which wraps past
        /// Int32.MaxValue as unchecked arithmetic does, and compares the total with the int read
        /// from those last four bytes. A pass stopped by a running operation's cancel flag returns
        /// false.
        /// </summary>
        private static bool ValidateChecksum(string sourceFilename)
        {
            byte[] buffer = new byte[MAX_BYTES_TO_READ];
            int bytesRead = 0;
            int cumulativeBytesRead = 0;
            bool bOperationStopped = false;
            bool bResult = false;
            int checksumOfData = 0;
            int checksumFromFile = 0;

            using (FileStream fileStream = new FileStream(sourceFilename, FileMode.Open, FileAccess.Read))
            {
                // First seek to the end of file to get the embedded checksum
                int offset = 0;
                fileStream.Seek(-NUM_CHECKSUM_BYTES, SeekOrigin.End);
                fileStream.Read(buffer, 0, NUM_CHECKSUM_BYTES);
                checksumFromFile = DataBuffering.GetInt4FromBuffer(ref buffer, ref offset);

                // Now seek to the beginning of the file to calculate overall checksum
                fileStream.Seek(0, SeekOrigin.Begin);
                bytesRead = fileStream.Read(buffer, 0, MAX_BYTES_TO_READ);
                cumulativeBytesRead += bytesRead;
                while (bytesRead > 0)
                {
                    bOperationStopped = (findingLatestFirmware && cancelFindLatestFirmware) || (performingFirmwareUpdate && cancelFirmwareUpdate);
                    if (true == bOperationStopped)
                    {
                        break;
                    }

                    // Chunks of four bytes or fewer are skipped; as long as each read fills the
                    // buffer, such a chunk can only hold checksum bytes.
                    if (bytesRead > NUM_CHECKSUM_BYTES)
                    {
                        // Example: a 40,000-byte file gives a first chunk of 32,768, below 39,996,
                        // so it is summed whole. The second chunk of 7,232 brings the count to
                        // 40,000, so bytesFromEndOfFile is 4 − 0 = 4 and only its first 7,228
                        // bytes are summed.
                        if (cumulativeBytesRead < ((int)fileStream.Length - NUM_CHECKSUM_BYTES)) // Exclude the last 4 bytes because those consist of the checksum of the rest of the file
                        {
                            checksumOfData += CalculateChecksum(ref buffer, bytesRead);
                        }
                        else
                        {
                            // Handle reaching the checksum at the end of file, whose bytes are not part of the data
                            int bytesFromEndOfFile = NUM_CHECKSUM_BYTES - ((int)fileStream.Length - cumulativeBytesRead);

                            // Insure that any remaining data part of the file is added to the checksum
                            int bytesLeftToRead = bytesRead - bytesFromEndOfFile;
                            if (bytesLeftToRead > 0)
                            {
                                checksumOfData += CalculateChecksum(ref buffer, bytesLeftToRead);
                            }
                        }
                    }

                    bytesRead = fileStream.Read(buffer, 0, MAX_BYTES_TO_READ);
                    cumulativeBytesRead += bytesRead;
                }
            }

            // A stopped pass fails even if its partial sum would match, which is how a cancel
            // becomes a false result for ValidateFirmwareUpdateFile.
            bResult = (false == bOperationStopped) && (checksumFromFile == checksumOfData);

            return bResult;
        }

        /// <summary>
        /// Adds the first count bytes as values 0 to 255. One 32,768-byte chunk adds at most 32,768
        /// × 255 = 8,355,840, so it cannot overflow alone; the running total in ValidateChecksum
        /// can wrap after roughly 8.4 million bytes of value 255.
        /// </summary>
        private static int CalculateChecksum(ref byte[] buffer, int count)
        {
            int result = 0;

            for (int index = 0; index < count; ++index)
            {
                result += buffer[index];
            }

            return result;
        }
        #endregion
    }
}
