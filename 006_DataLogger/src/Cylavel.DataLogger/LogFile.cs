/*
 * Keeps a comma-separated text log of the file actions a DataLogger reports. The constructor
 * attaches four handlers to the DataLogger's events. Each handler turns the event's time, reason,
 * folder and file list into one row and passes it to WriteData. WriteData appends the row under a
 * process-wide lock, adding a header to a new file and restarting the file once it grows past a
 * size cap.
 */
using System;
using System.IO;


namespace Cylavel.DataLogger
{
    /// <summary>
    /// Class LogFile.  Writes log file after a data log has been written.
    /// </summary>
    internal class LogFile
    {
        #region Class static members
        /// <summary>
        /// The size is checked before the new row is written, so a file of exactly 524,288 bytes is
        /// still appended to and only a larger one is restarted; the file can therefore pass the
        /// cap by one row.
        /// </summary>
        const long MAX_SIZE = 524288;	// 2^19, well under the areas of overflow and nice to read.

        internal const string LOG_FILENAME = "DataLogger.log";
        /// <summary>
        /// Being static readonly, the folder is read from configuration once, when the class is
        /// first used, so later configuration changes are not seen.
        /// </summary>
        static readonly string LOG_FILE_FOLDER = Common.Configuration.DataLogFolder;

        /// <summary>
        /// Static, so every LogFile instance shares it and their appends to the one file run one at
        /// a time.
        /// </summary>
        readonly static object logFileLock = new object();
        #endregion Class static members


        #region Constructor
        /// <summary>
        /// Only subscribes the handlers; nothing is written until the DataLogger raises one of
        /// these events.
        /// </summary>
        public LogFile(DataLogger d)
        {
            d.OnFilesWritten += new EventHandler<DataLogger.DataLoggerEventArgs>(OnFilesWritten);
            d.OnFilesDeleted += new EventHandler<DataLogger.DataLoggerEventArgs>(OnFilesDeleted);
            d.OnFilesMovedToSubDirectory += new EventHandler<DataLogger.DataLoggerEventArgs>(OnFilesMovedToSubDirectory);
            d.OnOldestSubdirectoryDeleted += new EventHandler<DataLogger.DataLoggerEventArgs>(OnOldestSubDirectoryDeleted);
        }
        #endregion


        #region private.logfile.methods
        /// <summary>
        /// Append mode creates the file if it is missing, so fs.Length separates three cases: over
        /// the cap, empty (a new file that needs the header), or a plain append. Any exception,
        /// such as an unreachable folder, is swallowed, so a failed log write never reaches the
        /// caller.
        /// </summary>
        public void WriteData(string s)	// Public so the DataLogger can write to it.
        {
            try
            {
                lock (logFileLock)
                {
                    // Create and open a stream to a StreamWriter to that file.
                    FileStream fs = new FileStream(Path.Combine(LOG_FILE_FOLDER, LOG_FILENAME), FileMode.Append, FileAccess.Write);
                    StreamWriter sw = new StreamWriter(fs);

                    // Start over if too big, create header if necessary
                    if (fs.Length > MAX_SIZE)
                    {
                        // The stream is closed before the delete so this writer no longer holds
                        // the file; the reopened file starts empty and gets the header, a row
                        // recording the reset, and then the caller's row.
                        sw.Close();	// close stream
                        fs.Close();
                        File.Delete(Path.Combine(LOG_FILE_FOLDER, LOG_FILENAME));  // delete file
                        fs = new FileStream(Path.Combine(LOG_FILE_FOLDER, LOG_FILENAME), FileMode.Append, FileAccess.Write);
                        sw = new StreamWriter(fs); // open fresh

                        sw.WriteLine("DATE, TIME, REASON, ACTION");
                        sw.WriteLine("{0}, {1}, {2}, {3}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString(), "LOG FILE SIZE TOO BIG", "Deleted log file, started from scratch");
                    }
                    else if (fs.Length == 0)
                    {
                        sw.WriteLine("DATE, TIME, REASON, ACTION");
                    }

                    // Write
                    sw.WriteLine(s);		// Write it
                    sw.Flush();

                    // All done, if we got here.
                    sw.Close();				// Close
                    fs.Close();
                }	// lock
            }
            catch (Exception)
            {
                // Don't write me, bro.
            }
        }
        #endregion private.logfile.methods

        #region private.eventhandlers
        private void OnFilesWritten(object sender, DataLogger.DataLoggerEventArgs e)
        {
            string d = e.When.ToShortDateString();
            string t = e.When.ToLongTimeString();
            string s = e.FileList;
            string[] files;
            string fileWord, message;
            // Example: a FileList of "a.csv,b.csv" splits into two parts and gives "2 files
            // (a.csv,b.csv) written to folder ..."; an empty FileList still splits into one empty
            // part and reads "1 file ()".
            files = s.Split(',');
            if ((files == null) || (files.Length == 0))
            {
                files = new string[1];
                files[0] = e.FileList;
            }
            fileWord = (files.Length > 1) ? " files " : " file ";
            message = files.Length.ToString() + fileWord + "(" + e.FileList + ") written to folder " + e.Folder;
            // The four comma-joined fields line up with the DATE, TIME, REASON, ACTION header
            // columns.
            WriteData(d + ", " + t + ", " + e.Reason + ", " + message);
        }

        private void OnFilesDeleted(object sender, DataLogger.DataLoggerEventArgs e)
        {
            string d = e.When.ToShortDateString();
            string t = e.When.ToLongTimeString();
            string s = e.FileList;
            string[] files;
            string fileWord, message;
            files = s.Split(',');
            if ((files == null) || (files.Length == 0))
            {
                files = new string[1];
                files[0] = e.FileList;
            }
            fileWord = (files.Length > 1) ? " files " : " file ";
            message = files.Length.ToString() + fileWord + "(" + e.FileList + ") deleted from folder " + e.Folder;
            WriteData(d + ", " + t + ", " + e.Reason + ", " + message);
        }

        private void OnFilesMovedToSubDirectory(object sender, DataLogger.DataLoggerEventArgs e)
        {
            string d = e.When.ToShortDateString();
            string t = e.When.ToLongTimeString();
            string s = e.FileList;
            string[] files;
            string fileWord, message;
            files = s.Split(',');
            if ((files == null) || (files.Length == 0))
            {
                files = new string[1];
                files[0] = e.FileList;
            }
            fileWord = (files.Length > 1) ? " files " : " file ";
            // Unlike the written and deleted messages, this one gives only the count, not the file
            // names.
            message = files.Length.ToString() + fileWord + " moved to folder " + e.Folder;
            WriteData(d + ", " + t + ", " + e.Reason + ", " + message);
        }

        private void OnOldestSubDirectoryDeleted(object sender, DataLogger.DataLoggerEventArgs e)
        {
            string d = e.When.ToShortDateString();
            string t = e.When.ToLongTimeString();
            // Only the folder and reason are used; the event's file list is ignored.
            string message = "Old subdirectory " + e.Folder + " deleted";
            WriteData(d + ", " + t + ", " + e.Reason + ", " + message);
        }
        #endregion private.eventhandlers

    }
}
