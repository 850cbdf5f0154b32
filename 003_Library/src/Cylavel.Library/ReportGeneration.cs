/*
 * Builds a CSV report of device identity and configured tag values, then may copy it to the USB
 * folder and pass it to a cloud upload. The public GenerateReport caches three identity tags in
 * fields and starts PerformReportActions on a new thread, so it returns before any file is
 * written. The worker reads tag names and acceptable values from an XML config, writes the CSV
 * under Configuration.ReportFolder and, for on-demand runs, reports progress through the
 * REPORT_GENERATION_UPLOAD_STATE tag. The private GenerateReport reads the cached identity fields,
 * so the public overload must run first to set them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cylavel.Common;
using System.Xml;
using System.Threading;


namespace Cylavel.Library
{
    public class ReportGeneration
    {
        #region Private Member Variables
        private ITag serialNumberTag;
        private ITag packageVersion;
        private ITag ipAddress;
        private ICylavelService service;
        #endregion
        #region Class Definition
        /// <summary>
        /// Holds the acceptable-value text read from one config Item. It is fixed at construction
        /// and is written into the third column of that tag's report row.
        /// </summary>
        public class CustomTagData
        {
            private string acceptableValue;

            public string AcceptableValue
            {
                get { return acceptableValue; }

            }

            public CustomTagData(string acceptableValue)
            {
                this.acceptableValue = acceptableValue;
            }
        }
        #endregion

        #region Constructor
        public ReportGeneration(ICylavelService service)
        {
            this.service = service;
        }
        #endregion

        #region Public Members
        /// <summary>
        /// The three lookups run on the caller's thread before the worker starts. The worker reads
        /// these fields when it writes the device line. Each call starts its own thread and
        /// reassigns the same fields.
        /// </summary>
        public void GenerateReport(string configFileNameWithPath, bool isOnDemand)
        {
            serialNumberTag = service.Tags.FindByName("SV_SERIAL_NUMBER");
            packageVersion = service.Tags.FindByName("PACKAGE_VERSION");
            ipAddress = service.Tags.FindByName("NETWORK_IP_ADDRESS");

            Thread thread = new Thread(() => PerformReportActions(configFileNameWithPath, isOnDemand));
            thread.Start();
        }

        /// <summary>
        /// Runs on the worker thread. On-demand runs move the state tag to GENERATING, then IDLE on
        /// CANCEL, UPLOADING then SUCCESS when the USB folder has room, NO_ROOM otherwise, or
        /// FAILED on any exception. Periodic runs only write the file. The cloud step in the second
        /// try block is decided separately for both kinds of run.
        /// </summary>
        private void PerformReportActions(string configFileNameWithPath, bool isOnDemand)
        {
            string reportFileWithPath = "";
            ITag reportGenerationStateTag = null;
            ITag uploadToCloudTag = null;
            ITag periodicUploadStatusTag = null;
            ITag reportGenerationControlTag = null;

            // A tag that is not found stays null. The on-demand path writes the state tag without
            // checking it, so on-demand runs need REPORT_GENERATION_UPLOAD_STATE to exist.
            service.Tags.TryFindByName("UPLOAD_REPORT_TO_CLOUD", out uploadToCloudTag);
            service.Tags.TryFindByName("REPORT_GENERATION_UPLOAD_STATE", out reportGenerationStateTag);
            service.Tags.TryFindByName("BACKGROUND_PERIODIC_REPORT_UPLOAD", out periodicUploadStatusTag);
            service.Tags.TryFindByName("REPORT_GENERATION_UPLOAD_CONTROL", out reportGenerationControlTag);

            try
            {
                if (isOnDemand)
                {
                    reportGenerationStateTag.ValueStr = "GENERATING";

                    reportFileWithPath = GenerateReport(service.Tags, configFileNameWithPath);
                    // Cancellation is checked only after the file has been written. A CANCEL
                    // therefore leaves the report on disk and skips the USB copy, and the cloud
                    // block below can still upload it.
                    if (reportGenerationControlTag != null && reportGenerationControlTag.ValueStr == "CANCEL")
                    {
                        reportGenerationStateTag.ValueStr = "IDLE";
                    }
                    else if (IsEnoughSpaceAvailable(reportFileWithPath))
                    {                        
                        reportGenerationStateTag.ValueStr = "UPLOADING";
                        uploadToUSB(reportFileWithPath);
                        reportGenerationStateTag.ValueStr = "SUCCESS";
                    }
                    else
                    {
                        reportGenerationStateTag.ValueStr = "NO_ROOM";
                    }
                }
                else
                {
                    reportFileWithPath = GenerateReport(service.Tags, configFileNameWithPath);
                }
            }
            catch (Exception ex)
            {
                // If generation threw, reportFileWithPath is still empty and the cloud step is
                // skipped. If the USB copy threw, the path is already set, so the cloud upload can
                // still run.
                if (isOnDemand && reportGenerationStateTag != null)
                    reportGenerationStateTag.ValueStr = "FAILED";
            }

            try
            {
                // Independing on generating report on USB, Upload it to cloud
                ITag tagToCheck = (isOnDemand) ? uploadToCloudTag : periodicUploadStatusTag;
                // The flag must read exactly "True", and case matters. The upload runs on one more
                // thread, and the empty catch discards any exception raised while it is started.
                if (tagToCheck != null && tagToCheck.HmiValueStr.Equals("True") &&
                    !string.IsNullOrEmpty(reportFileWithPath) &&
                    System.IO.File.Exists(reportFileWithPath))
                {
                    Thread thread = new Thread(() => AWSServices.uploadReport(reportFileWithPath));
                    thread.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// Loads the config first, then writes two blocks: a device header and its value line, a
        /// blank line, a parameter header and one row per config tag. Config tags that the tag
        /// manager cannot find are skipped. Example row: label "Pressure", value "12.5", units
        /// "bar", acceptable "10-15" gives "Pressure","12.5 bar","10-15".
        /// </summary>
        private string GenerateReport(ITagsManager tagsManager, string configFileNameWithPath)
        {
            Dictionary<string, CustomTagData> customDictionary = ReadConfigDictionary(tagsManager, configFileNameWithPath);
            if (!Directory.Exists(Configuration.ReportFolder))
            {
                Directory.CreateDirectory(Configuration.ReportFolder);
            }
            string reportFileName = getReportFileName();
            string reportFileWithPath = Path.Combine(Configuration.ReportFolder, reportFileName);
            // The file name changes only once per second. A second report in the same second for
            // the same model and serial replaces the earlier file.
            if (File.Exists(reportFileWithPath))
            {
                File.Delete(reportFileWithPath);
            }

            string strHeader1Field1 = "";
            string strHeader1Field2 = "";
            string strHeader1Field3 = "";
            string strHeader1Field4 = "";
            string separator = ",";

            using (StreamWriter sw = new StreamWriter(reportFileWithPath))
            {
                string deviceLine = "";
                strHeader1Field1 = "Model";
                strHeader1Field2 = "Version";
                strHeader1Field3 = "Serial Number";
                strHeader1Field4 = "IP Address";
                deviceLine += addQuotes(strHeader1Field1);
                deviceLine += separator;
                deviceLine += addQuotes(strHeader1Field2);
                deviceLine += separator;
                deviceLine += addQuotes(strHeader1Field3);
                deviceLine += separator;
                deviceLine += addQuotes(strHeader1Field4);
                sw.WriteLine(deviceLine);

                deviceLine = "";
                deviceLine += addQuotes(Configuration.Instance.InstrumentModel);
                deviceLine += separator;
                deviceLine += addQuotes(packageVersion.ValueStr);
                deviceLine += separator;
                deviceLine += addQuotes(serialNumberTag.ValueStr);
                deviceLine += separator;
                deviceLine += addQuotes(ipAddress.ValueStr);
                sw.WriteLine(deviceLine);

                sw.WriteLine();

                
                deviceLine = "";
                strHeader1Field1 = "Parameter";
                strHeader1Field2 = "Recorded Value";
                strHeader1Field3 = "Acceptable Value";
                deviceLine += addQuotes(strHeader1Field1);
                deviceLine += separator;
                deviceLine += addQuotes(strHeader1Field2);
                deviceLine += separator;
                deviceLine += addQuotes(strHeader1Field3);
                sw.WriteLine(deviceLine);

                // Rows come out in the order the dictionary enumerates its keys.
                foreach (string strTag in customDictionary.Keys)
                {
                    deviceLine = "";
                    ITag foundTag = null;
                    tagsManager.TryFindByName(strTag, out foundTag);
                    if (foundTag != null)
                    {
                        deviceLine += addQuotes(foundTag.HmiLabel);
                        deviceLine += separator;
                        deviceLine += addQuotes(string.Format("{0} {1}", foundTag.HmiValueStr, foundTag.Units));
                        deviceLine += separator;
                        deviceLine += addQuotes(customDictionary[strTag].AcceptableValue);
                        sw.WriteLine(deviceLine);
                    }
                }
            }
            return reportFileWithPath;
        }

        /// <summary>
        /// Wraps the text in double quotes. Trim runs after the quotes are added, so spaces inside
        /// the value are kept. Quote characters inside the value are passed through unchanged.
        /// </summary>
        private static string addQuotes(string str)
        {
            return string.Format("\"{0}\"", str).Trim();
        }

        /// <summary>
        /// Local time is formatted as the year, two-digit month and day, an underscore, then
        /// two-digit hour, minute and second. With model "M1" and serial "S9" this gives
        /// "M1_S9_&lt;date&gt;_&lt;time&gt;.csv".
        /// </summary>
        private string getReportFileName()
        {
            DateTime dt = DateTime.Now;
            string timeStamp = string.Format("{0}{1:00}{2:00}_{3:00}{4:00}{5:00}", dt.Year, dt.Month, dt.Day,
                dt.Hour, dt.Minute, dt.Second);
            ITag serialNumberTag = null;
            // Looks up the serial number again instead of using the cached field.
            service.Tags.TryFindByName("SV_SERIAL_NUMBER", out serialNumberTag);

            string fileName = string.Format("{0}_{1}_{2}.csv", Configuration.Instance.InstrumentModel, serialNumberTag.ValueStr, timeStamp);
            return fileName;
        }

        /// <summary>
        /// The true argument overwrites a file of the same name in the USB folder. Rethrowing lets
        /// PerformReportActions set the state to FAILED.
        /// </summary>
        private void uploadToUSB(string reportFilePath)
        {
            try
            {
                File.Copy(reportFilePath, Path.Combine(Configuration.UsbFolder, Path.GetFileName(reportFilePath)), true);
            }
            catch (Exception ex)
            {
                //let the caller report the failure
                throw;
            }
        }

        /// <summary>
        /// Expects the first element named Items to contain Item children, each with TagName and
        /// AcceptableValue. A missing file gives an empty dictionary, so the report holds only
        /// header lines. A repeated TagName keeps the last value, and an Item without TagName is
        /// stored under "". Setting XmlResolver to null stops external resources from being
        /// resolved.
        /// </summary>
        private Dictionary<string, CustomTagData> ReadConfigDictionary(ITagsManager tagsManager, string configFileNameWithPath)
        {
            Dictionary<string, CustomTagData> configDic = new Dictionary<string, CustomTagData>();
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            FileStream fs = null;
            if (File.Exists(configFileNameWithPath))
            {
                try
                {
                    fs = new FileStream(configFileNameWithPath, FileMode.Open, FileAccess.Read);
                    xdoc.Load(fs);
                }
                finally
                {
                    fs.Close();
                }

                XmlNodeList list = xdoc.GetElementsByTagName("Items");
                XmlNode node = list[0];
                if (node != null)
                {
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name == "Item")
                        {
                            string tagName = "";
                            string acceptableValue = "";
                            XmlNodeList itemNodes = childNode.ChildNodes;
                            foreach (XmlNode xNode in itemNodes)
                            {
                                switch (xNode.Name)
                                {
                                    case "TagName":
                                        tagName = xNode.InnerText;
                                        break;
                                    case "AcceptableValue":
                                        acceptableValue = xNode.InnerText;
                                        break;
                                }
                            }
                            configDic[tagName] = new CustomTagData(acceptableValue);
                        }
                    }
                }
            }
            return configDic;
        }

        /// <summary>
        /// The needed space is just the report's size, and the free space must be strictly larger.
        /// A 4096-byte report needs more than 4096 free bytes.
        /// </summary>
        private bool IsEnoughSpaceAvailable(string reportFileName)
        {
            ulong thresholdValue = 0;
            FileInfo fi = new FileInfo(reportFileName);
            thresholdValue += (ulong)fi.Length;
            return IsEnoughDiskSpaceAvailable(service.Platform, Configuration.UsbFolder, thresholdValue);
        }

        private static bool IsEnoughDiskSpaceAvailable(ICylavelPlatform platform, string folder, ulong thresholdValue)
        {
            bool rslt = false;
            ulong free, total, largestAvailable;
            // A failed platform query counts as no room, so the caller sets NO_ROOM.
            bool isAPISuccess = platform.GetDiskFreeSpace(folder, out free, out total, out largestAvailable);
            rslt = isAPISuccess && (free > thresholdValue);
            return rslt;
        }


        #endregion
    }
}
