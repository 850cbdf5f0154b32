/*
 * Static helpers for a data logger's CSV files and the folders that hold them. BuildFileHeader and
 * BuildFileLine make matching comma-separated rows: two timestamp columns, then one column per log
 * tag (keys in the header, values in data rows). Backup copies are named by inserting "_bk" and a
 * zero-padded index before the extension. GetNextOldFileName builds such a name,
 * GetOldestFileForDataCollector finds the lowest existing one, and GetDataCollectorFromFileName
 * maps a name back to its collector and index. Other helpers pick the oldest file or subdirectory
 * for cleanup, check free disk space through the platform, and rework header lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Cylavel.Common;

namespace Cylavel.DataLogger
{
    public partial class DataLogger
    {
        public class Utilities
        {
            #region Log file name formatting and management

            /// <summary>
            /// Columns line up with BuildFileHeader because both enumerate the same dictionary,
            /// whose Keys and Values come out in matching order.
            /// </summary>
            public static string BuildFileLine(DateTime dt, Dictionary<string, string> logTags)
            {
                StringBuilder s = new StringBuilder();

                string timeLocal = dt.ToShortDateString() + " " + dt.ToLongTimeString();

                s.Append(timeLocal);
                s.Append(", ");

                // ToUniversalTime treats a time of unspecified kind as local; the UTC value is
                // appended with the culture's default DateTime formatting.
                DateTime dtemp = dt.ToUniversalTime();
                s.Append(dtemp);
                s.Append(", ");

                foreach (string t in logTags.Values)
                {
                    s.Append(t);
                    s.Append(", ");
                }
                // The two timestamp columns guarantee a trailing ", " exists, so this always
                // strips only a separator, even when logTags is empty.
                s.Remove(s.Length - 2, 2);
                return s.ToString();
            }

            public static string BuildFileHeader(Dictionary<string, string> logTags)
            {
                StringBuilder s = new StringBuilder();
                
                s.Append("Date & Time (Local), ");
                s.Append("Date & Time (UTC), ");

                foreach (string t in logTags.Keys)
                {
                    s.Append(t);
                    s.Append(", ");
                }
                s.Remove(s.Length - 2, 2);
                return s.ToString();
            }

            public static string GetNextOldFileName(string baseFileName, int nextIndex)
            {
                // Example: "log.csv" with index 7 gives "log_bk007.csv". Any directory part of
                // baseFileName is dropped, and indices above 999 keep all their digits because
                // PadLeft never truncates.
                string nextName = Path.GetFileNameWithoutExtension(baseFileName) + "_bk" + nextIndex.ToString().PadLeft(3, '0') + Path.GetExtension(baseFileName);
                return nextName;
            }

            /// <summary>
            /// Returns a bare file name relative to directory, or "" when nothing is found. It
            /// scans backup indices from 1 upward and returns the first that exists, so gaps in
            /// numbering are skipped. When no backup is found and includeBaseFile is set, the live
            /// file itself is the fallback.
            /// </summary>
            public static string GetOldestFileForDataCollector(string directory, string baseFileName, bool includeBaseFile)
            {
                string nextFileNameToProcess = "";

                // The wildcard can match names that are not real backups; GetHighestBackupIndex
                // filters those out when setting the scan limit.
                string searchString = Path.GetFileNameWithoutExtension(baseFileName) + "_bk*" + Path.GetExtension(baseFileName);

                string[] foundFileNames = Directory.GetFiles(directory, searchString);
                if ((foundFileNames != null) && (foundFileNames.Length > 0))
                {
                    bool found = false;
                    int nextIndex = 1;
                    // If no match parses as a backup, maxIndex is 0 and the do-loop still probes
                    // index 1 once before stopping.
                    int maxIndex = GetHighestBackupIndex(baseFileName, foundFileNames);
                    do
                    {
                        nextFileNameToProcess = Path.GetFileNameWithoutExtension(baseFileName) + "_bk" + nextIndex.ToString().PadLeft(3, '0') + Path.GetExtension(baseFileName);
                        found = File.Exists(Path.Combine(directory, nextFileNameToProcess));
                        nextIndex++;
                    } while (!found && nextIndex <= maxIndex);
                    if (!found)
                        nextFileNameToProcess = "";
                }
                if (includeBaseFile && nextFileNameToProcess == "")
                {
                    if (File.Exists(Path.Combine(directory, baseFileName)))
                        nextFileNameToProcess = baseFileName;
                }
                return nextFileNameToProcess;
            }

            /// <summary>
            /// Example: for "log.csv" and files "log_bk002.csv", "log_bk010.csv" and "log_bk2.csv",
            /// the result is 10. The round-trip check against GetNextOldFileName rejects
            /// "log_bk2.csv", because index 2 rebuilds as "log_bk002.csv". Returns 0 when nothing
            /// qualifies.
            /// </summary>
            private static int GetHighestBackupIndex(string baseFileName, string[] fileNames)
            {
                string prefix = Path.GetFileNameWithoutExtension(baseFileName) + "_bk";
                int maxIndex = 0;
                foreach (string f in fileNames)
                {
                    string n = Path.GetFileNameWithoutExtension(f);
                    int i;
                    if (n.Length > prefix.Length && int.TryParse(n.Substring(prefix.Length), out i) && i > maxIndex
                        && string.Equals(GetNextOldFileName(baseFileName, i), Path.GetFileName(f), StringComparison.OrdinalIgnoreCase))
                        maxIndex = i;
                }
                return maxIndex;
            }
            #endregion

            #region Manage earliest files
            /// <summary>
            /// Returns the position in fileList of the existing file with the earliest
            /// LastWriteTime. Missing files are skipped. The result is -1 if the list is empty or
            /// none exist. On equal times the earlier list entry wins because the comparison is
            /// strict.
            /// </summary>
            public static int FindEarliestModifiedFile(string directory, List<string> fileList)
            {
                int retIndex = -1;
                DateTime creationTime = DateTime.MaxValue;

                for (int index = 0; index < fileList.Count; index++)
                {
                    string filenameWithPath = Path.Combine(directory, fileList[index]);
                    if (File.Exists(filenameWithPath))
                    {
                        FileInfo fInfo = new FileInfo(filenameWithPath);
                        if (fInfo.LastWriteTime < creationTime)
                        {
                            creationTime = fInfo.LastWriteTime;
                            retIndex = index;
                        }

                    }
                }
                return retIndex;
            }

            /// <summary>
            /// Picks by CreationTime, not last write time, and returns "" when there are no
            /// subdirectories.
            /// </summary>
            public static string GetOldestSubdirectoryName(string baseDirectory)
            {
                string oldestSubdirName = "";
                DirectoryInfo baseDir = new DirectoryInfo(baseDirectory);
                DirectoryInfo[] subdirs = baseDir.GetDirectories("*");
                DateTime subdirAge = DateTime.MaxValue;
                foreach (DirectoryInfo d in subdirs)
                {
                    if (d.CreationTime < subdirAge)
                    {
                        subdirAge = d.CreationTime;
                        oldestSubdirName = d.ToString();
                    } 
                }
                return oldestSubdirName;
            }

            /// <summary>
            /// Deletes the chosen subdirectory recursively with all its contents; returns false
            /// only when there was none to delete.
            /// </summary>
            public static bool DeleteOldestSubDirectory(string baseDirectory)
            {
                bool retVal = false;

                string oldestSubdirName = GetOldestSubdirectoryName(baseDirectory);
                if (oldestSubdirName != "")
                {
                    Directory.Delete(Path.Combine(baseDirectory, oldestSubdirName), true);
                    retVal = true;
                }
                return retVal;
            }
            #endregion

            /// <summary>
            /// A failed platform query counts as not enough space. The check is strictly
            /// greater-than on the bytes available to the caller; the two total figures are unused.
            /// </summary>
            public static bool IsEnoughDiskSpaceAvailable(ICylavelPlatform platform, string folder, ulong thresholdValue)
            {
                ulong freeBytesAvailable, totalNumberOfBytes, totalNumberOfFreeBytes;
                bool ret = false;
                bool success;

                success = platform.GetDiskFreeSpace(folder, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes);
                ret = (success && freeBytesAvailable > thresholdValue);
                return ret;
            }

            #region CSV field manipulations

            /// <summary>
            /// Drops the two timestamp columns and rejoins the rest with commas, without trimming.
            /// Example: "Local, UTC, Temp, Pressure" gives " Temp, Pressure". Lines with two or
            /// fewer fields give "".
            /// </summary>
            public static string GetLogTagNamesFromHeaderLine(string itemNames)
            {
                string[] tags = itemNames.Split(',');
                StringBuilder retStr = new StringBuilder();
                if (tags.Length > 2)
                {
                    for (int index = 2; index < tags.Length; index++)
                    {
                        retStr.Append(tags[index]);
                        if (index < (tags.Length - 1))
                            retStr.Append(',');
                    }
                }
                return retStr.ToString();
            }

            /// <summary>
            /// Keeps the first two columns as they are and replaces each later tag name with its
            /// HmiLabel, falling back to the trimmed name when no tag matches. Lines with two or
            /// fewer fields give "".
            /// </summary>
            public static string GetLogFileHeaderLine(string itemNames, ITagsManager tagsManager)
            {
                string[] tags = itemNames.Split(',');

                StringBuilder retStr = new StringBuilder();
                ITag vtag;
                string tempStr;
                if (tags.Length > 2)
                {
                    for (int index = 0; index < tags.Length; index++)
                    {
                        // if byte 2+, lookup HmiLabel
                        try
                        {
                            if (index < 2)
                                retStr.Append(tags[index]);
                            else
                            {
                                tempStr = tags[index].Trim();
                                // The boolean result is ignored; the label choice depends on vtag
                                // being null when no tag is found.
                                tagsManager.TryFindByName(tempStr, out vtag);
                                retStr.Append(vtag != null ? vtag.HmiLabel : tempStr);
                            }

                            // If an exception is swallowed below, that column and its separator
                            // are both missing from the result.
                            if (index < (tags.Length - 1))
                                retStr.Append(',');

                        }
                        catch (Exception) { }
                    }
                }
                return retStr.ToString();
            }
            #endregion

            /// <summary>
            /// index is 0 for a collector's live file, the parsed number for a backup, and -1 with
            /// a null dc when nothing matches. Collectors are tried in enumeration order, and the
            /// first match wins.
            /// </summary>
            public static void GetDataCollectorFromFileName(string filenameWithPath, DataCollectorManager dcm, out DataCollector dc, out int index)
            {
                dc = null;
                index = -1;
                string t = Path.GetFileNameWithoutExtension(filenameWithPath);
                foreach (DataCollector d in dcm)
                {
                    string e = Path.GetFileNameWithoutExtension(d.FileName);
                    if (t.StartsWith(e))
                    {
                        if (t.Length == e.Length)
                        {
                            dc = d;
                            index = 0;
                            break;
                        }
                        else
                        {
                            string temp1 = t.Substring(e.Length);
                            int parsed;
                            // A shared prefix alone is not enough. With collector "log.csv",
                            // "logger.csv" leaves "ger" and is passed over, while "log_bk003.csv"
                            // yields index 3.
                            if (temp1.StartsWith("_bk") && int.TryParse(temp1.Substring("_bk".Length), out parsed))
                            {
                                dc = d;
                                index = parsed;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
