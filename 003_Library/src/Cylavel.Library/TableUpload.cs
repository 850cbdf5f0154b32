/*
 * Finds, checks and applies instrument table files from a folder. GetMostRecentTableVersion and
 * PerformTableUpdateFromUSB each run on their own new thread and report through a static event
 * raised on that thread, so handlers do not run on the caller's thread. Both read files through
 * ReadTable. ReadTable validates the file against the instrument family and model, extracts the
 * encrypted payload into the temp folder, decrypts and decodes it into tags, and always removes
 * the temp copy. A null table from ReadTable is reported as FileBlocked. The version reported is
 * the value of the table's version tag, or empty when none is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Cylavel.Common;
using Cylavel.Tags.Serializer;

namespace Cylavel.Library
{
    /// <summary>
    /// Uploads an instrument table (the concentration linearizer) from a USB folder. A table file (.tapitbl) has the
    /// config file's header (company, application, part number, instrument family and model), the table's tags in the tag
    /// XML format encrypted with FileEncryption, the header length and the checksum; its version is the value of its
    /// CONC_LINEARIZER_VERSION tag.
    /// </summary>
    public static class TableUpload
    {
        public const string TABLE_FILE_EXTENSION = ".tapitbl";
        public const string TABLE_VERSION_TAG = "CONC_LINEARIZER_VERSION";

        public enum Result
        {
            Unknown,
            FileUpdateSucceeded,
            FileNonExistant,
            FileBlocked
        }

        public class TableUpdateEventArgs : EventArgs
        {
            public Result Result { get; private set; }
            public string FileName { get; private set; }
            public string Version { get; private set; }

            public TableUpdateEventArgs(Result result, string fileName, string version)
            {
                Result = result;
                FileName = fileName;
                Version = version;
            }
        }

        public static event EventHandler<TableUpdateEventArgs> OnLatestTableFindComplete;
        public static event EventHandler<TableUpdateEventArgs> OnTableUpdateComplete;

        /// <summary>
        /// True when the folder holds at least one file with the table extension; any error while
        /// listing, such as a missing folder, gives false.
        /// </summary>
        public static bool IsTableUpdateAvailable(DirectoryInfo di, string instrumentFamily, string instrumentModel)
        {
            try
            {
                return di.GetFiles("*" + TABLE_FILE_EXTENSION).Length > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the newest table file in the background; raises OnLatestTableFindComplete with FileUpdateSucceeded when
        /// it is a table for this instrument, FileBlocked when not.
        /// </summary>
        public static void GetMostRecentTableVersion(DirectoryInfo di, string instrumentFamily, string instrumentModel)
        {
            new Thread(delegate()
            {
                // FileNonExistant is kept when the folder has no table file or listing it fails.
                Result result = Result.FileNonExistant;
                string fileName = "";
                string version = "";
                FileInfo latest = null;
                try
                {
                    foreach (FileInfo fi in di.GetFiles("*" + TABLE_FILE_EXTENSION))
                    {
                        // The newest file is chosen by LastWriteTime; the comparison is strict, so
                        // on a tie the file listed first wins.
                        if (latest == null || fi.LastWriteTime > latest.LastWriteTime)
                            latest = fi;
                    }
                }
                catch (Exception)
                {
                    // A listing failure counts as no file, so the event reports FileNonExistant
                    // with an empty file name.
                    latest = null;
                }
                if (latest != null)
                {
                    fileName = latest.FullName;
                    IList<ITag> table = ReadTable(fileName, instrumentFamily, instrumentModel);
                    // A null table means validation, extraction, decryption or decoding failed;
                    // the event then reports FileBlocked with an empty version.
                    result = (table != null) ? Result.FileUpdateSucceeded : Result.FileBlocked;
                    foreach (ITag tag in table ?? new List<ITag>())
                    {
                        // If several tags carry the version name, the last one read wins.
                        if (tag.Name == TABLE_VERSION_TAG)
                            version = tag.ValueStr;
                    }
                }
                // The handler runs on this worker thread.
                if (OnLatestTableFindComplete != null)
                    OnLatestTableFindComplete(typeof(TableUpload), new TableUpdateEventArgs(result, fileName, version));
            }).Start();
        }

        /// <summary>
        /// Writes the table file's tag values to the instrument's tags in the background; raises OnTableUpdateComplete.
        /// </summary>
        public static void PerformTableUpdateFromUSB(string instrumentFamily, string instrumentModel, string tableFile, ITagsManager tags)
        {
            new Thread(delegate()
            {
                // FileBlocked is kept when ReadTable returns null; no tag is touched then.
                Result result = Result.FileBlocked;
                string version = "";
                IList<ITag> table = ReadTable(tableFile, instrumentFamily, instrumentModel);
                if (table != null)
                {
                    try
                    {
                        foreach (ITag tag in table)
                        {
                            // If FindByName throws or returns null, the catch reports Unknown.
                            // Tags written before that point keep their new values, because
                            // nothing is rolled back.
                            tags.FindByName(tag.Name).ValueStr = tag.ValueStr;
                            if (tag.Name == TABLE_VERSION_TAG)
                                version = tag.ValueStr;
                        }
                        result = Result.FileUpdateSucceeded;
                    }
                    catch (Exception)
                    {
                        result = Result.Unknown;
                    }
                }
                if (OnTableUpdateComplete != null)
                    OnTableUpdateComplete(typeof(TableUpload), new TableUpdateEventArgs(result, tableFile, version));
            }).Start();
        }

        /// <summary>
        /// The tags of a table file made for this family and model, or null.
        /// </summary>
        private static IList<ITag> ReadTable(string tableFile, string instrumentFamily, string instrumentModel)
        {
            // The temp copy takes the table file's own name inside the temp folder.
            string encryptedTable = Path.Combine(Configuration.TempFolder, Path.GetFileName(tableFile));
            try
            {
                // Validation runs before anything is written to the temp folder.
                if (!ConfigUploadDownload.ValidateConfigFile(tableFile, instrumentFamily, instrumentModel, true, true))
                    return null;
                Directory.CreateDirectory(Configuration.TempFolder);
                ConfigUploadDownload.ExtractConfigZipFile(tableFile, encryptedTable);
                MemoryStream xml = FileEncryption.DecryptFile(new MemoryStream(File.ReadAllBytes(encryptedTable)), FileEncryption.ENCRYPTION_KEY);
                // The bytes are copied into a fresh stream, so the reader starts at position 0
                // whatever the decrypted stream's position is.
                using (StreamReader reader = new StreamReader(new MemoryStream(xml.ToArray())))
                {
                    return new TagDefinitionXmlDecoder(true).DecodeTags(reader);
                }
            }
            catch (Exception)
            {
                // Any failure becomes null, which both callers report as FileBlocked.
                return null;
            }
            finally
            {
                // This runs on success and on failure, so no extracted copy is left in the temp
                // folder.
                if (File.Exists(encryptedTable))
                    File.Delete(encryptedTable);
            }
        }
    }
}
