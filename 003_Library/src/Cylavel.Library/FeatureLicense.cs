namespace Cylavel.Library
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using Cylavel.Tags;
    using Cylavel.Common;
    using Cylavel.Library.Service;
    using static Cylavel.Library.Utility;

    /// <summary>
    /// Holds the licensed feature names for this instrument. The encrypted license file is plain
    /// text lines: the model, then the MAC, then one feature name per line.
    /// </summary>
    public class FeatureLicense
    {
        // file containing instrument model and mac address in plain text.
        // to be generated prior to license file.
        public const string INSTRUMENT_LINFO_FILE = "instrumentLInfo.cylavelLInfo";
        // file containing license info
        public const string INSTRUMENT_LICENSE_FILE = "instrumentLicense.cylavelLicense";
        /// <summary>
        /// Only this many bytes of a license file are read before decryption; DecryptLicenseFile
        /// uses the literal 32768 as well, so both must change together.
        /// </summary>
        private const int MAX_LICENSE_FILE_SIZE = 32768;

        /// <summary>
        /// Filled only by a loading pass that matches the model and the MAC. Every loading pass
        /// clears it first, so a file that fails the check leaves it empty and every licensed tag
        /// read-only.
        /// </summary>
        public static List<string> licenses = new List<string>();

        /// <summary>
        /// Loads license file and updates tags for license info
        /// </summary>
        public static void UpdateLicensedFeatures()
        {
            UpdateLicensedFeatures(true);
        }

        /// <summary>
        /// Loads license file and updates tags for license info
        /// </summary>
        /// <param name="regenLicenseInfo">Should LInfo file be regenerated</param>
        public static void UpdateLicensedFeatures(bool regenLicenseInfo)
        {
            // Order matters: the info file is written before the license is read, and the tags are
            // updated from the list that loading has just filled.
            CreateInstrumentLicenseInfoFile(regenLicenseInfo);
            LoadLicenseFile();
            CheckLicensedTags();
        }

        /// <summary>
        /// Writes the model, the MAC and each license as lines, then encrypts them into lFileName.
        /// An empty license list gives the info-file form, which holds only the model and the MAC.
        /// When overWrite is false and the file exists, it returns true without reading or checking
        /// that file.
        /// </summary>
        public static bool CreateLicenseFile(string lFileName, bool overWrite, string model, string mac,
            List<string> licenses)
        {
            // If the file exists and we are not overwriting it, return true without doing anything
            if (overWrite == false && File.Exists(lFileName))
                return true;

            bool ret;
            using (MemoryStream lData = new MemoryStream())
            using (StreamWriter lDataWriter = new StreamWriter(lData))
            {
                lDataWriter.WriteLine(model);

                lDataWriter.WriteLine(mac);

                foreach (string L in licenses)
                {
                    lDataWriter.WriteLine(L);
                }
                // StreamWriter buffers its output, so without this flush the memory stream could
                // be short or empty when it is encrypted.
                lDataWriter.Flush();
                ret = FileEncryption.EncryptFile(lData, lFileName, "LICENSE_KEY_PLACEHOLDER");
            }
            return ret;
        }

        /// <summary>
        /// Checks if license file with model and serial number is available in USB device
        /// </summary>
        /// <param name="di">USB drive info</param>
        /// <param name="serialNum">Token corresponding to serial number</param>
        /// <returns>true if file is available</returns>
        public static bool IsLicenseFileAvailable(DirectoryInfo di, string serialNum)
        {
            bool ret = false;
            // For example, model "M" and serial "S" give "M_S_instrumentLicense.cylavelLicense" in
            // the drive folder.
            string lFilepath = Path.Combine(di.FullName, string.Format("{0}_{1}_{2}", 
                Configuration.Instance.InstrumentModel,serialNum, INSTRUMENT_LICENSE_FILE));
            
            // This only checks the file: it must decrypt and match this instrument's model and
            // MAC. The licenses list is left unchanged.
            ret = LoadOrCheckLicenseFile(lFilepath, false);
            return ret;
        }

        /// <summary>
        /// Uploads license file to Instrument.
        /// </summary>
        /// <param name="di">DirectoryInfo to USB drive</param>
        /// <param name="serialNum">Token corresponding to serial number of the instrument</param>
        public static bool UploadLicenseFile(DirectoryInfo di, string serialNum)
        {
            bool ret = false;
            string lFilepath = Path.Combine(di.FullName, string.Format("{0}_{1}_{2}", 
                Configuration.Instance.InstrumentModel,serialNum, INSTRUMENT_LICENSE_FILE));
            
            ret = LoadOrCheckLicenseFile(lFilepath,false);
            if (ret)
            {
                // The stored license file is replaced only after the drive copy passed the model
                // and MAC check.
                File.Copy(lFilepath, Configuration.Instance.GetConfigurationPath(INSTRUMENT_LICENSE_FILE), true);
                
                // Reload license file, because the license might be valid but it was not reloaded above
                // because in the file check the file is not actually read.
                LoadOrCheckLicenseFile(lFilepath,true);
                CheckLicensedTags();
            }
            return ret;
        }

        /// <summary>
        /// Downloads license information file to USB drive.  This file contains model and mac address
        /// of the instrument.
        /// </summary>
        /// <param name="di">Directory information of USB drive</param>
        public static bool DownloadLicenseFile(DirectoryInfo di, string serialNum)
        {
            bool ret = false;
            try
            {
                // The model and serial in the name let one drive hold info files for several
                // instruments.
                string dPath = Path.Combine(di.FullName, string.Format("{0}_{1}_{2}", 
                    Configuration.Instance.InstrumentModel, serialNum, 
                    INSTRUMENT_LINFO_FILE)); //destination path

                // This check uses the license name without the model and serial prefix, in the
                // drive folder.
                string lPath = Path.Combine(di.FullName, INSTRUMENT_LICENSE_FILE);

                // do not overwrite the file if it exists.
                // if license file does not exist then we overwrite the existing linfo file
                if (!File.Exists(dPath) && !File.Exists(lPath))
                {
                    // get source path
                    File.Copy(Configuration.Instance.GetConfigurationPath(INSTRUMENT_LINFO_FILE), dPath, false);
                    ret = true;
                }
            }
            catch
            {
                // A failed copy, such as a missing info file in the configuration folder, is
                // reported as false.
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Loads license file and verifies MAC and model to check if license file is valid.
        /// Reads the license entries of the optional features.
        /// </summary>
        /// <returns>true, if the license file is valid</returns>
        private static bool LoadLicenseFile()
        {
            return LoadOrCheckLicenseFile(Configuration.Instance.GetConfigurationPath(INSTRUMENT_LICENSE_FILE),true);
        }

        /// <summary>
        /// Returns true only when the file decrypts, its first line equals the instrument model and
        /// its second line equals the current MAC. Both comparisons are case-sensitive. With
        /// loadLicensedTags set, the list is cleared first and every later line is added, empty
        /// ones included.
        /// </summary>
        private static bool LoadOrCheckLicenseFile(string licFileName, bool loadLicensedTags)
        {
            bool ret = false;

            if (loadLicensedTags)
            {
                licenses.Clear();
            }

            // decrypt the file
            MemoryStream d = DecryptLicenseFile(licFileName);
            // A null stream means the file was missing, unreadable or failed to decrypt; the
            // method then returns false.
            if(d != null)
            {
                try
                {
                    int l=0;
                    string m,mac;
                    
                    //seek to start in case Read pushed it to the end
                    d.Seek(0, SeekOrigin.Begin);
                    
                    StreamReader sReader = new StreamReader(d);
                    if (!sReader.EndOfStream)
                    {
                        m = sReader.ReadLine();
                        // A file that has a model line but no MAC line after it fails the check.
                        if ((0 == string.Compare(Configuration.Instance.InstrumentModel, m)) &&(!sReader.EndOfStream))
                        {
                            l += m.Length + 1; //include \n
                            mac = sReader.ReadLine();
                            NetworkSettings nws;
                            NetworkSettings.GetNetworkSettings(CylavelServiceLocator.Instance.Platform, out nws);
                            // The MAC is compared as text, so it must have exactly the form that
                            // NetworkSettings.MAC gives. That is the same source
                            // CreateInstrumentLicenseInfoFile writes from.
                            if (0 == string.Compare(nws.MAC, mac))
                            {
                                // load enabled tags.

                                if (loadLicensedTags)
                                {
                                    while (!sReader.EndOfStream)
                                    {
                                        string L = sReader.ReadLine();
                                        licenses.Add(L);
                                    } // while
                                }

                                ret = true;
                                
                            } //if
                        } //if
                    }//if
                }
                catch (Exception ex) { }
            } //if
            return ret;
        }

        /// <summary>
        /// Updates the tags of licensed optional features.
        /// </summary>
        private static void CheckLicensedTags()
        {
            // Only FO_PM1, and only on family "640", depends on the license; on other families no
            // tag is touched.
            TagBool tagTref;

            // Some tags are not update-able based on how many licenses you have
            if (Configuration.Instance.InstrumentFamily == "640" && CylavelServiceLocator.Instance.Tags.TryFindByName<TagBool>("FO_PM1", out tagTref))
                UpdateLicensedTag(tagTref);
        }

        /// <summary>
        /// Updates a given tag based on permissions
        /// </summary>
        /// <param name="tag">Tag to be updated</param>
        private static void UpdateLicensedTag(TagBool tag)
        {
            // Whatever the license, the groups are reset to just "FO" and the tag is kept off the
            // dashboard.
            tag.Groups.Clear();
            tag.CanDashboard = false;
            tag.IsDashboard = false;
            tag.Groups.Insert(0, "FO"); //add to FO
            if (!(CheckLicenseValid(tag.Name)))
            {
                // Without a license the feature is forced off and locked, so it cannot be turned
                // on.
                tag.Value = false;
                tag.IsReadOnly = true;
            }
            else
            {
                tag.IsReadOnly = false;
            }
        }

        /// <summary>
        /// Checks if license tags are valid.
        /// </summary>
        /// <param name="tagName">Name of tag</param>
        /// <returns>true, if the license is valid; otherwise false</returns>
        private static bool CheckLicenseValid(string tagName)
        {
            bool ret = false;
            // When the list is empty, every tag counts as unlicensed.
            if (licenses.Count > 0)
            {
                ret = licenses.Contains(tagName);
            }
            return ret;
        }

        /// <summary>
        /// Decrypt the license file
        /// </summary>
        /// <param name="sourceFilename">license file name</param>
        /// <returns>MemoryStream of decrypted file</returns>
        private static MemoryStream DecryptLicenseFile(string sourceFilename)
        {
            // A license file larger than this is cut to this size before it is decrypted.
            byte[] bytes = new byte[MAX_LICENSE_FILE_SIZE];
            try
            {
                MemoryStream result;
                using (FileStream e = new FileStream(sourceFilename, FileMode.Open))
                {
                    int num = 0;
                    MemoryStream memoryStream = new MemoryStream();
                    num = e.Read(bytes, 0, 32768);
                    memoryStream.Write(bytes, 0, num);
                    // A wrong key or damaged data makes DecryptFile throw; that is caught below
                    // and reported as null.
                    result = FileEncryption.DecryptFile(memoryStream, "LICENSE_KEY_PLACEHOLDER");
                }
                return result;
            }
            catch (FileNotFoundException ex)
            {
            }
            catch (Exception ex2)
            {
            }
            return null;
        }

        /// <summary>
        /// Create license info file from model and MAC
        /// </summary>
        /// <param name="overWrite">overwrite existing file</param>
        /// <returns>true, if successful</returns>
        private static bool CreateInstrumentLicenseInfoFile(bool overWrite)
        {
            // Writes the encrypted info file to the configuration folder with the model and MAC
            // only. With overWrite false, an existing file is kept as it is.
            bool ret = false;
            string path;
			List<string> L;
            string model;
            string mac;
            path = Configuration.Instance.GetConfigurationPath(INSTRUMENT_LINFO_FILE);
            model = Configuration.Instance.InstrumentModel;

            NetworkSettings nws;
            NetworkSettings.GetNetworkSettings(CylavelServiceLocator.Instance.Platform, out nws);
            mac = nws.MAC;

			L = new List<string>();
            ret = CreateLicenseFile(path, overWrite, model, mac, L);
            return ret;
        }
    }
}
