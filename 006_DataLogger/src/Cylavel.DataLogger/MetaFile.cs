/*
 * Keeps per-log metadata: the open file's record count and time span, and a list of finalized
 * backup files, saved as comma-separated text named after the log tag. AddNewRecord updates the
 * open entry, and AddFinalizedFile copies it into the list and resets it. Flush rewrites the whole
 * file from memory, and either Read parses it back. The mutators, instance Read and Flush all lock
 * on the instance.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using Cylavel.Common;

namespace Cylavel.DataLogger
{
    public class MetaFile
    {
        private int id;
        private string datalogTagName;
        private string logItems;
        private List<IndividualFileInfo> finalizedFiles;
        /// <summary>
        /// Entry for the file being written; a MinValue start and MaxValue end mean it has no
        /// records yet, set by the constructor and after each AddFinalizedFile.
        /// </summary>
        private IndividualFileInfo currentFile;

        public int ID { get { return id; } }
        public string DatalogTagName { get { return datalogTagName; } }
        public string LogItems { get { return logItems; } }
        public List<IndividualFileInfo> FinalizedFiles { get { return finalizedFiles; } }
        public IndividualFileInfo CurrentFile { get { return currentFile; } }

        public MetaFile(int ID, string datalogTagName) {
            id = ID;
            this.datalogTagName = datalogTagName;
            currentFile = new IndividualFileInfo(0, 0, DateTime.MinValue, DateTime.MaxValue);
            finalizedFiles = new List<IndividualFileInfo>();
        }

        public void SetLogItems(string logItems){
            this.logItems = logItems;
        }

        /// <summary>
        /// startTime is taken only when bIsStartTime is true, while every call moves endTime. For
        /// example, records at 10:00 (start), 10:05 and 10:10 give a count of 3 and a span of
        /// 10:00–10:10.
        /// </summary>
        public void AddNewRecord(bool bIsStartTime, DateTime time) {
            lock (this) {
                currentFile.recordCount++;
                if (bIsStartTime)
                    currentFile.startTime = time;
                currentFile.endTime = time;
            }
        }

        /// <summary>
        /// The new finalized entry gets the given index and the open file's counters;
        /// currentFile.index itself is not changed by the reset.
        /// </summary>
        public void AddFinalizedFile(int index) {
            lock (this) {
                IndividualFileInfo fileInfo
                    = new IndividualFileInfo(index, currentFile.recordCount, currentFile.startTime, currentFile.endTime);
                finalizedFiles.Add(fileInfo);

                currentFile.recordCount = 0;
                currentFile.startTime = DateTime.MinValue;
                currentFile.endTime = DateTime.MaxValue;
            }
        }

        public void RemoveFinalizedFile(int index) {
            lock (this) {
                // An index of zero or less is ignored, only the first matching entry is removed,
                // and an unknown index does nothing.
                if (index > 0) {
                    IndividualFileInfo fileInfo = null;
                    foreach (IndividualFileInfo info in finalizedFiles) {
                        if (info.index == index) {
                            fileInfo = info;
                            break;
                        }
                    }

                    if (fileInfo != null)
                        finalizedFiles.Remove(fileInfo);
                }
            }
        }

        /// <summary>
        /// Reads from the configured data log folder and, unlike the static overload, catches
        /// nothing, so a missing line or bad field throws out of here. Parsed entries are appended
        /// to whatever finalizedFiles already holds.
        /// </summary>
        public void Read() {
            string path = Path.Combine(
                Configuration.DataLogFolder,
                datalogTagName + "_metadata.txt");
            if (File.Exists(path)) {
                lock (this) {
                    using (StreamReader reader = new StreamReader(path)) {
                        reader.ReadLine(); //read header "Meta-data for"
                        // The global line is only skipped, so logItems is not restored here and
                        // comes only from SetLogItems.
                        reader.ReadLine(); //skip global info
                        string line = reader.ReadLine(); //read current file info

                        // Fields are name, index, record count, start and end; parts[0] is ignored
                        // because Flush builds the name from the tag and index.
                        string[] parts = line.Split(',');
                        currentFile = new IndividualFileInfo(
                            int.Parse(parts[1]), int.Parse(parts[2]),
                            DateTime.Parse(parts[3]), DateTime.Parse(parts[4]));

                        while ((line = reader.ReadLine()) != null) {
                            parts = line.Split(',');
                            IndividualFileInfo info = new IndividualFileInfo(
                                int.Parse(parts[1]), int.Parse(parts[2]),
                                DateTime.Parse(parts[3]), DateTime.Parse(parts[4]));
                            finalizedFiles.Add(info);
                        }

                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Reads from folderPath instead of Configuration.DataLogFolder. m is always assigned: it
        /// keeps its defaults when the file is missing, and it may hold a partly filled list when
        /// parsing fails midway. No lock is taken because m is not yet shared.
        /// </summary>
        public static bool Read(int id, string datalogTagName, string folderPath, out MetaFile m) {
            bool b = false;
            m = new MetaFile(id, datalogTagName);
            try{
                string path = Path.Combine(folderPath, datalogTagName + "_metadata.txt");
                if (File.Exists(path)) {
                    using (StreamReader reader = new StreamReader(path)) {
                        reader.ReadLine(); //read header "Meta-data for"
                        reader.ReadLine(); //skip global info
                        string line = reader.ReadLine(); //read current file info

                        string[] parts = line.Split(',');
                        m.currentFile = new IndividualFileInfo(
                            int.Parse(parts[1]), int.Parse(parts[2]),
                            DateTime.Parse(parts[3]), DateTime.Parse(parts[4]));

                        while ((line = reader.ReadLine()) != null) {
                            parts = line.Split(',');
                            IndividualFileInfo info = new IndividualFileInfo(
                                int.Parse(parts[1]), int.Parse(parts[2]),
                                DateTime.Parse(parts[3]), DateTime.Parse(parts[4]));
                            m.finalizedFiles.Add(info);
                        }

                        reader.Close();
                    }

                    b = true;
                }
            }
            catch (Exception) {
                b = false;
            }

            return b;
        }

        /// <summary>
        /// FileMode.Create truncates, so the file is rewritten as header, global summary, open-file
        /// line, then one line per finalized file. Any exception is swallowed, so the caller gets
        /// no sign of a failed write.
        /// </summary>
        public void Flush() {
            lock (this) {
                string path = Path.Combine(
                    Configuration.DataLogFolder,
                    datalogTagName + "_metadata.txt");

                StringBuilder sb = new StringBuilder();
                try {
                    FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write);
                    StreamWriter writer = new StreamWriter(stream);
                    sb.Remove(0, sb.Length);
                    sb.Append("Meta-data for " + datalogTagName);
                    writer.WriteLine(sb.ToString());

                    // Global totals start from the open file and widen over the finalized ones.
                    // For example, an open file at 10:00–10:30 with 5 records and a finalized one
                    // at 09:00–09:59 with 40 give 45 records and a span of 09:00–10:30. While the
                    // open file holds its reset values, those seeds already span MinValue to
                    // MaxValue.
                    DateTime globalStart = currentFile.startTime, globalEnd = currentFile.endTime;
                    int totalRecord = currentFile.recordCount;
                    foreach (IndividualFileInfo info in finalizedFiles) {
                        totalRecord += info.recordCount;
                        if (info.startTime < globalStart) globalStart = info.startTime;
                        if (info.endTime > globalEnd) globalEnd = info.endTime;
                    }

                    //write global info
                    sb.Remove(0, sb.Length);
                    sb.Append(totalRecord.ToString());
                    sb.Append(",");
                    // A short date plus a long time follows the current culture and drops
                    // fractions of a second. Read parses with the same current-culture
                    // DateTime.Parse, so the file round-trips only under that culture.
                    sb.Append(globalStart.ToShortDateString() + " " + globalStart.ToLongTimeString()); //start time
                    sb.Append(",");
                    sb.Append(globalEnd.ToShortDateString() + " " + globalEnd.ToLongTimeString()); //end time
                    sb.Append(",");
                    sb.Append(logItems);
                    writer.WriteLine(sb.ToString());

                    //write current file info
                    sb.Remove(0, sb.Length);
                    sb.Append(datalogTagName); //log name
                    sb.Append(",");
                    sb.Append(currentFile.index.ToString()); //file index
                    sb.Append(",");
                    sb.Append(currentFile.recordCount); //record count
                    sb.Append(",");
                    sb.Append(currentFile.startTime.ToShortDateString() + " " + currentFile.startTime.ToLongTimeString()); //start time
                    sb.Append(",");
                    sb.Append(currentFile.endTime.ToShortDateString() + " " + currentFile.endTime.ToLongTimeString()); //end time
                    writer.WriteLine(sb.ToString());
                    // Sorting uses IndividualFileInfo.CompareTo, so finalized lines come out
                    // newest end time first, and the list in memory stays in that order.
                    finalizedFiles.Sort();
                    foreach (IndividualFileInfo fileInfo in finalizedFiles) {
                        sb.Remove(0, sb.Length);
                        // The index is padded to three digits, so index 7 gives tag_bk007, and an
                        // index above 999 keeps all its digits.
                        sb.Append(datalogTagName + "_bk" + fileInfo.index.ToString().PadLeft(3, '0')); //log name
                        sb.Append(",");
                        sb.Append(fileInfo.index.ToString()); //file index
                        sb.Append(",");
                        sb.Append(fileInfo.recordCount); //record count
                        sb.Append(",");
                        sb.Append(fileInfo.startTime.ToShortDateString() + " " + fileInfo.startTime.ToLongTimeString()); //start time
                        sb.Append(",");
                        sb.Append(fileInfo.endTime.ToShortDateString() + " " + fileInfo.endTime.ToLongTimeString()); //end time
                        writer.WriteLine(sb.ToString());
                    }
                    writer.Flush();
                    writer.Close();
                    stream.Close();
                }
                catch (Exception) {
                }
            }
        }
    }
}
