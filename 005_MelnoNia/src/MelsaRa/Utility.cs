/*
 * Fetches files from a networked instrument over its HTTP file API and turns its datalog backups
 * into one time-filtered, record-capped output file. ReadMetaFile downloads and parses a datalog's
 * metadata into a MetaFile. GetDatalogFilesWithinTimeFrame filters that MetaFile's files by time
 * overlap. CombineFile and DeleteDatalogFiles then work on that list through the shared
 * GetIndividualFileName naming. ReadFileFromInstrument is the common download step, and
 * ReadTagsManagerFromFile picks among the instrument's tag-definition files while logging to the
 * static Logger that ReadAllDatalogTags clears and flushes. Nested classes add little-endian byte
 * packing, a threaded chunked firmware upload, TCP/HTTP reachability probes, a locked queue with a
 * wake-up event, UDP send and receive, and a pipe-delimited message format.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using Ionic.Zip;

using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;
using Cylavel.DataLogger;
using Cylavel.Library;

namespace MelsaRa
{
    public class Utility
    {
        #region Utility
        /// <summary>
        /// Removes the local copies for metaFile: first the metadata file, then each listed
        /// individual file, named the same way ReadMetaFile and GetIndividualFileName name them.
        /// Files that aren't there are skipped, so calling this twice, or on a partly downloaded
        /// set, does no more than delete what exists.
        /// </summary>
        public static void DeleteDatalogFiles(MetaFile metaFile, List<IndividualFileInfo> individualFileList, string baseFolder)
        {
            // Delete the metadata file
            string fileName = metaFile.DatalogTagName + "_metadata.txt";
            // The metadata name keeps any spaces in the tag name, matching the name ReadMetaFile
            // downloads. Individual file names replace spaces with underscores.
            string localFullFilename = Path.Combine(baseFolder, fileName);
            if (File.Exists(localFullFilename))
            {
                File.Delete(localFullFilename);
            }

            // Next, delete each individual file
            foreach (IndividualFileInfo individualFile in individualFileList)
            {
                // An entry with index 0 maps to the current file, which has no suffix. For tag
                // "Tank A", index 0 gives Tank_A.txt and index 5 gives Tank_A_bk005.txt.
                fileName = GetIndividualFileName(metaFile.DatalogTagName, individualFile, individualFile.index == 0);
                localFullFilename = Path.Combine(baseFolder, fileName);
                if (File.Exists(localFullFilename))
                {
                    File.Delete(localFullFilename);
                }
            }
        }

        /// <summary>
        /// Downloads &lt;tag name&gt;_metadata.txt from the instrument's datalog folder into
        /// downloadPath. It returns the MetaFile built from that file, plus totals parsed from the
        /// file's second line. A failed download returns null with the outputs still empty. Any
        /// exception resets every out value to empty or zero and returns null. When the record
        /// count exceeds the tag's MaxRecords, it also downloads the single individual file where
        /// the MaxRecords boundary falls, to find the start time of the capped window.
        /// </summary>
        public static MetaFile ReadMetaFile(string instrumentIP, int httpPort, TagDatalog datalogTag, string downloadPath, out int numRecords, out string startTime, out string endTime, out string tagNames)
        {
            MetaFile metaFile = null;
            numRecords = 0;
            startTime = "";
            endTime = "";
            tagNames = "";

            try
            {
                // A metadatafile is created when Datalog files are downloaded form instrument.
                // The purpose is to find datalog with given tagname in the Datalog folder and partition the .txt file name
                string fileName = datalogTag.Name + "_metadata.txt";

                // Copy the metadata file from the instrument over to the local folder
                bool bOK = ReadFileFromInstrument(instrumentIP, httpPort, @"\Hard Disk\Datalog", downloadPath, fileName);
                // MetaFile.Read parses the same downloaded file. The reader below reads it a
                // second time for the summary fields.
                if (true == bOK)
                {
                    MetaFile.Read(1, datalogTag.Name, downloadPath, out metaFile);
                    using (StreamReader reader = new StreamReader(Path.Combine(downloadPath, fileName)))
                    {
                        string line = reader.ReadLine(); // first line is just column names

                        // The second line holds the record count, start time and end time, then
                        // one column per logged tag. If the second line is missing, ReadLine
                        // returns null and Split throws, which lands in the catch.
                        line = reader.ReadLine();
                        string[] splitLine = line.Split(new char[] { ',' });
                        numRecords = Int32.Parse(splitLine[0].Trim());
                        startTime = splitLine[1].Trim();
                        endTime = splitLine[2].Trim();
                        tagNames = "";
                        // Rejoins the tag columns with ", " without trimming them. For example,
                        // "12,s,e,Flow,Temp" gives "Flow, Temp"; spaces already in the file carry
                        // over into the result.
                        for (int i = 3; i < splitLine.Length; ++i)
                        {
                            tagNames += splitLine[i];
                            if (i < splitLine.Length - 1)
                            {
                                tagNames += ", ";
                            }
                        }

                        //if the number of records is greater than maxRecords copied from datalog tag, we have to accomodate it because we will
                        //be combining the latest "maxRecords"
                        if (numRecords > datalogTag.MaxRecords)
                        {
                            int currentNumRecords;
                            int searchIndex;
                            int myNumRecords;
                            int myIndex2;
                            string searchStartTime;
                            string searchEndTime;
                            bool bDone = false;

                            searchIndex = 0;
                            // Each remaining line describes one individual file: column 1 is its
                            // index, column 2 its record count, and columns 3 and 4 its start and
                            // end times. Counts are summed line by line until adding the next
                            // file's count would reach MaxRecords. Column 0 isn't read.
                            while (false == bDone && null != (line = reader.ReadLine()))
                            {
                                splitLine = line.Split(new char[] { ',' });

                                myIndex2 = Int32.Parse(splitLine[1].Trim());
                                myNumRecords = Int32.Parse(splitLine[2].Trim());
                                searchStartTime = splitLine[3].Trim();
                                searchEndTime = splitLine[4].Trim();

                                if (searchIndex + myNumRecords < datalogTag.MaxRecords)
                                {
                                    searchIndex += myNumRecords;
                                }
                                else
                                {
                                    //Found the offset
                                    //At this offset, lets get the new startTime of the latest "maxRecords" combination
                                    currentNumRecords = myNumRecords - (datalogTag.MaxRecords - searchIndex);

                                    // currentNumRecords counts the data lines of this file to skip
                                    // before the window starts. In the example it is 500 - (1000 -
                                    // 800) = 300, so the first 300 data lines are skipped and the
                                    // 301st supplies the new start time. The IndividualFileInfo
                                    // built here only serves to produce the file name.
                                    IndividualFileInfo iFI = new IndividualFileInfo(myIndex2, myNumRecords, DateTime.Parse(searchStartTime, Constants.DEFAULT_CULTURE), DateTime.Parse(searchEndTime, Constants.DEFAULT_CULTURE));
                                    string myFileName = Utility.GetIndividualFileName(datalogTag.Name, iFI, iFI.index == 0);
                                    // Whether the file can be scanned is decided by the
                                    // File.Exists test below rather than by bOK.
                                    bOK = ReadFileFromInstrument(instrumentIP, httpPort, @"\Hard Disk\Datalog", downloadPath, myFileName);

                                    string myFullFileName = Path.Combine(downloadPath, myFileName);
                                    if (true == File.Exists(myFullFileName))
                                    {
                                        using (StreamReader myReader = new StreamReader(Path.Combine(downloadPath, myFileName)))
                                        {
                                            // Skips the header line, then counts off
                                            // currentNumRecords data lines before taking the next
                                            // one.
                                            string myLine = myReader.ReadLine();
                                            int myCount = 0;
                                            while (null != (myLine = myReader.ReadLine()))
                                            {
                                                // If the file has no more than currentNumRecords
                                                // data lines, the loop ends without changing
                                                // startTime or numRecords, so both keep their
                                                // second-line values.
                                                if (myCount < currentNumRecords)
                                                {
                                                    ++myCount;
                                                }
                                                else
                                                {
                                                    splitLine = myLine.Split(new char[] { ',' });
                                                    // Only when that line is found is startTime replaced
                                                    // by its first column and numRecords capped to
                                                    // MaxRecords. endTime always keeps the value from
                                                    // the metadata.
                                                    startTime = splitLine[0].Trim();
                                                    numRecords = datalogTag.MaxRecords;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // Set whether or not the file was found or scanned, so at most
                                    // one boundary file is downloaded per call.
                                    bDone = true;
                                }
                            }
                        }

                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Resetting here also clears values assigned before the failure, so callers get
                // either a full result or the empty one.
                metaFile = null;
                numRecords = 0;
                startTime = "";
                endTime = "";
                tagNames = "";
            }

            return metaFile;
        }

        /// <summary>
        /// Parses column 0 of a comma-separated data line as a date in Constants.DEFAULT_CULTURE
        /// and tests it against an inclusive range. A line stamped exactly at endTime counts as
        /// inside. An unparsable first column throws a FormatException, which CombineFile's catch
        /// turns into a failed combine.
        /// </summary>
        public static bool IsDataLineWithinTimeFrame(string line, DateTime startTime, DateTime endTime)
        {
            bool bResult = false;
            string[] splitLine = line.Split(new char[] { ',' });
            string dateString = splitLine[0];
            DateTime dt = Convert.ToDateTime(dateString, Constants.DEFAULT_CULTURE);
            if ((dt >= startTime) && (dt <= endTime))
            {
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// Merges the records between startTime and endTime from the listed individual files in
        /// baseFolder into one file, keeping at most maxRecords lines. Through path it returns the
        /// session folder it wrote into, not the file itself. The output goes to baseFolder, then
        /// the instrument name with invalid characters removed, then DL_ plus currentTime as
        /// MMddyy_HHmmss, then the tag name with underscores plus .txt. On any exception it returns
        /// false with an empty path, and folders created before the failure remain.
        /// </summary>
        public static bool CombineFile(MetaFile metaFile, int maxRecords, List<IndividualFileInfo> individualFileList, 
            string baseFolder, string instrumentName, DateTime currentTime, DateTime startTime, DateTime endTime, 
            bool includeUniversalTime, bool use12HourTimeFormat, out string path)
        {
            bool bResult = false;
            path = "";

            try
            {
                // Create target directory for combined data files
                string combinedFolder = Path.Combine(baseFolder, RemoveInvalidCharsFromPath(instrumentName));
                if (!Directory.Exists(combinedFolder))
                {
                    Directory.CreateDirectory(combinedFolder);
                }

                // create directory specific for the current combination
                string dataSessionName = "DL_" + currentTime.ToString("MMddyy_HHmmss");
                // The folder name has one-second resolution. Two combines in the same second share
                // a folder, and the writer below, opened with append false, truncates the earlier
                // file of the same name.
                string targetDirectory = Path.Combine(combinedFolder, dataSessionName);
                if (!Directory.Exists(targetDirectory))
                {
                    Directory.CreateDirectory(targetDirectory);
                }

                //create the stream writer for our new data file
                string combinedDataFileName = metaFile.DatalogTagName.Replace(' ', '_') + ".txt";
                string firstLine = "";
                string line = "";
                // append false truncates any existing file, so BaseStream.Length starts at 0.
                // Nothing reaches the stream until the header is written after the reading loop.
                using (StreamWriter combinedDataFileWriter = new StreamWriter(Path.Combine(targetDirectory, combinedDataFileName), false))
                {
                    //First we sort the individualFileList on time
                    individualFileList.Sort();

                    // list of lines within 'startTime' and 'endTime' from all file within timeframe
                    // for each index i, list of lines within timeframe for file at index i in the sorted individualFileList
                    List<List<String>> arrayListOfLines = new List<List<String>>();

                    // read each file in timeframe in reverse order (latest to earliest)
                    int totalRecordsRead = 0;
                    // The Sort above reorders the caller's list in place, using
                    // IndividualFileInfo's own comparison. Every file that is visited gets an
                    // entry in arrayListOfLines, even when the file is missing, so entry i always
                    // matches file i of the sorted list.
                    foreach (IndividualFileInfo relevantIndividualFile in individualFileList)
                    {
                        //entry for individual list files
                        List<String> individualFileLines = new List<String>();
                        arrayListOfLines.Add(individualFileLines);

                        // open file for reading
                        string individualFileFullFilename = Path.Combine(baseFolder, Utility.GetIndividualFileName(metaFile.DatalogTagName, relevantIndividualFile, relevantIndividualFile.index == 0));
                        // A missing file leaves its entry empty and adds zero records.
                        if (true == File.Exists(individualFileFullFilename))
                        {
                            using (StreamReader individualFile = new StreamReader(individualFileFullFilename))
                            {
                                firstLine = individualFile.ReadLine();

                                // Nothing has been written to the output during this loop, so the
                                // length test holds for every file read. firstLine ends up as the
                                // header of the last file read, or "" if no file could be opened.
                                if (combinedDataFileWriter.BaseStream.Length == 0 && includeUniversalTime == false)
                                {
                                    string[] lineTokens = firstLine.Split(new char[] { ',' });
                                    string newFirstLine = "";
                                    // Drops column 1 from the header, trimming the other columns
                                    // and joining them with ", ". For example, "A, B, C" becomes
                                    // "A, C".
                                    for (int i = 0; i < lineTokens.Length; ++i)
                                    {
                                        if (i != 1)
                                        {
                                            newFirstLine += lineTokens[i].Trim();
                                            if (i != lineTokens.Length - 1)
                                            {
                                                newFirstLine += ',';
                                                newFirstLine += ' ';
                                            }
                                        }
                                    }
                                    firstLine = newFirstLine;
                                }

                                string modifiedLine = "";
                                bool bModified = false;
                                while (null != (line = individualFile.ReadLine()))
                                {
                                    if (true == IsDataLineWithinTimeFrame(line, startTime, endTime))
                                    {
                                        // A line is rebuilt unless universal time is kept and
                                        // 12-hour format is wanted. In that one case the raw line
                                        // is stored unchanged.
                                        if (includeUniversalTime == false || use12HourTimeFormat == false)
                                        {
                                            modifiedLine = "";
                                            bModified = false;

                                            string[] lineTokens = line.Split(new char[] { ',' });
                                            // For 24-hour output, column 0 goes through
                                            // ConvertTo24HourDateTime, and column 1 does too when
                                            // it is kept.
                                            if (false == use12HourTimeFormat)
                                            {
                                                lineTokens[0] = Cylavel.Library.Utility.ConvertTo24HourDateTime(lineTokens[0]);
                                                if (true == includeUniversalTime)
                                                {
                                                    lineTokens[1] = Cylavel.Library.Utility.ConvertTo24HourDateTime(lineTokens[1]);
                                                }
                                            }
                                            // Rejoins the trimmed tokens with ", ", skipping
                                            // column 1 when universal time is excluded. For
                                            // example, "t0,u1, 5.2,7" becomes "t0, 5.2, 7".
                                            for (int i = 0; i < lineTokens.Length; ++i)
                                            {
                                                bool bRowIndex = (i == 1 && includeUniversalTime == false);
                                                if (false == bRowIndex)
                                                {
                                                    modifiedLine += lineTokens[i].Trim();
                                                    if (i != lineTokens.Length - 1)
                                                    {
                                                        modifiedLine += ',';
                                                        modifiedLine += ' ';
                                                    }
                                                }
                                            }

                                            bModified = true;
                                        }

                                        if (false == bModified)
                                        {
                                            individualFileLines.Add(line);
                                        }
                                        else
                                        {
                                            individualFileLines.Add(modifiedLine);
                                        }
                                    }
                                }
                                individualFile.Close();
                            }
                        }

                        // Files are read only until the in-range lines reach maxRecords. Later
                        // files in the sorted list are never opened and get no entry, so
                        // arrayListOfLines can be shorter than the list.
                        totalRecordsRead += individualFileLines.Count;
                        if (totalRecordsRead >= maxRecords)
                        {
                            break;
                        }
                    }

                    //Now we have all lines
                    //Lets get the offset as measure from the most recently read file
                    int myTotalRecordsCount = 0;
                    // After the loop below, indexOfFirstUsedFile is the last entry that
                    // contributes lines, and lineOfFirstUsedFile is how many of its lines are
                    // used, counted from its end. All entries before it are used whole.
                    int indexOfFirstUsedFile = -1;
                    int lineOfFirstUsedFile = -1;

                    // Example with maxRecords 100 and entry counts 60, 30, 50: i=0 gives total 60
                    // (entry 0, 60 lines), and i=1 gives total 90 (entry 1, 30 lines). At i=2 the
                    // total would reach 140, so only 10 lines are taken (entry 2, 10 lines, total
                    // 100). With no entries, both markers stay -1 and only the header is written.
                    for (int i = 0; i < arrayListOfLines.Count; ++i)
                    {
                        int currCount = arrayListOfLines[i].Count;
                        if (myTotalRecordsCount + currCount <= maxRecords)
                        {
                            indexOfFirstUsedFile = i;
                            lineOfFirstUsedFile = currCount;
                            myTotalRecordsCount += currCount;
                        }
                        else if (myTotalRecordsCount < maxRecords)
                        {
                            indexOfFirstUsedFile = i;
                            lineOfFirstUsedFile = maxRecords - myTotalRecordsCount;
                            myTotalRecordsCount += lineOfFirstUsedFile;
                        }
                    }

                    // On the fresh file the length is still 0 here, so the header is written once,
                    // at the top.
                    if (combinedDataFileWriter.BaseStream.Length == 0)
                    {
                        // write first line, which is just keywords (eg. 'Universal Time, Instrument Time, Tag1, Tag2, ...')
                        combinedDataFileWriter.WriteLine(firstLine);
                    }

                    int recordsWritten = 0;
                    for (int indexOfOpenFile = indexOfFirstUsedFile; indexOfOpenFile >= 0; --indexOfOpenFile)
                    {
                        int numLinesOfOpenFileArrayList = arrayListOfLines[indexOfOpenFile].Count;
                        int lineBegin = (indexOfOpenFile == indexOfFirstUsedFile) ? (numLinesOfOpenFileArrayList - lineOfFirstUsedFile) : (0);

                        for (int lineNumber = lineBegin; lineNumber <= numLinesOfOpenFileArrayList - 1; ++lineNumber)
                        {
                            combinedDataFileWriter.WriteLine(arrayListOfLines[indexOfOpenFile][lineNumber]);
                            ++recordsWritten;

                            //Write to file periodically
                            if ((recordsWritten % 250) == 0)
                            {
                                // Flushes every 250 records to bound how much sits in the writer's
                                // buffer. The flush after the loop covers the remainder.
                                combinedDataFileWriter.Flush();
                            }
                        }
                    }
                    combinedDataFileWriter.Flush();

                    // done combining all relevant files
                    combinedDataFileWriter.Close();
                }

                // path is the session directory. The data file inside it is the tag name with
                // underscores plus .txt.
                path = targetDirectory;
                bResult = true;
            }
            catch (Exception)
            {
                path = "";
                bResult = false;
            }

            return bResult;
        }

        public static string GetIndividualFileName(string datalogTagName, IndividualFileInfo individualFileInfo, bool isCurrentFile)
        {
            string individualFileName;

            if (true == isCurrentFile) //No index
            {
                individualFileName = datalogTagName.Replace(' ', '_') + ".txt";
            }
            else
            {
                individualFileName = datalogTagName.Replace(' ', '_') + "_bk" + individualFileInfo.index.ToString("D3") + ".txt";
            }

            return individualFileName;
        }

        /// <summary>
        /// True when the file's time span overlaps [startTime, endTime] at all, with both
        /// boundaries included. A file spanning 10:00 to 11:00 matches a request for 11:00 to 12:00
        /// but not one for 11:01 to 12:00.
        /// </summary>
        public static bool IsWithinTimeFrame(IndividualFileInfo individualFile, DateTime startTime, DateTime endTime)
        {
            if (individualFile.startTime > endTime || individualFile.endTime < startTime)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the current file first, then each finalized file whose span overlaps the range, in
        /// the MetaFile's order. A null metaFile, which ReadMetaFile returns on failure, gives an
        /// empty list rather than an exception.
        /// </summary>
        public static List<IndividualFileInfo> GetDatalogFilesWithinTimeFrame(string instrumentIP, int httpPort, MetaFile metaFile, DateTime startTime, DateTime endTime, string downloadPath)
        {
            List<IndividualFileInfo> individualFileList = new List<IndividualFileInfo>();
            individualFileList.Clear();
            if (null != metaFile)
            {
                if (Utility.IsWithinTimeFrame(metaFile.CurrentFile, startTime, endTime))
                {
                    individualFileList.Add(metaFile.CurrentFile);
                }

                foreach (IndividualFileInfo individualFile in metaFile.FinalizedFiles)
                {
                    if (true == Utility.IsWithinTimeFrame(individualFile, startTime, endTime))
                    {
                        individualFileList.Add(individualFile);
                    }
                }
            }

            return individualFileList;
        }

        /// <summary>
        /// Connects to the update port and sends a 3-byte payload 25 times, 100 ms apart, so the
        /// probe takes about 2.5 s when all sends succeed. Returns true only when the connect or a
        /// send fails with socket error 10053. Any other failure, or all 25 sends succeeding,
        /// returns false.
        /// </summary>
        public static bool AreThereTooManyRemoteClientsOnInstrument(string instrumentIPorURL, int updatePort)
        {
            int index;
            TcpClient clientSocket = null;
            bool bResult = false;

            try
            {
                clientSocket = new TcpClient(instrumentIPorURL, updatePort);

                byte[] byteBuffer = new byte[3];
                byteBuffer[0] = 1;
                byteBuffer[1] = 2;
                byteBuffer[2] = 3;

                for (index = 0; index < 25; ++index)
                {
                    clientSocket.Client.Send(byteBuffer);
                    Thread.Sleep(100);
                }

                bResult = false;
            }
            catch (SocketException socketException)
            {
                // ErrorCode carries the Winsock error number. 10053 is a connection aborted by the
                // host, which is the only case reported as too many clients.
                if (socketException.ErrorCode == 10053)
                {
                    bResult = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Make sure to close any open connections
                if (clientSocket != null && clientSocket.Client != null)
                {
                    // Shutdown throws on a socket that is no longer connected, so it is attempted
                    // only while Connected. Both Close calls run either way.
                    if (clientSocket.Client.Connected)   // not once the instrument has aborted the connection
                        clientSocket.Client.Shutdown(SocketShutdown.Both);
                    clientSocket.Client.Close();
                    clientSocket.Close();
                }
            }

            return bResult;
        }

        /// <summary>
        /// Wraps Network.CheckStatus and discards the instrument time. True means a TCP connect and
        /// a GET of INSTRUMENT_TIME both succeeded with a non-empty reply.
        /// </summary>
        public static bool IsInstrumentAccessible(string instrumentIP, int instrumentHTTPPort)
        {
            bool bResult = false;
            string time; // data ignored here

            bResult = Utility.Network.CheckStatus(instrumentIP, instrumentHTTPPort, out time);

            return bResult;
        }

        /// <summary>
        /// Downloads the instrument's root XML file into the user's documents folder and reads the
        /// first InstrumentFamily, InstrumentModel and Version elements. The local copy is deleted
        /// both before and after. Outputs start as "N/A". A missing element makes the indexer
        /// return null and the InnerText access throw, so the result is false and any outputs read
        /// before that point keep their values.
        /// </summary>
        public static bool GetInstrumentSystemInfo(string instrumentIP, int instrumentHTTPPort, out string family, out string model, out string version)
        {
            bool bResult = false;

            family = "N/A";
            model = "N/A";
            version = "N/A";

            string localFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string instrumentFolder = @"\Hard Disk\";
            string filename = "cylavel.xml";
            string localFullFilename = Path.Combine(localFolder, filename);

            // Deleting first keeps XmlDocument.Load from picking up a copy left behind by an
            // earlier call.
            if (true == File.Exists(localFullFilename))
            {
                File.Delete(localFullFilename);
            }

            try
            {
                bool bOK = Utility.ReadFileFromInstrument(instrumentIP, instrumentHTTPPort, instrumentFolder, localFolder, filename);
                // bResult is set before parsing. A parse exception below still overrides it with
                // false, and after a failed download Load finds no file and throws.
                bResult = (true == bOK) && (true == File.Exists(localFullFilename));

                XmlDocument doc = new XmlDocument();
                doc.Load(localFullFilename);

                family = doc.GetElementsByTagName("InstrumentFamily")[0].InnerText;
                model = doc.GetElementsByTagName("InstrumentModel")[0].InnerText;
                version = doc.GetElementsByTagName("Version")[0].InnerText;
            }
            catch (Exception)
            {
                bResult = false;
            }
            finally
            {
                if (true == File.Exists(localFullFilename))
                {
                    File.Delete(localFullFilename);
                }
            }

            return bResult;
        }

        /// <summary>
        /// Fetches tags_A.xml and tags_B.xml from the configuration folder and decodes each one
        /// that arrived into its own TagsManager. It picks between them by the INSTRUMENT_TIME tag
        /// value. If neither arrived, or no pick is made, it falls back to tags.xml. Each decoded
        /// local copy is deleted afterwards. Any exception, including a decode failure of the A or
        /// B file, logs the stack trace and returns null without trying tags.xml.
        /// </summary>
        public static TagsManager ReadTagsManagerFromFile(string instrumentIP, int httpPort, string downloadPath)
        {
            TagsManager bestTM = null;
            TagsManager tm1 = null;
            TagsManager tm2 = null;
            string filename;
            string fullPath;

            try
            {
                // Read tags_A.xml and tags_B.xml from the instrument
                bool gotTagsFileA = Utility.ReadFileFromInstrument(instrumentIP, httpPort, @"\Hard Disk\Configuration", downloadPath, "tags_A.xml");
                bool gotTagsFileB = Utility.ReadFileFromInstrument(instrumentIP, httpPort, @"\Hard Disk\Configuration", downloadPath, "tags_B.xml");
                if (true == gotTagsFileA)
                {
                    Logger.Write("MAR1 => Found tags_A.xml");
                }
                else
                {
                    Logger.Write("MAR1 => Could not find tags_A.xml");
                }

                if (true == gotTagsFileB)
                {
                    Logger.Write("MAR1 => Found tags_B.xml");
                }
                else
                {
                    Logger.Write("MAR1 => Could not find tags_B.xml");
                }

                // Always try to use one of the _A or _B files first
                if (true == gotTagsFileA || true == gotTagsFileB)
                {
                    // The A and B files are decoded the same way into separate managers, so both
                    // can be compared below.
                    if (true == gotTagsFileA)
                    {
                        filename = "tags_A.xml";
                        fullPath = Path.Combine(downloadPath, filename);
                        using (StreamReader streamReader = new StreamReader(fullPath))
                        {
                            tm1 = new TagsManager();

                            TagDefinitionXmlDecoder decoder = new TagDefinitionXmlDecoder(true);
                            decoder.DecodeTags(tm1, streamReader);
                        }
                        Logger.Write(String.Format("MAR1 => Successfully decoded file: {0}", fullPath));

                        // Delete the file
                        if (File.Exists(fullPath))
                        {
                            File.Delete(fullPath);
                        }
                        Logger.Write(String.Format("MAR1 => Successfully deleted file: {0}", fullPath));
                    }

                    if (true == gotTagsFileB)
                    {
                        filename = "tags_B.xml";
                        fullPath = Path.Combine(downloadPath, filename);
                        using (StreamReader streamReader = new StreamReader(fullPath))
                        {
                            tm2 = new TagsManager();

                            TagDefinitionXmlDecoder decoder = new TagDefinitionXmlDecoder(true);
                            decoder.DecodeTags(tm2, streamReader);
                        }
                        Logger.Write(String.Format("MAR1 => Successfully decoded file: {0}", fullPath));

                        // Delete the file
                        if (File.Exists(fullPath))
                        {
                            File.Delete(fullPath);
                        }
                        Logger.Write(String.Format("MAR1 => Successfully deleted file: {0}", fullPath));
                    }

                    // Decide which one to load based on the value of the INSTRUMENT_TIME tag
                    if ((null != tm1) && (null != tm2))
                    {
                        // Choice rules: if both values are empty, A is picked; if only A is empty,
                        // B; if only B is empty, A. Otherwise the later parsed time wins, and
                        // equal times pick B because the comparison is strict. If either manager
                        // lacks the INSTRUMENT_TIME tag, nothing is picked and tags.xml is tried
                        // next.
                        TagString tagString1, tagString2;
                        tm1.TryFindByName("INSTRUMENT_TIME", out tagString1);
                        tm2.TryFindByName("INSTRUMENT_TIME", out tagString2);

                        if (null != tagString1)
                        {
                            Logger.Write(String.Format("MAR1 => Instrument Time Tag 1 Value: {0}", tagString1.ValueStr));
                        }
                        if (null != tagString2)
                        {
                            Logger.Write(String.Format("MAR1 => Instrument Time Tag 2 Value: {0}", tagString2.ValueStr));
                        }

                        if (null != tagString1 && null != tagString2)
                        {
                            if (true == string.IsNullOrEmpty(tagString1.ValueStr) && true == string.IsNullOrEmpty(tagString2.ValueStr))
                            {
                                bestTM = tm1;
                            }
                            else if (true == string.IsNullOrEmpty(tagString1.ValueStr))
                            {
                                bestTM = tm2;
                            }
                            else if (true == string.IsNullOrEmpty(tagString2.ValueStr))
                            {
                                bestTM = tm1;
                            }
                            else
                            {
                                // Both values are parsed with Constants.DEFAULT_CULTURE. An
                                // unparsable value throws into the catch, and the whole method
                                // returns null.
                                DateTime instrumentTime1 = DateTime.Parse(tagString1.ValueStr, Constants.DEFAULT_CULTURE);
                                DateTime instrumentTime2 = DateTime.Parse(tagString2.ValueStr, Constants.DEFAULT_CULTURE);
                                bestTM = (instrumentTime1 > instrumentTime2) ? (tm1) : (tm2);
                            }
                        }
                    }
                    else
                    {
                        // With only one of the two files decoded, that one is used as is.
                        bestTM = (null != tm1) ? (tm1) : (tm2);
                    }
                }

                // Reached when neither A nor B was downloaded, or when both were but the time tags
                // couldn't decide.
                if (null == bestTM)
                {
                    Logger.Write(String.Format("MAR1 => Trying to load tags.xml"));

                    // If we didn't find either the _A or _B files, continue to tags.xml
                    bool gotTagsFile = Utility.ReadFileFromInstrument(instrumentIP, httpPort, @"\Hard Disk\Configuration", downloadPath, "tags.xml");
                    if (true == gotTagsFile)
                    {
                        Logger.Write("MAR1 => Found tags.xml");
                    }
                    else
                    {
                        Logger.Write("MAR1 => Could not find tags.xml");
                    }

                    if (true == gotTagsFile)
                    {
                        Logger.Write(String.Format("MAR1 => Trying to load tags.xml"));

                        filename = "tags.xml";
                        fullPath = Path.Combine(downloadPath, filename);
                        using (StreamReader streamReader = new StreamReader(fullPath))
                        {
                            bestTM = new TagsManager();

                            TagDefinitionXmlDecoder decoder = new TagDefinitionXmlDecoder(true);
                            decoder.DecodeTags(bestTM, streamReader);
                        }
                        Logger.Write(String.Format("MAR1 => Successfully decoded file: {0}", fullPath));

                        // Delete the file
                        if (File.Exists(fullPath))
                        {
                            File.Delete(fullPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("MAR1 => Error encountered => {0}", ex.StackTrace));
                bestTM = null;
            }

            return bestTM;
        }

        /// <summary>
        /// Clears the shared log, loads the tag set through ReadTagsManagerFromFile, and returns
        /// every tag whose TagType is "TagDatalog", in the TagsManager's enumeration order. When no
        /// tag file could be loaded, tm is null and the list is empty. The accumulated log is then
        /// appended to ReadAllDatalogTags.txt under Configuration.TempFolder. Failures there are
        /// swallowed, so they never change the returned list.
        /// </summary>
        public static List<TagDatalog> ReadAllDatalogTags(string instrumentIP, int httpPort, out TagsManager tm)
        {
            List<TagDatalog> datalogTags = new List<TagDatalog>();
            Logger.Clear();

            // GetApplicationDataFilesPath creates the folder on first use, so the downloads below
            // have somewhere to land.
            string downloadPath = GetApplicationDataFilesPath();

            int ctr = 0;
            tm = Utility.ReadTagsManagerFromFile(instrumentIP, httpPort, downloadPath);
            if (null != tm)
            {
                Logger.Write(string.Format("MAR1 => Total # of tags = {0}", tm.Tags.Length));

                foreach (ITag t in tm)
                {
                    if (t.TagType == "TagDatalog")
                    {
                        datalogTags.Add(t as TagDatalog);
                        ++ctr;
                    }
                }
                Logger.Write(string.Format("MAR1 => Total # of datalog tags = {0}", ctr));
            }


            try
            {
                string path = Configuration.TempFolder;
                string filename = "ReadAllDatalogTags.txt";
                string fullFilename = Path.Combine(path, filename);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                Logger.Flush(fullFilename);
            }
            catch { }

            return datalogTags;
        }

        /// <summary>
        /// Downloads remotePath\filename through the instrument's getFiles HTTP API into localPath,
        /// replacing any existing local copy. Returns true only when the response was 200 and the
        /// saved file's first line is not the instrument's HTML "200 OK" page. That page means the
        /// file wasn't served, and its local copy is deleted. A non-200 response, or any exception
        /// while connecting, copying or checking, returns false.
        /// </summary>
        public static bool ReadFileFromInstrument(string instrumentIP, int httpPort, string remotePath, string localPath, string filename)
        {
            bool bResult = true; // true: no file (see the return), until the file is read

            // Copy the specified file from the instrument over to the local folder
            string fullFilenameOnInstrument = Path.Combine(remotePath, filename);
            // Only backslashes and spaces are escaped. \Hard Disk\Datalog\a.txt becomes
            // %5CHard%20Disk%5CDatalog%5Ca.txt in the path query, and other reserved characters
            // pass through as they are.
            string url =
                "http://" + instrumentIP + ":" + httpPort.ToString() +
                "/api/getFiles?path=" + fullFilenameOnInstrument.Replace(@"\", "%5C").Replace(" ", "%20");

            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                // 100000 ms, which is 100 s, for GetResponse. InstrumentFile.ReadFromInstrument
                // allows 300 s.
                httpWebRequest.Timeout = 100000;
                HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    //create path (if it doesn't already exist)
                    string filenameOnHost = Path.Combine(localPath, filename);
                    if (false == Directory.Exists(localPath))
                    {
                        Directory.CreateDirectory(localPath);
                    }

                    //if file already exists, delete it
                    if (true == File.Exists(filenameOnHost))
                    {
                        File.Delete(filenameOnHost);
                    }

                    //copy file from instrument to host
                    FileStream destinationFileStream = new FileStream(filenameOnHost, FileMode.Create);
                    const int chunkSize = 4096;
                    byte[] buffer = new byte[chunkSize];
                    int bytesWritten;
                    // Copies in reads of up to 4096 bytes until Read returns 0 at the end of the
                    // response stream.
                    do
                    {
                        bytesWritten = response.GetResponseStream().Read(buffer, 0, chunkSize);
                        if (bytesWritten > 0)
                        {
                            destinationFileStream.Write(buffer, 0, bytesWritten);
                        }
                    } while (bytesWritten > 0);
                    destinationFileStream.Flush();
                    destinationFileStream.Close();

                    // Verify that the file copied from the instrument was actually the file we asked for by examining its contents
                    string fullFilenameFromInstrument = Path.Combine(localPath, filename);
                    using (StreamReader srFileFromInstrumentHTTP = new StreamReader(fullFilenameFromInstrument))
                    {
                        // An empty download makes ReadLine return null, and Trim then throws. The
                        // catch leaves bResult true, so the method returns false and the empty
                        // file stays on disk.
                        string line = srFileFromInstrumentHTTP.ReadLine().Trim();
                        bResult = (line.Equals("<html><head><title>200 OK</title></head>")); // First close of boiler plate code from instrument's http response
                    }

                    // Delete the file we just downloaded from the instrument because it is bogus in this case
                    if (true == bResult && true == File.Exists(fullFilenameFromInstrument))
                    {
                        File.Delete(fullFilenameFromInstrument);
                    }
                }
            }
            catch (System.Exception)
            {
            }

            // bResult true means no usable file, so negating it gives true exactly for a real
            // download.
            return !bResult; // yes, the return value of ReadFileFromInstrument is backwards from expected
        }

        /// <summary>
        /// Returns the platform's invalid path characters plus eight more (? ; , @ ! " * ~). A new
        /// list is built on each call.
        /// </summary>
        public static List<char> GetInvalidPathCharsList()
        {
            List<char> invalidChars = new List<char>();

            foreach (char c in Path.GetInvalidPathChars())
            {
                invalidChars.Add(c);
            }

            invalidChars.Add('?');
            invalidChars.Add(';');
            invalidChars.Add(',');
            invalidChars.Add('@');
            invalidChars.Add('!');
            invalidChars.Add('"');
            invalidChars.Add('*');
            invalidChars.Add('~');

            return invalidChars;
        }

        /// <summary>
        /// Drops every character found in GetInvalidPathCharsList and keeps the rest in order. For
        /// example, "Lab #1, West?" becomes "Lab #1 West". CombineFile uses this for the
        /// per-instrument folder. A name made only of invalid characters yields "", and
        /// Path.Combine then puts the session folder directly in baseFolder.
        /// </summary>
        public static string RemoveInvalidCharsFromPath(string path)
        {
            string newPath = "";
            List<char> invalidPathChars = Utility.GetInvalidPathCharsList();
            foreach (char c in path)
            {
                bool contains = invalidPathChars.Contains(c);
                if (!contains)
                {
                    newPath += c;
                }
            }

            return newPath;
        }

        /// <summary>
        /// Shows a modal error box naming the instrument, its URL or IP depending on UseURL, and
        /// its HTTP port. instrument is passed by ref but only read.
        /// </summary>
        public static void DisplayConnectionError(ref CylavelInstrument instrument)
        {
            string title = string.Format("Connection Error on '{0}'", instrument.Name);
            string description = string.Format("Could not connect to instrument '{0}' at {1}.\n\nPlease verify the following:\n1. The instrument is up and running.\n2. The IP address is correct.\n3. Port {2} is accessible", instrument.Name, instrument.UseURL ? instrument.URL : instrument.IP, instrument.HTTPPort);
            MessageBox.Show(description, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Builds one argument list and lets each format string pick by index: {0} is the control
        /// port, {1} the update port, {2} the name and {3} the address. If both flags are true, no
        /// branch runs and the box shows an empty description.
        /// </summary>
        public static void DisplayPortError(ref CylavelInstrument instrument, bool controlPortUp, bool updatePortUp)
        {
            string title = string.Format("Port Errors on '{0}'", instrument.Name);
            string description = "";
            if (false == controlPortUp && false == updatePortUp)
            {
                description = string.Format("Could not connect to ports {0} and {1} on {2} at {3}.\n\nPlease verify the following: Ports {0} and {1} are properly forwarded (if behind a router)", instrument.ControlPort, instrument.UpdatePort, instrument.Name, instrument.UseURL ? instrument.URL : instrument.IP);
            }
            else
            {
                if (false == controlPortUp)
                {
                    description = string.Format("Could not connect to port {0} on {2} at {3}.\n\nPlease verify the following: Port {0} is properly forwarded (if behind a router)", instrument.ControlPort, instrument.UpdatePort, instrument.Name, instrument.UseURL ? instrument.URL : instrument.IP);
                }
                else if (false == updatePortUp)
                {
                    description = string.Format("Could not connect to port {1} on {2} at {3}.\n\nPlease verify the following: Port {1} is properly forwarded (if behind a router)", instrument.ControlPort, instrument.UpdatePort, instrument.Name, instrument.UseURL ? instrument.URL : instrument.IP);
                }
            }
            MessageBox.Show(description, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The limits of 10 and 20 are fixed text in the message. Nothing here counts or enforces
        /// them.
        /// </summary>
        public static void DisplayTooManyConnectionsError(ref CylavelInstrument instrument)
        {
            string title = string.Format("Excessive Remote Clients on '{0}'", instrument.Name);
            string description = string.Format("Failed to launch instrument '{0}' due to too many open remote clients.\n\nPlease note that for a given NumaView instrument:\n1. A maximum of {1} remote connections are allowed from a single PC.\n2. A maximum of {2} connections are allowed (from all PCs combined)", instrument.Name, 10, 20);
            MessageBox.Show(description, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Returns two fixed nested folders under the roaming application-data folder.
        /// CreateDirectory builds both levels in one call when they are missing.
        /// </summary>
        public static String GetApplicationDataFilesPath()
        {
            string targetFilesPath = Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Zenritro"), "NumaViewRemote");
            if (!Directory.Exists(targetFilesPath))
            {
                Directory.CreateDirectory(targetFilesPath);
            }

            return targetFilesPath;
        }

        /// <summary>
        /// Joins the product name, a trademark sign and a suffix into the display title used by the
        /// application.
        /// </summary>
        public static string GetApplicationName()
        {
            String applicationName = String.Format("{0}{1} {2}", "NumaView", "™", "Remote Software");
            return applicationName;
        }
        #endregion

        #region Logger
        /// <summary>
        /// A process-wide in-memory log. All callers share one static list, which is created on the
        /// first Write. Nothing here is locked, so concurrent writers share the list
        /// unsynchronized. Flush appends the lines to a file and empties the list; Clear empties it
        /// without writing.
        /// </summary>
        public class Logger
        {
            private static List<string> log;

            public static bool IsEmpty()
            {
                return (log == null || log.Count == 0);
            }

            public static void Write(string logData)
            {
                if (log == null)
                {
                    log = new List<string>();
                }

                log.Add(logData);
            }
            /// <summary>
            /// Flush before any Write finds log null and throws a NullReferenceException, which
            /// ReadAllDatalogTags's catch absorbs. The file is opened in append mode, so repeated
            /// flushes to one name accumulate.
            /// </summary>
            public static void Flush(string fileName)
            {
                using (StreamWriter sw = new StreamWriter(fileName, true))
                {
                    foreach (string line in log)
                    {
                        sw.WriteLine(line);
                    }
                    sw.Flush();
                }

                log.Clear();
            }

            public static void Clear()
            {
                if (log != null)
                {
                    log.Clear();
                }
            }
        }
        #endregion

        #region DataBufferingFunctions
        /// <summary>
        /// Packs and unpacks values at a running index in a byte array, little-endian. Writers
        /// advance nIndex by the bytes they write and readers by the bytes they read, so calls
        /// chain to build or walk a message field by field. Callers must size the buffer; writing
        /// or reading past its end throws. Readers use BitConverter, which follows the host's byte
        /// order and so matches the writers on little-endian machines.
        /// </summary>
        public class DataBuffering
        {
            /// <summary>
            /// Both fields sit at offset 0, so writing FloatValue and then reading UInt32Bits
            /// yields the float's IEEE 754 bit pattern unchanged. For example, 1.0f reads as
            /// 0x3F800000.
            /// </summary>
            [StructLayout(LayoutKind.Explicit)]
            private struct FloatAndUIntUnion
            {
                [System.Runtime.InteropServices.FieldOffset(0)]
                public UInt32 UInt32Bits;
                [System.Runtime.InteropServices.FieldOffset(0)]
                public float FloatValue;
            }

            /// <summary>
            /// Writes 1 for true and 0 for false as a single byte.
            /// </summary>
            public static void FillBufferWithBool(ref byte[] buffer, ref int nIndex, bool bValue)
            {
                buffer[nIndex++] = (byte)(bValue ? 1 : 0);
            }

            /// <summary>
            /// Only the low 8 bits of the char are stored.
            /// </summary>
            public static void FillBufferWithInt1(ref byte[] buffer, ref int nIndex, char nValue)
            {
                buffer[nIndex++] = (byte)(nValue);
            }

            /// <summary>
            /// Low byte first: 0x1234 is written as 34 12, and nIndex advances by 2.
            /// </summary>
            public static void FillBufferWithInt2(ref byte[] buffer, ref int nIndex, Int16 nValue)
            {
                buffer[nIndex++] = (byte)(nValue);
                buffer[nIndex++] = (byte)(nValue >> 8);
            }


            /// <summary>
            /// Low byte first: 0x01020304 becomes 04 03 02 01, and nIndex advances by 4.
            /// </summary>
            public static void FillBufferWithInt4(ref byte[] buffer, ref int nIndex, int nValue)
            {
                buffer[nIndex++] = (byte)(nValue);
                buffer[nIndex++] = (byte)(nValue >> 8);
                buffer[nIndex++] = (byte)(nValue >> 16);
                buffer[nIndex++] = (byte)(nValue >> 24);
            }

            /// <summary>
            /// Writes the float's raw bits low byte first, so 1.0f becomes 00 00 80 3F.
            /// </summary>
            public static void FillBufferWithFloat(ref byte[] buffer, ref int nIndex, float fValue)
            {
                UInt32 nValue;

                FloatAndUIntUnion fuu = new FloatAndUIntUnion();
                fuu.FloatValue = fValue;

                nValue = fuu.UInt32Bits;

                buffer[nIndex++] = (byte)(nValue);
                buffer[nIndex++] = (byte)(nValue >> 8);
                buffer[nIndex++] = (byte)(nValue >> 16);
                buffer[nIndex++] = (byte)(nValue >> 24);
            }

            /// <summary>
            /// Writes each char as two bytes, its low byte and then 0, and ends with two zero
            /// bytes, so "AB" takes 6 bytes: 41 00 42 00 00 00. Only characters up to U+00FF
            /// survive. A char whose low byte is 0 reads back through GetStringFromBuffer as the
            /// terminator.
            /// </summary>
            public static void FillBufferWithString(ref byte[] buffer, ref int nIndex, string strValue)
            {
                char ch;
                foreach (char c in strValue)
                {
                    ch = c;
                    buffer[nIndex++] = (byte)(ch);
                    buffer[nIndex++] = (byte)(0);
                }

                // Add the string terminator character
                buffer[nIndex++] = 0;
                buffer[nIndex++] = 0;
            }

            /// <summary>
            /// Layout: a 2-byte count, then each value narrowed to a 4-byte float. Three values
            /// need 2 + 12 = 14 bytes and lose double precision. The count is cast to Int16, so
            /// lengths above 32767 don't fit the field.
            /// </summary>
            public static void FillBufferWithListOfDouble(ref byte[] buffer, ref int nIndex, double[] arrayOfDouble)
            {
                // Fill in the 2-byte number of elements in the list of doubles
                FillBufferWithInt2(ref buffer, ref nIndex, (Int16)arrayOfDouble.Length);

                // Filling the float value
                for (int i = 0; i < arrayOfDouble.Length; ++i)
                {
                    float fValue = (float)(arrayOfDouble[i]);
                    FillBufferWithFloat(ref buffer, ref nIndex, fValue);
                }
            }

            /// <summary>
            /// Any nonzero byte reads as true, and nIndex advances by 1.
            /// </summary>
            public static bool GetBoolFromBuffer(ref byte[] buffer, ref int nIndex)
            {
                bool nValue = System.BitConverter.ToBoolean(buffer, nIndex);
                nIndex += 1;
                return nValue;
            }

            /// <summary>
            /// Returns the byte as 0 to 255, with no sign extension, unlike GetInt2FromBuffer.
            /// </summary>
            public static Int32 GetInt1FromBuffer(ref byte[] buffer, ref int nIndex)
            {
                byte nValue = buffer[nIndex];
                nIndex += 1;
                return nValue;
            }

            /// <summary>
            /// The Int16 is sign-extended into the Int32 result, so bytes FF FF give -1, not 65535.
            /// </summary>
            public static Int32 GetInt2FromBuffer(ref byte[] buffer, ref int nIndex)
            {
                Int16 nValue = System.BitConverter.ToInt16(buffer, nIndex);
                nIndex += 2;
                return nValue;
            }

            public static Int32 GetInt4FromBuffer(ref byte[] buffer, ref int nIndex)
            {
                Int32 nValue = System.BitConverter.ToInt32(buffer, nIndex);
                nIndex += 4;
                return nValue;
            }

            public static float GetFloatFromBuffer(ref byte[] buffer, ref int nIndex)
            {
                float fValue = System.BitConverter.ToSingle(buffer, nIndex);
                nIndex += 4;
                return fValue;
            }

            /// <summary>
            /// Counts 2-byte chars from nIndex up to one whose first byte is 0, then copies that
            /// many chars' bytes into a char array. nIndex moves past the text and its 2-byte
            /// terminator. For 41 00 42 00 00 00 at nIndex 0, the result is "AB" and nIndex becomes
            /// 6.
            /// </summary>
            public static string GetStringFromBuffer(ref byte[] buffer, ref int nIndex)
            {
                // Two bytes per char: count the chars up to the terminating zero

                string strString = "";

                int nCntr = 0;

                for (int nCharCntr = 0; nCharCntr < buffer.Length; nCharCntr += 2)
                {
                    if (buffer[nIndex + nCharCntr] == 0)
                    {
                        break;
                    }
                    else
                    {
                        ++nCntr;
                        strString += (char)(buffer[nIndex + nCharCntr]);
                    }
                }

                // Copy exactly the counted chars (2 bytes each) into a char buffer to build the string

                char[] charBuffer = new char[nCntr];

                // BlockCopy reinterprets each byte pair as one UTF-16 char, so the second byte of
                // each pair becomes that char's high byte.
                System.Buffer.BlockCopy(buffer, nIndex, charBuffer, 0, nCntr * 2);
                strString = new string(charBuffer);

                nIndex += (strString.Length + 1) * 2;
                return strString;
            }

            /// <summary>
            /// Reads the 2-byte count, then that many 4-byte floats widened to double. This is the
            /// inverse of FillBufferWithListOfDouble: a count of 3 consumes 14 bytes in all.
            /// </summary>
            public static List<double> GetListOfDoubleFromBuffer(ref byte[] buffer, ref int nIndex)
            {
                // Read the 2-byte number of elements in the list of doubles
                Int32 numElements = GetInt2FromBuffer(ref buffer, ref nIndex);
                float fNum;
                List<double> arrayOfDouble = new List<double>(numElements);

                for (int i = 0; i < numElements; ++i)
                {
                    fNum = System.BitConverter.ToSingle(buffer, nIndex);
                    arrayOfDouble.Add(fNum);
                    nIndex += 4;
                }

                return arrayOfDouble;
            }

            /// <summary>
            /// Works like the two-argument overload but also stops after maxLength chars, even
            /// without a terminator. nIndex still advances by (count + 1) * 2 bytes as if a
            /// terminator followed. With maxLength 4 on "ABCDEF", the result is "ABCD" and nIndex
            /// moves 10 bytes.
            /// </summary>
            public static string GetStringFromBuffer(ref byte[] buffer, ref int nIndex, int maxLength)
            {
                // Two bytes per char: count the chars up to the terminating zero or maxLength

                string strString = "";

                int nCntr = 0;

                for (int nCharCntr = 0; nCharCntr < buffer.Length; nCharCntr += 2)
                {
                    if ((nCntr >= maxLength) || (buffer[nIndex + nCharCntr] == 0))
                    {
                        break;
                    }
                    else
                    {
                        ++nCntr;
                        strString += (char)(buffer[nIndex + nCharCntr]);
                    }
                }

                // Copy exactly the counted chars (2 bytes each) into a char buffer to build the string

                char[] charBuffer = new char[nCntr];

                System.Buffer.BlockCopy(buffer, nIndex, charBuffer, 0, nCntr * 2);
                strString = new string(charBuffer);

                nIndex += (strString.Length + 1) * 2;
                return strString;
            }
        }
        #endregion

        #region FirmwareUpdateRemote
        /// <summary>
        /// Uploads a firmware file to the instrument in 32768-byte chunks over HTTP on a separate
        /// thread, then sets the INSTRUMENT_SHUTDOWN tag to RESTART. Progress is reported through
        /// six events. All but the cancel event are raised on the worker thread, so handlers that
        /// touch Windows Forms controls have to marshal back to the UI thread. cancelFirmwareUpdate
        /// is the only state shared between cancel and the worker.
        /// </summary>
        public class FirmwareUpdateRemote
        {
            /// <summary>
            /// Carries the action text (one of the constants below), the chunk position, the total
            /// and an estimate in whole seconds. The values are fixed at construction.
            /// </summary>
            public class RemoteFirmwareUpdateEventArgs : EventArgs
            {
                private String action;
                private int estimatedTimeRemaining;
                private int chunkNumber;
                private int totalChunks;

                public string Action { get { return this.action; } }
                public int EstimatedTimeRemaining { get { return this.estimatedTimeRemaining; } }
                public int ChunkNumber { get { return this.chunkNumber; } }
                public int TotalChunks { get { return this.totalChunks; } }

                public RemoteFirmwareUpdateEventArgs(string action, int chunkNumber, int totalChunks, int estimatedTimeRemaining)
                {
                    this.action = action;
                    this.chunkNumber = chunkNumber;
                    this.totalChunks = totalChunks;
                    this.estimatedTimeRemaining = estimatedTimeRemaining;
                }
            }

            /// <summary>
            /// CHUNK_SIZE is the number of bytes per POST. The time estimate starts at
            /// ASSUMED_TIME_PER_CHUNK seconds per chunk and is remeasured every
            /// NUM_CHUNKS_BEFORE_REEVALUATION chunks.
            /// </summary>
            public const int CHUNK_SIZE = 32768;
            public const int NUM_CHUNKS_BEFORE_REEVALUATION = 10;
            public const float ASSUMED_TIME_PER_CHUNK = 3.0f;
            public const string FIRMWARE_SEND_ABOUT_TO_START = "Firmware Send: About to Start";
            public const string FIRMWARE_SEND_IN_PROGRESS = "Firmware Send: In Progress";
            public const string FIRMWARE_SEND_ERROR_ENCOUNTERED = "Firmware Send: Error Encountered";
            public const string FIRMWARE_SEND_COMPLETE = "Firmware Send: Completed";
            public const string RESTARTING_INSTRUMENT = "Restarting Instrument";
            public const string FIRMWARE_UPDATE_CANCELLED = "Cancelled Firmware Update";

            public event EventHandler<RemoteFirmwareUpdateEventArgs> OnRemoteFirmwareUpdateFirmwareSendAboutToStart;
            public event EventHandler<RemoteFirmwareUpdateEventArgs> OnRemoteFirmwareUpdateFirmwareSendInProgress;
            public event EventHandler<RemoteFirmwareUpdateEventArgs> OnRemoteFirmwareUpdateFirmwareSendError;
            public event EventHandler<RemoteFirmwareUpdateEventArgs> OnRemoteFirmwareUpdateFirmwareSendComplete;
            public event EventHandler<RemoteFirmwareUpdateEventArgs> OnRemoteFirmwareUpdateRestartingInstrument;
            public event EventHandler<RemoteFirmwareUpdateEventArgs> OnRemoteFirmwareUpdateCancelled;

            private bool cancelFirmwareUpdate = false;

            /// <summary>
            /// Returns at once. The upload and restart run on a new thread that isn't marked as
            /// background, so the process stays alive until it finishes.
            /// </summary>
            public void performRemoteFirmwareUpdate(string instrumentIP, int httpPort, string fileNameWithPath, string family, string model, string newVersion)
            {
                Thread t = new Thread(() =>
                {
                    performFirmwareUpdateActions(instrumentIP, httpPort, fileNameWithPath, family, model, newVersion);
                });

                t.Start();
            }

            /// <summary>
            /// Sets the flag that the upload loop tests before each chunk read, so a chunk already
            /// being posted still completes. A cancelled send is followed by no restart. The
            /// Cancelled event fires immediately on the caller's thread, before the worker has
            /// stopped.
            /// </summary>
            public void cancel()
            {
                cancelFirmwareUpdate = true;

                if (null != OnRemoteFirmwareUpdateCancelled)
                    OnRemoteFirmwareUpdateCancelled(this, new RemoteFirmwareUpdateEventArgs(FIRMWARE_UPDATE_CANCELLED, 0, 0, 0));
            }

            /// <summary>
            /// Clears the cancel flag at the start of each run, so only a cancel made after this
            /// point stops the send. A restart is requested only when sendFirmwareFile reports that
            /// every chunk returned 200.
            /// </summary>
            private void performFirmwareUpdateActions(string instrumentIP, int httpPort, string fileNameWithPath, string family, string model, string newVersion)
            {
                cancelFirmwareUpdate = false;

                bool bSendFirmwareFileReturnResult = sendFirmwareFile(instrumentIP, httpPort, fileNameWithPath, family, model, newVersion);
                if (true == bSendFirmwareFileReturnResult)
                {
                    restartInstrument(instrumentIP, httpPort);
                }
            }

            /// <summary>
            /// Reads the file in CHUNK_SIZE pieces and posts each one with its 1-based number and
            /// the total. A non-200 status raises the error event and stops the send without
            /// retrying. An exception raises the error event with zeros; GetResponse throws for
            /// error statuses. Returns true only when the loop reached end of file without a cancel
            /// and the last status was OK.
            /// </summary>
            private bool sendFirmwareFile(string instrumentIP, int httpPort, string fileNameWithPath, string family, string model, string newVersion)
            {
                bool bResult = false;
                FileInfo fileInfo = new FileInfo(fileNameWithPath);

                // The chunk count is the ceiling of length / 32768. 100000 bytes gives 3 full
                // chunks plus 1696 bytes, so 4 chunks. An empty file gives 0 chunks, sends
                // nothing, and still reports completion.
                long totalChunks = fileInfo.Length / CHUNK_SIZE;
                if (fileInfo.Length % CHUNK_SIZE != 0)
                {
                    ++totalChunks;
                }

                string putFirmwareURL = string.Format("http://{0}:{1}/api/putFirmware", instrumentIP, httpPort);

                byte[] buffer = new byte[CHUNK_SIZE];
                int bytesToWrite = 0;
                string url;
                int currentChunkNumber = 1;
                HttpStatusCode httpStatusCode = HttpStatusCode.OK;
                DateTime startTime = DateTime.Now;
                DateTime endTime = DateTime.Now;
                TimeSpan timeElapsedForGroupOfChunks;
                float timePerChunk = ASSUMED_TIME_PER_CHUNK;

                // The first estimate is totalChunks times 3 s, for example 12 s for 4 chunks.
                if (null != OnRemoteFirmwareUpdateFirmwareSendAboutToStart)
                    OnRemoteFirmwareUpdateFirmwareSendAboutToStart(this, new RemoteFirmwareUpdateEventArgs(FIRMWARE_SEND_ABOUT_TO_START, 0, (int)totalChunks, (int)(totalChunks * ASSUMED_TIME_PER_CHUNK)));

                try
                {
                    FileStream filepStream = new FileStream(fileNameWithPath, FileMode.Open, FileAccess.Read);

                    // The cancel flag is tested before each read, and Read returning 0 ends the
                    // loop at end of file.
                    while (!cancelFirmwareUpdate && ((bytesToWrite = filepStream.Read(buffer, 0, buffer.Length)) != 0))
                    {
                        // Send the firmware chunk to the instrument
                        url = CreatePutFirmwareURL(putFirmwareURL, family, model, newVersion, currentChunkNumber, totalChunks);

                        // Chunks 1, 11, 21 and so on open a timing window, and chunks 10, 20, 30
                        // and so on close it. If chunks 1 to 10 take 25 s, timePerChunk becomes
                        // 2.5 s. After chunk 10 of 40, the remaining estimate is then 30 × 2.5 =
                        // 75 s.
                        if (currentChunkNumber % NUM_CHUNKS_BEFORE_REEVALUATION == 1)
                        {
                            startTime = DateTime.Now;
                        }

                        httpStatusCode = uploadFirmwareChunk(url, ref buffer, bytesToWrite);

                        if (currentChunkNumber % NUM_CHUNKS_BEFORE_REEVALUATION == 0)
                        {
                            // Time to reevaluate time per given number of chunks so that estimated time remaining
                            // to complete firmware update is more accurate
                            endTime = DateTime.Now;
                            timeElapsedForGroupOfChunks = endTime - startTime;
                            timePerChunk = ((float)timeElapsedForGroupOfChunks.TotalSeconds / (float)NUM_CHUNKS_BEFORE_REEVALUATION);
                        }

                        // A failed chunk ends the loop. sendFirmwareFile then returns false, so
                        // performFirmwareUpdateActions skips the restart.
                        if (httpStatusCode != HttpStatusCode.OK)
                        {
                            // Firmware update failed
                            if (null != OnRemoteFirmwareUpdateFirmwareSendError)
                                OnRemoteFirmwareUpdateFirmwareSendError(this, new RemoteFirmwareUpdateEventArgs(FIRMWARE_SEND_ERROR_ENCOUNTERED, currentChunkNumber, (int)totalChunks, 0));

                            break;
                        }
                        else
                        {
                            // Send progress event
                            int estimatedTimeRemainingInSeconds = (int)((totalChunks - currentChunkNumber) * timePerChunk);
                            // The remaining estimate counts the chunks after this one, so chunk 4
                            // of 4 reports 0 s.
                            if (null != OnRemoteFirmwareUpdateFirmwareSendInProgress)
                                OnRemoteFirmwareUpdateFirmwareSendInProgress(this, new RemoteFirmwareUpdateEventArgs(FIRMWARE_SEND_IN_PROGRESS, currentChunkNumber, (int)totalChunks, estimatedTimeRemainingInSeconds));
                        }

                        ++currentChunkNumber;
                    }

                    filepStream.Close();
                    filepStream.Dispose();

                    // The flag is checked again after the loop, so a cancel during the last chunk
                    // still blocks the completion event and the restart.
                    if (false == this.cancelFirmwareUpdate && HttpStatusCode.OK == httpStatusCode)
                    {
                        if (null != OnRemoteFirmwareUpdateFirmwareSendComplete)
                            OnRemoteFirmwareUpdateFirmwareSendComplete(this, new RemoteFirmwareUpdateEventArgs(FIRMWARE_SEND_COMPLETE, (int)totalChunks, (int)totalChunks, 0));

                        bResult = true;
                    }
                    else
                    {
                        bResult = false;
                    }
                }
                catch (Exception)
                {
                    if (null != OnRemoteFirmwareUpdateFirmwareSendError)
                        OnRemoteFirmwareUpdateFirmwareSendError(this, new RemoteFirmwareUpdateEventArgs(FIRMWARE_SEND_ERROR_ENCOUNTERED, 0, 0, 0));

                    bResult = false;
                }

                return bResult;
            }

            /// <summary>
            /// Requests the restart and raises the restarting event whatever status comes back.
            /// </summary>
            private HttpStatusCode restartInstrument(string instrumentIP, int httpPort)
            {
                HttpStatusCode httpStatusCode = setSingleTagValue(instrumentIP, httpPort, "INSTRUMENT_SHUTDOWN", "RESTART");

                if (null != OnRemoteFirmwareUpdateRestartingInstrument)
                    OnRemoteFirmwareUpdateRestartingInstrument(this, new RemoteFirmwareUpdateEventArgs(RESTARTING_INSTRUMENT, 0, 0, 0));

                return httpStatusCode;
            }

            // Helper Functions
            private HttpStatusCode uploadFirmwareChunk(string url, ref byte[] buffer, int bytesToWrite)
            {
                // POSTs the first bytesToWrite bytes of buffer as the body. The last chunk is
                // usually shorter than CHUNK_SIZE, so only its filled part is sent. ContentLength
                // has to be set before GetRequestStream is called. KeepAlive false opens a new
                // connection for each chunk.
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);

                request.Method = "POST";
                request.KeepAlive = false;
                request.Credentials = CredentialCache.DefaultCredentials;
                request.Headers["api-key"] = "YOUR_API_KEY";

                MemoryStream stream = new MemoryStream();
                stream.Write(buffer, 0, bytesToWrite);
                stream.Flush();
                request.ContentLength = stream.Length;

                Stream requestStream = request.GetRequestStream();
                if (requestStream != null)
                {
                    stream.WriteTo(requestStream);
                    requestStream.Flush();
                    requestStream.Close();
                    requestStream.Dispose();
                }
                stream.Close();

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                HttpStatusCode httpStatusCode = response.StatusCode;
                response.GetResponseStream().Close();
                response.Close();

                return httpStatusCode;
            }

            /// <summary>
            /// PUTs the JSON body {"value":"&lt;tagValue&gt;"} to the tag's value endpoint.
            /// tagValue is inserted without escaping, so it must not contain quotes or backslashes.
            /// The result starts as ExpectationFailed, and that value is returned when the response
            /// fails for any tag and value other than a restart.
            /// </summary>
            private HttpStatusCode setSingleTagValue(string instrumentIP, int httpPort, string tagName, string tagValue)
            {
                HttpStatusCode httpReturnStatusCode = HttpStatusCode.ExpectationFailed;

                string url = string.Format("http://{0}:{1}/api/tag/{2}/value", instrumentIP, httpPort, tagName);

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.Method = "PUT";
                request.KeepAlive = false;
                request.Credentials = CredentialCache.DefaultCredentials;

                MemoryStream stream = new MemoryStream();
                // new StreamWriter(stream) encodes UTF-8 without a byte-order mark, so after Flush
                // the stream length is the exact body size used for ContentLength.
                StreamWriter writer = new StreamWriter(stream);
                writer.WriteLine("{");
                writer.WriteLine("\t\"{0}\":\"{1}\"", "value", tagValue);
                writer.WriteLine("}");
                writer.Flush();
                request.ContentLength = stream.Length;

                Stream requestStream = request.GetRequestStream();
                if (null != requestStream)
                {
                    stream.WriteTo(requestStream);
                    requestStream.Flush();
                    requestStream.Close();
                    requestStream.Dispose();
                }
                writer.Close();
                stream.Close();

                try
                {
                    // Timeout applies to the GetResponse call below. A restart gets only 2 s, and
                    // any failure of it counts as OK, since the instrument can go down before it
                    // replies.
                    if (tagName.Equals("INSTRUMENT_SHUTDOWN") && tagValue.Equals("RESTART"))
                        request.Timeout = 2000;
                    else
                        request.Timeout = 25000; // Milliseconds an error would not occur later than this when instrument is behind a router
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    httpReturnStatusCode = response.StatusCode;
                    response.GetResponseStream().Close();
                    response.Close();
                }
                catch
                {
                    if (tagName.Equals("INSTRUMENT_SHUTDOWN") && tagValue.Equals("RESTART"))
                        httpReturnStatusCode = HttpStatusCode.OK;
                }

                return httpReturnStatusCode;
            }

            /// <summary>
            /// Appends the five query parameters unescaped. Family F, model M, rev 2.1 and chunk 3
            /// of 4 give
            /// &lt;base&gt;?family=F&amp;model=M&amp;rev=2.1&amp;chunknum=3&amp;totalchunks=4.
            /// Values containing &amp; or spaces would change the query.
            /// </summary>
            private string CreatePutFirmwareURL(string baseURL, string family, string model, string rev, int chunkNum, long totalChunks)
            {
                StringBuilder url = new StringBuilder();
                url.Append(baseURL);
                url.Append("?");
                url.Append(string.Format("family={0}", family));
                url.Append("&");
                url.Append(string.Format("model={0}", model));
                url.Append("&");
                url.Append(string.Format("rev={0}", rev));
                url.Append("&");
                url.Append(string.Format("chunknum={0}", chunkNum));
                url.Append("&");
                url.Append(string.Format("totalchunks={0}", totalChunks));

                return url.ToString();
            }
        }
        #endregion

        #region Network
        /// <summary>
        /// Static reachability probes. CheckStatus is the HTTP test that CheckAllPorts and
        /// PreLaunchCheck reuse. The TCP probes just connect and close.
        /// </summary>
        public class Network
        {
            /// <summary>
            /// Opens a TCP connection to the HTTP port, then GETs the INSTRUMENT_TIME tag value on
            /// a separate HTTP request. Returns true only when no step threw, the status was 200,
            /// and the reply body is non-empty; the body is returned raw as instrumentTime. A
            /// refused connect, a timeout or an HTTP error status all give false.
            /// </summary>
            public static bool CheckStatus(string IPorURL, int httpPort, out string instrumentTime)
            {
                bool bOKSoFar = true;
                bool bError = false;
                instrumentTime = "";
                try
                {
                    using (TcpClient tcpClient = new TcpClient(IPorURL, httpPort))
                    {
                        bError |= (tcpClient == null);
                        if (false == bError)
                        {
                            string timeString;
                            HttpStatusCode httpStatusCode = getSingleTagValue(IPorURL, httpPort, "INSTRUMENT_TIME", out timeString);
                            bError |= (httpStatusCode != HttpStatusCode.OK);
                            instrumentTime = timeString;
                        }
                        //Close the connections
                        tcpClient.Client.Shutdown(SocketShutdown.Both);
                        tcpClient.Client.Close();
                        tcpClient.Close();
                    }
                }
                catch (Exception)
                {
                    bError = true;
                }
                bOKSoFar = ((false == bError) && (false == String.IsNullOrEmpty(instrumentTime)));

                return bOKSoFar;
            }

            /// <summary>
            /// Tests the control, update and HTTP ports independently, so one failure doesn't skip
            /// the others, and reports each in its out flag. Returns true only when all three are
            /// up. For example, control down with update and HTTP up gives controlPortUp false, the
            /// other two flags true, and a false result.
            /// </summary>
            public static bool CheckAllPorts(string IPorURL, int httpPort, int controlPort, int updatePort, out bool controlPortUp, out bool updatePortUp, out bool httpPortUp, out string instrumentTime)
            {
                bool bOKSoFar = true;
                bool bError = false;

                controlPortUp = false;
                updatePortUp = false;
                httpPortUp = false;
                instrumentTime = "";

                try
                {
                    try
                    {
                        using (TcpClient controlTcpClient = new TcpClient(IPorURL, controlPort))
                        {
                            bError |= (controlTcpClient == null);
                            //Close the connections
                            controlTcpClient.Client.Shutdown(SocketShutdown.Both);
                            controlTcpClient.Client.Close();
                            controlTcpClient.Close();
                        }

                        controlPortUp = true;
                    }
                    catch (Exception)
                    {
                        controlPortUp = false;
                        bError = true;
                    }

                    try
                    {
                        using (TcpClient updateTcpClient = new TcpClient(IPorURL, updatePort))
                        {
                            bError |= (updateTcpClient == null);

                            //Close the connections
                            updateTcpClient.Client.Shutdown(SocketShutdown.Both);
                            updateTcpClient.Client.Close();
                            updateTcpClient.Close();
                        }

                        updatePortUp = true;
                    }
                    catch (Exception)
                    {
                        updatePortUp = false;
                        bError = true;
                    }

                    // Check the http port last
                    httpPortUp = CheckStatus(IPorURL, httpPort, out instrumentTime);
                    bError = (bError || (false == httpPortUp)); // Set error to true even if it was already true and httpPort is not up
                }
                catch (Exception)
                {
                    bError = true;
                }

                bOKSoFar = (false == bError);

                return bOKSoFar;
            }

            /// <summary>
            /// Checks the HTTP port first and tests the other ports only if it answered; otherwise
            /// every flag stays false. The update-port probe is the same 25-send test as
            /// AreThereTooManyRemoteClientsOnInstrument. Exceptions are absorbed, so the out flags
            /// are the whole result.
            /// </summary>
            public static void PreLaunchCheck(string IPorURL, int httpPort, int controlPort, int updatePort, out bool controlPortUp, out bool updatePortUp, out bool httpPortUp, out bool tooManyConnectedClients)
            {
                controlPortUp = false;
                updatePortUp = false;
                httpPortUp = false;
                tooManyConnectedClients = false;

                try
                {
                    string instrumentTime;
                    httpPortUp = CheckStatus(IPorURL, httpPort, out instrumentTime);
                    if (true == httpPortUp)
                    {
                        try
                        {
                            using (TcpClient tcpClient = new TcpClient(IPorURL, controlPort))
                            {
                                //Close the connections
                                tcpClient.Client.Shutdown(SocketShutdown.Both);
                                tcpClient.Client.Close();
                                tcpClient.Close();
                            }

                            controlPortUp = true;
                        }
                        catch (Exception)
                        {
                            controlPortUp = false;
                        }

                        // Starts as true and is cleared by a completed probe. If all sends
                        // succeed, it becomes false. SocketException 10053 sets it to true. Any
                        // other SocketException, such as a refused connect, sets it to false and
                        // leaves updatePortUp as it was. A non-socket exception leaves it true and
                        // sets updatePortUp false.
                        tooManyConnectedClients = true;
                        {
                            TcpClient tcpClient = null;
                            try
                            {
                                tcpClient = new TcpClient(IPorURL, updatePort);
                                updatePortUp = (tcpClient != null);
                                if (true == updatePortUp)
                                {
                                    byte[] byteBuffer = new byte[3];
                                    byteBuffer[0] = 1;
                                    byteBuffer[1] = 2;
                                    byteBuffer[2] = 3;

                                    for (int count = 0; count < 25; ++count)
                                    {
                                        tcpClient.Client.Send(byteBuffer);
                                        Thread.Sleep(100);
                                    }

                                    tooManyConnectedClients = false;
                                }
                            }
                            catch (SocketException socketException)
                            {
                                if (socketException.ErrorCode == 10053)
                                {
                                    tooManyConnectedClients = true;
                                }
                                else
                                {
                                    tooManyConnectedClients = false;
                                }
                            }
                            catch (Exception)
                            {
                                updatePortUp = false;
                            }
                            finally
                            {
                                if (tcpClient != null && tcpClient.Client != null)
                                {
                                    tcpClient.Client.Shutdown(SocketShutdown.Both);
                                    tcpClient.Client.Close();
                                    tcpClient.Close();
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Resolves a host name through DNS and returns the first address as text; depending on
            /// the resolver's order, that can be IPv6. Returns an empty string when no address
            /// comes back. Lookup failures throw to the caller.
            /// </summary>
            public static string ConvertToIP(string URL)
            {
                string ip = "";

                IPHostEntry hostEntry = Dns.GetHostEntry(URL);
                if (hostEntry.AddressList.Length > 0)
                {
                    IPAddress address = hostEntry.AddressList[0];
                    ip = address.ToString();
                }

                return ip;
            }

            /// <summary>
            /// GETs the tag's value endpoint and returns the whole body, untrimmed, as tagValue.
            /// GetResponse throws a WebException for error statuses, so a returned code is a
            /// success code and failures reach the caller as exceptions. CheckStatus catches them.
            /// </summary>
            public static HttpStatusCode getSingleTagValue(string instrumentIP, int httpPort, string tagName, out string tagValue)
            {
                string url = string.Format("http://{0}:{1}/api/tag/{2}/value", instrumentIP, httpPort, tagName);

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.Method = "GET";
                request.KeepAlive = false;
                request.Credentials = CredentialCache.DefaultCredentials;

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                HttpStatusCode httpStatcode = response.StatusCode;

                Stream stream = response.GetResponseStream();
                StreamReader reader = new StreamReader(stream);
                tagValue = reader.ReadToEnd();

                reader.Close();
                stream.Close();
                response.Close();

                return httpStatcode;
            }
        }
        #endregion

        #region ConcurrentQueue
        /// <summary>
        /// A Queue guarded by a lock, plus an AutoResetEvent that is set on each Enqueue, so a
        /// consumer can wait on dataAddedEvent and then drain with Dequeue. The event releases one
        /// waiter and resets, and several enqueues before a wait collapse into one signal. A
        /// consumer therefore has to dequeue until false, not once per signal.
        /// </summary>
        public class ConcurrentQueue<T>
        {
            private readonly Queue<T> _queue = null;
            public EventWaitHandle dataAddedEvent = null;

            #region Properties
            /// <summary>
            /// Read without the lock, so the value can be stale by the time the caller uses it.
            /// </summary>
            public int Count
            {
                get
                {
                    if (_queue == null)
                        return 0;
                    return _queue.Count;
                }
            }
            #endregion

            #region Constructor
            public ConcurrentQueue()
            {
                _queue = new Queue<T>();
                dataAddedEvent = new AutoResetEvent(false);
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// The event is set after the lock is released, so a woken consumer can take the lock
            /// at once.
            /// </summary>
            public void Enqueue(ref T item)
            {
                lock (_queue)
                {
                    _queue.Enqueue(item);
                }
                dataAddedEvent.Set();
            }

            /// <summary>
            /// Returns false with default(T) when the queue is empty. The emptiness check runs
            /// outside the lock. If another consumer takes the last item in between, Queue.Dequeue
            /// throws an InvalidOperationException, which the catch turns into false.
            /// </summary>
            public bool Dequeue(out T item)
            {
                bool bResult = false;
                item = default(T);
                if (_queue.Count > 0)
                {
                    lock (_queue)
                    {
                        try
                        {
                            item = _queue.Dequeue();
                            bResult = true;
                        }
                        catch
                        {
                            bResult = false;
                            item = default(T);
                        }
                    }
                }

                return bResult;
            }

            public void Clear()
            {
                lock (_queue)
                {
                    _queue.Clear();
                }
            }
            #endregion
        }
        #endregion

        #region InstrumentFile
        /// <summary>
        /// Describes one file to fetch: its name, its folder on the instrument, the local folder,
        /// and a required flag that this class stores but doesn't act on.
        /// </summary>
        public class InstrumentFile
        {
            #region Data Members
            public string fileName;
            public string instrumentPath;
            public string localPath;
            public bool required;
            #endregion

            #region Constructor
            public InstrumentFile(string fileName, string instrumentPath, string localPath, bool required)
            {
                this.fileName = fileName;
                this.instrumentPath = instrumentPath;
                this.localPath = localPath;
                this.required = required;
            }
            #endregion

            #region Update From / To Instrument
            /// <summary>
            /// Downloads instrumentPath\fileName into localPath using the same getFiles URL form as
            /// ReadFileFromInstrument, with a 300 s timeout. Unlike that method, it has no return
            /// value, no check for the HTML "200 OK" page and no catch. Network and file errors
            /// propagate to the caller, and a non-200 status that doesn't throw writes nothing.
            /// </summary>
            public static void ReadFromInstrument(string instrumentIPURL, int httpPort, InstrumentFile instrumentFile)
            {
                string fullPath = Path.Combine(instrumentFile.instrumentPath, instrumentFile.fileName);
                string url =
                    "http://" + instrumentIPURL + ":" + httpPort.ToString() +
                    "/api/getFiles?path=" + fullPath.Replace(@"\", "%5C").Replace(" ", "%20");

                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                httpWebRequest.Timeout = 300000;
                HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    //create path (if it doesn't already exist)
                    string filenameOnHost = Path.Combine(instrumentFile.localPath, instrumentFile.fileName);
                    if (false == Directory.Exists(instrumentFile.localPath))
                    {
                        Directory.CreateDirectory(instrumentFile.localPath);
                    }

                    //if file already exists, delete it
                    if (true == File.Exists(filenameOnHost))
                    {
                        File.Delete(filenameOnHost);
                    }

                    //copy file from instrument to host
                    FileStream destinationFileStream = new FileStream(filenameOnHost, FileMode.Create);
                    const int chunkSize = 4096;
                    byte[] buffer = new byte[chunkSize];
                    int bytesWritten;
                    do
                    {
                        // The final Read returns 0, and writing 0 bytes leaves the file unchanged.
                        bytesWritten = response.GetResponseStream().Read(buffer, 0, chunkSize);
                        destinationFileStream.Write(buffer, 0, bytesWritten);
                    } while (bytesWritten > 0);
                    destinationFileStream.Close();
                    response.Close();
                }
            }
            #endregion

        }
        #endregion

        #region UDPSender
        /// <summary>
        /// Sends ASCII datagrams to one fixed IPv4 endpoint over a socket created in the
        /// constructor. Characters outside ASCII are sent as '?', and an IPv6 address makes SendTo
        /// fail.
        /// </summary>
        public class UDPSender
        {
            private IPAddress ipAddress;
            private int sendPort;
            private Socket socket;
            private IPEndPoint endPoint;

            public UDPSender(IPAddress ipAddress, int sendPort)
            {
                this.ipAddress = ipAddress;
                this.sendPort = sendPort;
                this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                this.endPoint = new IPEndPoint(ipAddress, sendPort);
            }

            /// <summary>
            /// Returns false instead of throwing when SendTo fails. UDP gives no delivery
            /// confirmation, so true only means the datagram was handed to the socket.
            /// </summary>
            public bool SendMessage(string message)
            {
                bool bResult = true;
                Byte[] sendBytes = Encoding.ASCII.GetBytes(message);
                try
                {
                    socket.SendTo(sendBytes, this.endPoint);
                }
                catch (Exception)
                {
                    bResult = false;
                }

                return bResult;
            }
        }
        #endregion

        #region UDPReceiver
        /// <summary>
        /// Holds one received text message. OccurenceTime is a settable slot that the constructor
        /// leaves null.
        /// </summary>
        public class UDPReceiveMessageEventArgs : EventArgs
        {
            private string _message;
            private string _occurenceTime;

            public string Message
            {
                get { return _message; }
                set { _message = value; }
            }

            public string OccurenceTime
            {
                get { return _occurenceTime; }
                set { _occurenceTime = value; }
            }

            public UDPReceiveMessageEventArgs(string s)
            {
                _message = s;
            }
        }

        /// <summary>
        /// The constructor binds a UdpClient to listenPort and throws if the port is already taken.
        /// ReceiveMessage blocks in a loop and raises OnNewDataReceived for each datagram on the
        /// calling thread, so that thread stays occupied until the loop ends. Calling Close from
        /// another thread makes Receive throw, which ends the loop.
        /// </summary>
        public class UDPReceiver
        {
            // Define the event handler delegate.
            // A class must establish an event handler 
            // for the event.
            public delegate void UDPReceiveMessageHandler(Object sender, UDPReceiveMessageEventArgs e);
            public event EventHandler<UDPReceiveMessageEventArgs> OnNewDataReceived;

            private UdpClient udpClient;
            private int listenPort;
            private IPEndPoint groupEP;

            public UDPReceiver(int listenPort)
            {
                // Construct, and initialize settings for, a local UdpClient.
                this.listenPort = listenPort;
                this.udpClient = new UdpClient(this.listenPort);

                // Assign the any IP of the machine and listen on local port number 
                this.groupEP = new IPEndPoint(IPAddress.Any, this.listenPort);
            }

            // Handler for receiving data from the instrument
            public void ReceiveMessage()
            {
                // The loop exits only through an exception from Receive or from an event handler.
                // The exception is printed to the console, and the client is closed after the
                // loop.
                bool done = false;

                try
                {
                    while (!done)
                    {
                        string loggingEvent;
                        // Perform a blocking call to accept requests.

                        byte[] bytes = this.udpClient.Receive(ref this.groupEP);
                        // Receive overwrites groupEP with the sender's endpoint, and each datagram
                        // is decoded as ASCII text.
                        loggingEvent = Encoding.ASCII.GetString(bytes, 0, bytes.Length);

                        OnRaiseNewDataEvent(new UDPReceiveMessageEventArgs(loggingEvent));
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }

                this.udpClient.Close();
            }

            public void Close()
            {
                this.udpClient.Close();
            }

            /// <summary>
            /// Copies the event to a local first, so a handler removed on another thread between
            /// the null check and the call can't cause a NullReferenceException.
            /// </summary>
            protected virtual void OnRaiseNewDataEvent(UDPReceiveMessageEventArgs e)
            {
                EventHandler<UDPReceiveMessageEventArgs> handler = OnNewDataReceived;

                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        #endregion

        #region InterApplicationMessage
        /// <summary>
        /// A text message between applications in the form instrumentID|messageID|data. Instrument
        /// 3 with MSG_INSTRUMENT_STATUS and data Online gives "3|1|Online".
        /// </summary>
        public class InterApplicationMessage
        {
            public enum MSG_ID
            {
                MSG_INSTRUMENT_STATUS = 1,
                MSG_INSTRUMENT_LAST_SYNC_TIME = 2,
            };

            private int _instrumentID;
            private MSG_ID _messageID;
            private string _messageData;

            public int InstrumentID
            {
                get { return _instrumentID; }
                set { _instrumentID = value; }
            }

            public MSG_ID MessageID
            {
                get { return _messageID; }
                set { _messageID = value; }
            }

            public string MessageData
            {
                get { return _messageData; }
                set { _messageData = value; }
            }

            public InterApplicationMessage(int instrumentID, MSG_ID messageID, string messageData)
            {
                _instrumentID = instrumentID;
                _messageID = messageID;
                _messageData = messageData;
            }

            public string GetMessage()
            {
                string message = string.Format("{0}|{1}|{2}", _instrumentID, (int)_messageID, _messageData);
                return message;
            }

            /// <summary>
            /// Splits on '|' and trims the three fields. Anything after a third '|' is dropped, so
            /// "3|1|a|b" gives data "a". A non-numeric id, or fewer than three fields, returns
            /// null. Any integer message id is accepted, since casting to MSG_ID doesn't check the
            /// defined values.
            /// </summary>
            public static InterApplicationMessage ParseMessage(string message)
            {
                InterApplicationMessage imessage;
                try
                {
                    int instrumentID;
                    MSG_ID messageID;
                    string messageData;

                    string[] splitMessage = message.Split(new char[] { '|' });
                    instrumentID = Int32.Parse(splitMessage[0].Trim());
                    messageID = (MSG_ID)Int32.Parse(splitMessage[1].Trim());
                    messageData = splitMessage[2].Trim();

                    imessage = new InterApplicationMessage(instrumentID, messageID, messageData);
                }
                catch (Exception)
                {
                    imessage = null;
                }

                return imessage;
            }
        }
        #endregion
    }
}
