/*
 * Saves the tag set to XML using two files, tags_A.xml and tags_B.xml, written in turn, plus a
 * single legacy tags.xml. Each new write ends with an XOR checksum comment. WriteToFile picks its
 * target from the static lastWrittenFile. ReadFromFile loads the newest valid file, falls back to
 * the other one and then to tags.xml, and sets lastWrittenFile so the next write goes to the other
 * slot. A file with a checksum is valid when the checksum matches. A file without one is valid
 * when the serial number is not empty and no enum tag reads "empty". Until a read sets
 * lastWrittenFile, the first write goes to tags_A.xml.
 */
using System;
using System.IO;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Serializer;

namespace Cylavel.Library
{
    public static class TagsReadWrite
    {
        public const string OLD_TAGS_FILE = "tags.xml";
        public const string NEW_TAGS_FILE_1 = "tags_A.xml";
        public const string NEW_TAGS_FILE_2 = "tags_B.xml";
        /// <summary>
        /// Holds a bare file name, not a full path. NOT_APPLICABLE means no file has been read or
        /// written yet. The state is static, so the whole process shares it.
        /// </summary>
        private static string lastWrittenFile = NOT_APPLICABLE;
        private const string SERIAL_NUMBER_TAG = "SV_SERIAL_NUMBER";
        private const string CRC_START_TAG = "<!--FileCRC:";
        private const string CRC_END_TAG = "-->";
        private const string NOT_APPLICABLE = "N/A";
        /// <summary>
        /// ReadFile needs strictly more than this count, so a file with exactly 25 tags fails to
        /// load.
        /// </summary>
        private const int MIN_TAGS_COUNT = 25;

        /// <summary>
        /// fileExists is true when any of the three files exists, even if none is valid. This lets
        /// a caller tell a missing file from an unusable one.
        /// </summary>
        public static bool ReadFromFile(out TagsManager tagsManager, out bool fileExists, out string fileNameWithPath)
        {
            fileNameWithPath = NOT_APPLICABLE;
            bool success = GetLastWrittenValidFile(out fileNameWithPath, out tagsManager);
            fileExists = File.Exists(Configuration.Instance.GetConfigurationPath(NEW_TAGS_FILE_1)) || File.Exists(Configuration.Instance.GetConfigurationPath(NEW_TAGS_FILE_2))
                        || File.Exists(Configuration.Instance.GetConfigurationPath(OLD_TAGS_FILE));
            return success;
        }

        /// <summary>
        /// Returns the bare file name it wrote, not the full path, or N/A when tagsManager is null.
        /// </summary>
        public static string WriteToFile(ITagsManager tagsManager)
        {
            string fileNameWithPath = NOT_APPLICABLE;
            if (tagsManager != null)
            {
                // Writes alternate, so after tags_A.xml is read or written the next write goes to
                // tags_B.xml. If a write is cut short, the other file still holds the previous
                // copy, and the reader's fallback can load it.
                switch (lastWrittenFile)
                {
                    case NOT_APPLICABLE:
                    case OLD_TAGS_FILE:
                        fileNameWithPath = NEW_TAGS_FILE_1;
                        break;
                    case NEW_TAGS_FILE_1:
                        fileNameWithPath = NEW_TAGS_FILE_2;
                        break;
                    case NEW_TAGS_FILE_2:
                        fileNameWithPath = NEW_TAGS_FILE_1;
                        break;
                    default:
                        fileNameWithPath = NEW_TAGS_FILE_1;
                        break;
                }
                TagDefinitionXmlEncoder encoder = new TagDefinitionXmlEncoder();
                string strXML = encoder.EncodeTags(tagsManager);
                // The checksum covers only the XML text, before the trailer is added. The trailer
                // looks like "<!--FileCRC: 3 -->", and getCRCValue trims the spaces around the
                // number.
                int CRCValue = ComputeCRC(strXML, false);
                Configuration cfg = Configuration.Instance;
                string newFilePath = cfg.GetConfigurationPath(fileNameWithPath);
                using (StreamWriter sw = new StreamWriter(newFilePath))
                {
                    sw.Write(strXML);
                    sw.Write(string.Format("{0} {1} {2}", CRC_START_TAG, CRCValue, CRC_END_TAG));
                }
                
                // This is updated only after the writer closes. If writing throws, the value is
                // unchanged and the next write targets the same file.
                lastWrittenFile = fileNameWithPath;
            }
            return fileNameWithPath;
        }

        /// <summary>
        /// XORs the UTF-16 code of every character, so the result lies from 0 to 65535 and does not
        /// depend on character order. For "AB": 65 ^ 66 = 3. With stripping on, the text is cut
        /// just before the last "&lt;!--FileCRC:", leaving exactly what WriteToFile hashed. A
        /// marker at index 0 is not stripped.
        /// </summary>
        public static int ComputeCRC(string strXML, bool stripEmbeddedCRC)
        {
            int CRCValue = 0;

            if (stripEmbeddedCRC) // Find A String which does not include any embedded CRC Values
            {
                int strIndex = strXML.LastIndexOf(CRC_START_TAG);
                if (strIndex > 0)
                {
                    strXML = strXML.Substring(0, strIndex - 1 + 1);
                }
            }

            // Compute Actual CRC
            foreach (char character in strXML)
            {
                CRCValue = CRCValue ^ character;
            }
            return CRCValue;
        }

        /// <summary>
        /// Reads the text between the last start marker and the last end marker, and both must come
        /// after index 0. In "&lt;!--FileCRC: 3 --&gt;" the slice " 3 " trims to "3". If int.Parse
        /// fails, the empty catch leaves the result false.
        /// </summary>
        private static bool getCRCValue(string strXML, out int CRCValue)
        {
            CRCValue = 0;
            bool wasFound = false;

            try
            {
                int StartIndex = strXML.LastIndexOf(CRC_START_TAG);
                int EndIndex = strXML.LastIndexOf(CRC_END_TAG);
                if ((StartIndex > 0) && (EndIndex > 0) && (EndIndex > StartIndex))
                {
                    StartIndex += CRC_START_TAG.Length;
                    EndIndex -= 1;
                    if (EndIndex > StartIndex)
                    {
                        string val = strXML.Substring(StartIndex, EndIndex - StartIndex + 1).Trim();
                        CRCValue = int.Parse(val);
                        wasFound = true;
                    }
                }
            }
            catch (Exception ex)
            { }
            return wasFound;
        }

        /// <summary>
        /// When a checksum is present, only the checksum decides validity. Without one, the serial
        /// number and enum checks apply instead. If the serial tag is missing, reading its value
        /// throws, and the catch marks the file invalid.
        /// </summary>
        private static bool IsFileValid(string fileNameWithPath, out bool readSuccess, out bool CRCFound, out TagsManager tagsManager, out DateTime lastModifiedTime)
        {
            bool valid = false;
            readSuccess = false;
            CRCFound = false;
            tagsManager = null;
            lastModifiedTime = DateTime.MinValue;

            if (File.Exists(fileNameWithPath))
            {
                try
                {
                    string tagsXmlString;
                    readSuccess = ReadFile(fileNameWithPath, out tagsManager, out tagsXmlString);
                    if (readSuccess)
                    {
                        int fileCRC;
                        if (getCRCValue(tagsXmlString, out fileCRC))
                        {
                            CRCFound = true;
                            int computedCRC = ComputeCRC(tagsXmlString, true);
                            if (fileCRC == computedCRC)
                            {
                                valid = true;
                            }
                        }
                        else
                        {
                            valid = true;
                            ITag tag;
                            // Check if serial number is valid.
                            bool found = tagsManager.TryFindByName(TagsReadWrite.SERIAL_NUMBER_TAG, out tag);
                            if (string.IsNullOrEmpty(tag.ValueStr.Trim()))
                            {
                                valid = false;
                            }
                            // Check if any tag has in 'EMPTY' state
                            if (valid)
                            {
                                foreach (ITag t in tagsManager)
                                {
                                    // TagType must equal "TagEnum" exactly. The value is compared
                                    // after ToLower and Trim, so " EMPTY" also fails the file.
                                    if (t.TagType == "TagEnum" && t.ValueStr.ToLower().Trim().Equals("empty"))
                                    {
                                        valid = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    lastModifiedTime = DateTime.MinValue;
                    if (File.Exists(fileNameWithPath))
                    {
                        lastModifiedTime = File.GetLastWriteTime(fileNameWithPath);
                    }
                    if (!valid)
                    {
                        Utility.WriteLineToFile(string.Format("Invalid File Found: {0}. Read Success: {1}. CRC Found: {2}",
                            fileNameWithPath, readSuccess, CRCFound));
                    }
                }
                catch (Exception ex)
                {
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// When both new files exist, the one with the later write time is tried first. Equal times
        /// put tags_B.xml first. tags.xml is tried only if neither new file is valid. Loading
        /// tags.xml sets lastWrittenFile to its name, so the next write goes to tags_A.xml.
        /// </summary>
        private static bool GetLastWrittenValidFile(out string fileNameWithPath, out TagsManager tagsManager)
        {
            bool success = false;
            fileNameWithPath = NOT_APPLICABLE;
            tagsManager = null;

            string newFirstFile = NOT_APPLICABLE;
            string newSecondFile = NOT_APPLICABLE;

            // config/tags_A.xml / config/tags_B.xml
            string newTagsFileA = Configuration.Instance.GetConfigurationPath(TagsReadWrite.NEW_TAGS_FILE_1);
            string newTagsFileB = Configuration.Instance.GetConfigurationPath(TagsReadWrite.NEW_TAGS_FILE_2);

            // Check if New tag files exist
            if (File.Exists(newTagsFileA) || File.Exists(newTagsFileB))
            {
                // Both Files Exist
                if (File.Exists(newTagsFileA) && File.Exists(newTagsFileB))
                {
                    // Find Recently Written
                    if (File.GetLastWriteTime(newTagsFileA) > File.GetLastWriteTime(newTagsFileB))
                    {
                        newFirstFile = TagsReadWrite.NEW_TAGS_FILE_1;
                        newSecondFile = TagsReadWrite.NEW_TAGS_FILE_2;
                    }
                    else
                    {
                        newFirstFile = TagsReadWrite.NEW_TAGS_FILE_2;
                        newSecondFile = TagsReadWrite.NEW_TAGS_FILE_1;
                    }
                }
                else if (File.Exists(newTagsFileA))
                {
                    newFirstFile = TagsReadWrite.NEW_TAGS_FILE_1;
                    newSecondFile = NOT_APPLICABLE;
                }
                else if (File.Exists(newTagsFileB))
                {
                    newFirstFile = TagsReadWrite.NEW_TAGS_FILE_2;
                    newSecondFile = NOT_APPLICABLE;
                }

                // Verify Validity of First File
                fileNameWithPath = Configuration.Instance.GetConfigurationPath(newFirstFile);
                bool readSuccess, CRCFound;
                DateTime lastModifiedTime;
                success = IsFileValid(fileNameWithPath, out readSuccess, out CRCFound, out tagsManager, out lastModifiedTime);

                // Verify Validity of Second File, if the first one was not-valid
                if (!success && (!newSecondFile.Equals(NOT_APPLICABLE)))
                {
                    fileNameWithPath = Configuration.Instance.GetConfigurationPath(newSecondFile);
                    success = IsFileValid(fileNameWithPath, out readSuccess, out CRCFound, out tagsManager, out lastModifiedTime);
                }
            }

            // config/tags.xml
            if (!success)
            {
                fileNameWithPath = Configuration.Instance.GetConfigurationPath(TagsReadWrite.OLD_TAGS_FILE);
                if (File.Exists(fileNameWithPath))
                {
                    bool readSuccess, CRCFound;
                    DateTime lastModifiedTime;
                    success = IsFileValid(fileNameWithPath, out readSuccess, out CRCFound, out tagsManager, out lastModifiedTime);
                }
            }

            if (success)
            {
                lastWrittenFile = Path.GetFileName(fileNameWithPath);
            }
            else
            {
                // None of the Files were found valid
                lastWrittenFile = NOT_APPLICABLE;
                fileNameWithPath = NOT_APPLICABLE;
                tagsManager = null;
            }
            return success;
        }

        /// <summary>
        /// The file is decoded once to build the tags, then read again to get the raw text for the
        /// checksum. Too few tags returns false and leaves the file alone. An exception renames the
        /// file with a _CORRUPT suffix, or deletes it if the rename fails.
        /// </summary>
        private static bool ReadFile(string fileNameWithPath, out TagsManager tagsManager, out string strXML)
        {
            bool success = false;
            Configuration cfg = Configuration.Instance;

            strXML = "";
            tagsManager = new TagsManager();
            try
            {
                if (File.Exists(fileNameWithPath))
                {
                    using (StreamReader sr1 = new StreamReader(fileNameWithPath))
                    {
                        TagDefinitionXmlDecoder decoder = new TagDefinitionXmlDecoder(true);

                        decoder.DecodeTags(tagsManager, sr1);

                        // Make sure a min. no. of tags are there
                        success = (tagsManager != null) && (tagsManager.Tags.Length > TagsReadWrite.MIN_TAGS_COUNT);
                    }
                    using (StreamReader sr2 = new StreamReader(fileNameWithPath))
                    {
                        strXML = sr2.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.WriteStringToFile("Error loading " + fileNameWithPath);
                Utility.WriteExceptionToFile(ex);

                // The configuration file was corrupt, so move it aside or delete it
                try
                {
                    if (File.Exists(fileNameWithPath))
                    {
                        // File.Move throws if the _CORRUPT name already exists. The outer catch
                        // then tries to delete the file instead.
                        File.Move(fileNameWithPath, fileNameWithPath + "_CORRUPT");
                        Utility.WriteStringToFile("File moved to " + fileNameWithPath + "_CORRUPT");
                    }
                    else
                    {
                        Utility.WriteStringToFile("File cannot be moved because it does not exist.");
                    }
                }
                catch { try { File.Delete(fileNameWithPath); Utility.WriteStringToFile("File Deleted"); } catch { } }
            }
            return success;
        }
    }
}
