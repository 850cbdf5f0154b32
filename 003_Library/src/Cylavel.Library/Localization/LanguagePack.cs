/*
 * Reads, checks, finds, installs and unpacks language pack files. A pack starts with a
 * fixed-layout header of version, instrument family, language name, culture code and creation
 * time. It ends with a 4-byte checksum of all preceding bytes. ValidateLanguagePackFile combines
 * both checks and gates finding and unpacking. Finding and installing run on new threads and
 * report only through the two static completion events. Unpacking cuts the payload between header
 * and trailer into a temporary ZIP that the platform then extracts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using Cylavel.Common;

namespace Cylavel.Library.Localization
{
    public class LanguagePack
    {
        public const string CYLAVEL_LANGUAGE_PACK_EXTENSION = "tapilpk";
        public const string ZIP_FILE_EXTENSION = "zip";
        public const int VERSION = 1;

        /// <summary>
        /// Chunk size for the checksum pass and for ZIP extraction; the same buffers also take the
        /// 4-byte and 2-byte trailer reads.
        /// </summary>
        public const int MAX_BYTES_TO_READ = 32768;     // 32kB
        public const int NUM_CHECKSUM_BYTES = 4;       // 4 bytes

        public const int MIN_SIZE_OF_LANGUAGE_PACK_FILE = 2048;  // 2kB - Low threshold to catch corrupted file copies

        public const int MAX_CHARS_IN_VERSION = 4;            // 1 to 9999
        public const int MAX_CHARS_IN_INSTRUMENT_FAMILY_NAME = 21;
        public const int MAX_CHARS_IN_LANGUAGE_CODE = 6;
        public const int MAX_CHARS_IN_LANGUAGE_NAME = 21;
        public const int MAX_CHARS_IN_CREATION_TIME = 22;  // 2009/12/01 12:00:00

        /// <summary>
        /// ReadHeader decodes only this many leading bytes, so all header fields have to lie within
        /// them.
        /// </summary>
        public const int MAX_FIXED_HEADER_BYTES = 190;

        public const string LOCALIZATION_FOLDER_PREFIX = "Cylavel.Local";
        public const string COMMON_LOCALIZATION_FOLDER_NAME = "Common";

        enum States
        {
            IDLE = 0,
            CANCELLED = 1,
            CHECKING_FOR_NEW = 2,
            INSTALLING = 3,
        }
        
        /// <summary>
        /// UNDEFINED never reaches a handler: the find path reports SUCCESS or CHECK_FAILED, and
        /// the install path reports SUCCESS or INSTALL_FAILED.
        /// </summary>
        public enum Result
        {
            UNDEFINED = 0,
            CANCELLED = 1,
            SUCCESS = 2,
            FAILED_UNKNOWN = 3,
            CHECK_FAILED = 4,
            INSTALL_FAILED = 5,            
        }

        /// <summary>
        /// Carries the outcome plus two parallel lists in which FileNames[i] is the pack whose
        /// language name is Languages[i]. The constructor stores the list references as given.
        /// </summary>
        public class LanguagePackUpdateEventArgs : EventArgs
        {
            private Result result;

            private List<string> fileNames;
            private List<string> languages;

            public Result Result
            {
                get { return result; }
            }

            public List<string> FileNames
            {
                get { return fileNames; }
            }

            public List<string> Languages
            {
                get { return languages; }
            }

            public LanguagePackUpdateEventArgs(Result result, List<string> fileNames, List<string> languages)
            {
                this.result = result;
                this.fileNames = fileNames;
                this.languages = languages;
            }
        }


        /// <summary>
        /// Event that is raised when looking for new language pack files has completed.
        /// </summary>
        public static event EventHandler<LanguagePackUpdateEventArgs> OnFindingNewLanguagePacksComplete;

        /// <summary>
        /// Event that is raised when new language pack files have been installed
        /// </summary>
        public static event EventHandler<LanguagePackUpdateEventArgs> OnInstallingNewLanguagePacksComplete;

        /// <summary>
        /// Returns true only when the file is at least 2048 bytes, every field decodes and the
        /// creation time parses. The outs start as -1, "N/A" and DateTime.MinValue. If a later step
        /// throws, fields decoded before it keep their values although false is returned, so the
        /// result must be checked before using them.
        /// </summary>
        public static bool ReadHeader(string languagePackFileName, out int version, out string instrumentFamily,
                                        out string languageName, out string languageCultureCode, out DateTime creationTime)
        {
            bool status = false;

            version = -1;
            instrumentFamily = "N/A";
            languageName = "N/A";
            languageCultureCode = "N/A";
            creationTime = DateTime.MinValue;

            try
            {
                byte[] buffer = new byte[MAX_FIXED_HEADER_BYTES];
                int bytesRead;

                using (FileStream fsSource = new FileStream(languagePackFileName, FileMode.Open, FileAccess.Read))
                {
                    // A file shorter than the minimum is rejected without reading, so a truncated
                    // copy fails here even if it passed the checksum.
                    if (fsSource.Length < MIN_SIZE_OF_LANGUAGE_PACK_FILE)
                    {
                        status = false;
                    }
                    else
                    {
                        bytesRead = fsSource.Read(buffer, 0, MAX_FIXED_HEADER_BYTES);

                        if (bytesRead > 0)
                        {
                            int index = 0;

                            // index moves forward with each read, so the order of these calls is
                            // the on-disk order: version, instrument family, language name,
                            // culture code, creation time.
                            version = DataBuffering.GetInt4FromBuffer(ref buffer, ref index);
                            instrumentFamily = DataBuffering.GetStringFromBuffer(ref buffer, ref index, MAX_CHARS_IN_INSTRUMENT_FAMILY_NAME);
                            languageName = DataBuffering.GetStringFromBuffer(ref buffer, ref index, MAX_CHARS_IN_LANGUAGE_NAME);
                            languageCultureCode = DataBuffering.GetStringFromBuffer(ref buffer, ref index, MAX_CHARS_IN_LANGUAGE_CODE);

                            string createdAt = DataBuffering.GetStringFromBuffer(ref buffer, ref index, MAX_CHARS_IN_CREATION_TIME);
                            // DateTime.Parse uses the current culture; text it cannot parse throws
                            // and makes the whole header count as invalid.
                            creationTime = DateTime.Parse(createdAt);

                            status = true;
                        } // if bytesRead > 0
                    } // if (fsSource.Length < MIN_SIZE_OF_LANGUAGE_PACK_FILE)
                }
            }
            catch (Exception)
            {
                status = false;
            }

            return status;
        }


        /// <summary>
        /// The &amp;&amp; short-circuits, so the header is read only when the checksum matches. The
        /// header values are discarded, and callers that need them read the header again.
        /// </summary>
        public static bool ValidateLanguagePackFile(string languagePackFile)
        {
            bool status = true;

            status = status && ValidateChecksum(languagePackFile);

            int version;
            string familyName;
            string languageName;
            string languageCultureCode;
            DateTime creationTime;

            status = status && ReadHeader(languagePackFile, out version, out familyName, out languageName, out languageCultureCode, out creationTime); // reads info out of header

            return status;
        }


        /// <summary>
        /// Checks for new language pack files
        /// </summary>
        /// <param name="diSource"></param>
        public static void CheckForNewLanguagePackFiles(string instrumentFamily, DirectoryInfo diSource, DirectoryInfo diCurrent)
        {
            // Returns at once; the outcome arrives only through OnFindingNewLanguagePacksComplete.
            // That event is raised on this new thread, so handlers run off the caller's thread. It
            // is a foreground thread and keeps the process alive until the scan ends.
            Thread readThread = new Thread(new ThreadStart(delegate
            {
                FindNewLanguagePackFiles(instrumentFamily, diSource, diCurrent);
            }));

            readThread.Start();
        }

        /// <summary>
        /// Copy new language pack files to specificed target directory
        /// </summary>
        public static void InstallNewLanguagePackFiles(List<string> files, List<string> languages, DirectoryInfo diTarget)
        {
            // Same pattern as the check: the copy runs on a new foreground thread and reports only
            // through OnInstallingNewLanguagePacksComplete.
            Thread readThread = new Thread(new ThreadStart(delegate
            {
                CopyNewLanguagePackFiles(files, languages, diTarget);
            }));

            readThread.Start();
        }

        
        
        /// <summary>
        /// Copies each file into diTarget under its own file name, overwriting an existing one; the
        /// files are not validated again here. The first failing copy stops the loop with
        /// INSTALL_FAILED, and earlier copies stay in place. Either way, the event carries the full
        /// lists that were passed in.
        /// </summary>
        private static void CopyNewLanguagePackFiles(List<string> files, List<string> languages, DirectoryInfo diTarget)
        {
            Result result = Result.UNDEFINED;

            try
            {
                string targetFile;

                foreach (string file in files)
                {
                    targetFile = Path.Combine(diTarget.FullName, Path.GetFileName(file));
                    File.Copy(file, targetFile, true);
                }

                result = Result.SUCCESS;
            }
            catch
            {
                result = Result.INSTALL_FAILED;
            }

            // A static event with no subscribers is null; with no instance to use, the type itself
            // is passed as sender.
            if (OnInstallingNewLanguagePacksComplete != null)
            {
                OnInstallingNewLanguagePacksComplete(typeof(LanguagePack), new LanguagePackUpdateEventArgs(result, files, languages));
            }
        }
        
        /// <summary>
        /// Find the list of new language pack files in the source folder to be copied to the current folder
        /// </summary>
        private static void FindNewLanguagePackFiles(string instrumentModel, DirectoryInfo diSource, DirectoryInfo diCurrent)
        {
            Result result = Result.UNDEFINED;
            List<string> files = new List<string>();
            List<string> languages = new List<string>();

            try
            {
                // Only the top level of diSource is searched.
                FileInfo[] finfos = diSource.GetFiles(string.Format("*.{0}", CYLAVEL_LANGUAGE_PACK_EXTENSION));

                foreach (FileInfo finfo in finfos)
                {
                    bool addToList = false;

                    bool valid = ValidateLanguagePackFile(finfo.FullName);

                    if (valid)
                    {
                        int incomingVersion;
                        string incomingInstrumentFamily;
                        string incomingLanguage;
                        string incomingLanguageCode;
                        DateTime incomingCreationTime;

                        bool incomingOK = ReadHeader(finfo.FullName, out incomingVersion, out incomingInstrumentFamily , out incomingLanguage,
                                            out incomingLanguageCode, out incomingCreationTime);

                        // Packs for another instrument family are skipped; the match is exact and
                        // case-sensitive.
                        bool available = instrumentModel.Equals(incomingInstrumentFamily);

                        if (incomingOK && available)
                        {
                            string existingFileName;
                            // The installed pack is looked up by culture code in diCurrent, which
                            // rescans and revalidates that folder once per incoming pack.
                            bool exists = Language.IsLanguagePackAvailable(incomingLanguageCode, diCurrent.FullName, out existingFileName);

                            if (exists)
                            {
                                int existingVersion;
                                string existingInstrumentFamily;
                                string existingLanguage;
                                string existingLanguageCode;
                                DateTime existingCreationTime;

                                bool existingOK = ReadHeader(existingFileName, out existingVersion,
                                        out existingInstrumentFamily , out existingLanguage, out existingLanguageCode, out existingCreationTime);

                                if (existingOK) // if the existing header is OK, check against creation time
                                {
                                    // Only a strictly later creation time replaces an installed
                                    // pack. Version numbers are not compared, and an equal time
                                    // leaves the pack out.
                                    if (incomingCreationTime > existingCreationTime)
                                    {
                                        addToList = true;
                                    }
                                }
                                else
                                {
                                    addToList = true; // if the existing header is corrupted, allow the file to be overwritten
                                }
                            }
                            else // if it doesn't exist
                            {
                                addToList = true;
                            }
                        }

                        if (addToList)
                        {
                            // files and languages grow together, so their indexes stay paired for
                            // the event.
                            files.Add(finfo.FullName);
                            languages.Add(incomingLanguage);
                        }
                    }
                }

                result = Result.SUCCESS;
            }
            catch
            {
                // Any exception, such as an unreadable source folder, reports CHECK_FAILED, and
                // the lists still hold whatever was collected before it.
                result = Result.CHECK_FAILED;
            }

            if (OnFindingNewLanguagePacksComplete != null)
            {
                OnFindingNewLanguagePacksComplete(typeof(LanguagePack), new LanguagePackUpdateEventArgs(result, files, languages));
            }
        }



        /// <summary>
        /// Compares the int in the last 4 bytes with the sum of every byte before them. Any read
        /// error, including a file shorter than 4 bytes where the seek fails, returns false.
        /// </summary>
        private static bool ValidateChecksum(string sourceFilename)
        {
            byte[] buffer = new byte[MAX_BYTES_TO_READ];
            int bytesRead = 0;
            int bytesReadTotal = 0;

            bool status = false;

            int checksum = 0;
            int filechecksum = 0;

            try
            {
            using (FileStream fsSource = new FileStream(sourceFilename, FileMode.Open, FileAccess.Read))
            {
                int index = 0;

                fsSource.Seek(-NUM_CHECKSUM_BYTES, SeekOrigin.End);
                fsSource.Read(buffer, 0, NUM_CHECKSUM_BYTES);
                // index starts at 0, so the stored checksum is decoded from the 4 bytes just read;
                // the buffer is then reused for the content.
                filechecksum = DataBuffering.GetInt4FromBuffer(ref buffer, ref index);
               
                fsSource.Seek(0, SeekOrigin.Begin); // from beginning of file
                bytesRead = fsSource.Read(buffer, 0, MAX_BYTES_TO_READ);
                bytesReadTotal += bytesRead;

                while (bytesRead > 0)
                {
                    // A read of 4 bytes or fewer is skipped; with full reads, that happens only
                    // when it holds nothing but checksum bytes.
                    if (bytesRead > NUM_CHECKSUM_BYTES)
                    {
                        // Example for a 40,000-byte file: the first read of 32,768 ends before
                        // byte 39,996, so all of it is summed. The second read of 7,232 reaches
                        // the end, bytesToCalculate is 4, and only the first 7,228 bytes are
                        // summed.
                        if (bytesReadTotal < (fsSource.Length - NUM_CHECKSUM_BYTES))
                        {
                            checksum += CalculateChecksum(ref buffer, bytesRead);
                        }
                        else
                        {
                            // bytesToCalculate is the number of bytes that should not be included
                            // in the checksum calculation
                            int bytesToCalculate = (int)(NUM_CHECKSUM_BYTES - (fsSource.Length - bytesReadTotal));
                            int bytesToZero = bytesRead - bytesToCalculate;

                            if (bytesToZero > 0)
                            {
                                checksum += CalculateChecksum(ref buffer, bytesToZero);
                            }
                        }
                    }

                    bytesRead = fsSource.Read(buffer, 0, MAX_BYTES_TO_READ);
                    bytesReadTotal += bytesRead;
                }
            }
            }
            catch (Exception)
            {
                return false;
            }

            // status shall be true if checksums match
            status = (filechecksum == checksum);

            return status;
        }

        /// <summary>
        /// Adds each byte as an unsigned value into an int, so bytes 1 and 255 give 256.
        /// </summary>
        private static int CalculateChecksum(ref byte[] buffer, int count)
        {
            int checksum = 0;

            for (int i = 0; i < count; i++)
            {
                checksum += (int)buffer[i];
            }

            return checksum;
        }

        /// <summary>
        /// Expects a layout of header, ZIP payload, a 2-byte header length and the 4-byte checksum,
        /// and writes only the payload to zipFileName.
        /// </summary>
        private static void ExtractZipFileFromLanguagePackFile(string languagePackFileName, string zipFileName)
        {
            byte[] buffer = new byte[MAX_BYTES_TO_READ];

            int bytesRead = 0;
            int bytesReadTotal = 0;

            using (FileStream fsOut = new FileStream(zipFileName, FileMode.Create))
            {
                using (FileStream fsIn = new FileStream(languagePackFileName, FileMode.Open, FileAccess.Read))
                {
                    int index = 0;

                    fsIn.Seek(-6, SeekOrigin.End); // 6 is offset of the checksum and the length of the header
                    fsIn.Read(buffer, 0, 2);   // read the header length

                    // This length is also the offset where the ZIP payload starts.
                    int headerLength = DataBuffering.GetInt2FromBuffer(ref buffer, ref index);

                    fsIn.Seek(headerLength, SeekOrigin.Begin); // skip over the the header

                    // Payload size is the length minus 6 trailer bytes minus the header. Example:
                    // a 40,000-byte file with a 200-byte header has 39,794 payload bytes. The
                    // first read of 32,768 is written whole. The second read of 7,032 brings the
                    // total to 39,800, so bytesToCopy is 6 and 7,026 bytes are written, dropping
                    // the trailer.
                    int bytesToZero = (int)(fsIn.Length - 1 - 6 - headerLength + 1);

                    bytesRead = fsIn.Read(buffer, 0, MAX_BYTES_TO_READ);
                    bytesReadTotal += bytesRead;

                    while (bytesRead > 0)
                    {
                        if (bytesReadTotal > bytesToZero)
                        {
                            int bytesToCopy = bytesReadTotal - bytesToZero;
                            int byteToWrite = bytesRead - bytesToCopy;

                            if (byteToWrite > 0)
                            {
                                fsOut.Write(buffer, 0, byteToWrite);
                            }
                        }
                        else
                        {
                            fsOut.Write(buffer, 0, bytesRead);
                        }

                        bytesRead = fsIn.Read(buffer, 0, MAX_BYTES_TO_READ);
                        bytesReadTotal += bytesRead;
                    }
                }
            }
        }


        /// <summary>
        /// Validates the pack, writes its payload beside it as a same-named .zip, and has the
        /// platform extract that into targetDirectory. It then deletes the temporary ZIP and, when
        /// asked, the pack. An invalid pack or any exception gives false; if extraction throws, the
        /// temporary ZIP stays on disk.
        /// </summary>
        public static bool UnzipLanguagePack(ICylavelPlatform platform, string languagePackFileName, string targetDirectory,
            bool deleteLanguagePackFile)
        {
            bool status;

            if (!ValidateLanguagePackFile(languagePackFileName))
            {
                status = false;
            }
            else
            {
                try
                {
                    // For example, fr.tapilpk becomes fr.zip in the same folder.
                    string zipFileName = Path.ChangeExtension(languagePackFileName, ZIP_FILE_EXTENSION);

                    ExtractZipFileFromLanguagePackFile(languagePackFileName, zipFileName);

                    platform.ExtractZipFile(zipFileName, targetDirectory);

                    // Delete temporary ZIP file after use
                    if (File.Exists(zipFileName))
                    {
                        File.Delete(zipFileName);
                    }

                    // Delete the language pack file if requested
                    if (deleteLanguagePackFile)
                    {
                        File.Delete(languagePackFileName);
                    }

                    status = true;

                }
                catch
                {
                    status = false;
                }
            }
           
            return status;
        }
    }
}
