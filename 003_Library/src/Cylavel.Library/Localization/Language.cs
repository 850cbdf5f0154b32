/*
 * Describes one interface language by display name, culture code and file. It finds the available
 * languages in two ways: by parsing a comma-separated INI list, or by scanning a folder for
 * language pack files that pass LanguagePack validation and reading each header.
 * IsLanguagePackAvailable reuses that folder scan to map a culture code to a pack file. The
 * selected language is kept in a small text file as "Selected Language: Name [code]"; the writer
 * and the reader both depend on that exact shape, so one cannot change without the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cylavel.Common;

namespace Cylavel.Library.Localization
{
    public class Language
    {
        public const string DEFAULT_LANG_NAME = "English";
        /// <summary>
        /// Culture code that ReadCurrentLanguageFromTextFile returns when reading or parsing the
        /// file throws.
        /// </summary>
        public const string DEFAULT_LANG_LANG_CULTURE_CODE = "en-US";
        public const string INI_FILENAME = "languages.ini";

        public string languageName;
        public string languageCultureCode;
        public string fileName;

        public Language(string languageName, string languageCultureCode, string fileName)
        {
            this.languageName = languageName;
            this.languageCultureCode = languageCultureCode;
            this.fileName = fileName;
        }


        /// <summary>
        /// Builds a map keyed by culture code from lines such as "English, en-US". Trimmed lines
        /// starting with "-" or "|", and lines without a comma, are skipped. Each entry records
        /// only the INI file's name, not its folder.
        /// </summary>
        public static Dictionary<string, Language> ReadINIFile(string fileName)
        {
            Dictionary<string, Language> dictLanguages = new Dictionary<string, Language>();

            using (StreamReader sr = new StreamReader(fileName))
            {
                String line;
                String[] tokens;
                Language lang;

                while ((line = sr.ReadLine()) != null)
                {
                    line = line.Trim();

                    if ((!line.StartsWith("-")) && (!line.StartsWith("|")) && line.Contains(","))
                    {
                        tokens = line.Split(',');

                        // Only the first two comma tokens are used, so "English, en-US, extra"
                        // still yields English and en-US.
                        lang = new Language(tokens[0].Trim(), tokens[1].Trim(), Path.GetFileName(fileName));
                        // Dictionary.Add throws on a culture code seen before, so one duplicate
                        // line ends the whole read with an exception.
                        dictLanguages.Add(lang.languageCultureCode, lang);
                    }
                }
            }
            return dictLanguages;
        }


        /// <summary>
        /// Get a list of supported user interface languages
        /// </summary>
        /// <returns></returns>
        public static List<Language> ListSupportedLanguages(string languagePackFolderPath)
        {
            List<Language> languages = new List<Language>();
           
            bool valid;
          
            string languageName;
            string languageCultureCode;
            Language lang;

            // Only files directly in the folder with the pack extension are considered. A file
            // failing the checksum or header check is left out without notice.
            string[] files = Directory.GetFiles(languagePackFolderPath, string.Format("*.{0}", LanguagePack.CYLAVEL_LANGUAGE_PACK_EXTENSION));

            foreach (string file in files)
            {
                valid = LanguagePack.ValidateLanguagePackFile(file);
                if (valid)
                {
                    int version;
                    string instrumentFamily;
                    DateTime creationTime;

                    // Only name and culture code are kept from the header, which validation has
                    // already read once. The stored fileName is the path Directory.GetFiles
                    // returned, not a bare name as in ReadINIFile.
                    LanguagePack.ReadHeader(file, out version, out instrumentFamily , out languageName, out languageCultureCode, out creationTime);
                    lang = new Language(languageName, languageCultureCode, file);
                    languages.Add(lang);
                }
            }

            return languages;
        }

        /// <summary>
        /// Check to see if a language pack file is available for the user requested language
        /// </summary>
        /// <returns></returns>
        public static bool IsLanguagePackAvailable(string languageCode, string languagePackFolderPath, out string languagePackFileName)
        {
            bool available = false;

            // Every call rescans and revalidates the whole folder; the first pack whose culture
            // code equals languageCode exactly (case-sensitive) wins.
            List<Language> languages = Language.ListSupportedLanguages(languagePackFolderPath);
            languagePackFileName = "";

            foreach (Language lang in languages)
            {
                if (lang.languageCultureCode.Equals(languageCode))
                {
                    available = true;
                    languagePackFileName = lang.fileName;
                    break;
                }
            }

            return available;
        }

        /// <summary>
        /// Write current language to text file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="languages"></param>
        public static void WriteCurrentLanguageToTextFile(string fileName, string currentLanguageName, List<Language> supportedLanguages)
        {
            // The file is created or truncated before the lookup, so a name matching no supported
            // language leaves an empty file.
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                Language currentLanguage = null;

                foreach (Language lang in supportedLanguages)
                {
                    if (lang.languageName.Equals(currentLanguageName))
                    {
                        currentLanguage = lang;
                        break;
                    }
                }

                if (currentLanguage != null)
                {
                    sw.WriteLine(String.Format("Selected Language: {0} [{1}]", currentLanguage.languageName, currentLanguage.languageCultureCode));
                }
            }
        }

        /// <summary>
        /// Read current language to text file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string ReadCurrentLanguageFromTextFile(string fileName)
        {
            // Kept when the file opens but has no "Selected Language" line; only an exception
            // switches the result to en-US.
            string languageCultureCode = "Undefined";

            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    string line;

                    while ((line = sr.ReadLine()) != null)
                    {
                        line = line.Trim();

                        if (line.StartsWith("Selected Language"))
                        {
                            // Tracing "Selected Language: English [en-US]": the text after ':'
                            // splits on spaces into "English" and "[en-US]", so i1 is 1, i2 is 5,
                            // i3 is 5 and Substring(1, 5) gives "en-US".
                            string[] lineTokens1 = line.Split(':');
                            string[] lineTokens2 = lineTokens1[1].Trim().Split(' ');

                            int i1 = lineTokens2[lineTokens2.Length - 1].IndexOf('[') + 1;
                            int i2 = lineTokens2[lineTokens2.Length - 1].IndexOf(']') - 1;
                            int i3 = i2 - i1 + 1;

                            languageCultureCode = lineTokens2[lineTokens2.Length - 1].Substring(i1, i3).Trim();

                            break;
                        }
                    }
                }
            }
            catch
            {
                // A missing file, a line without ':' or a last token lacking ']' (which makes the
                // Substring length negative) all end here.
                languageCultureCode = DEFAULT_LANG_LANG_CULTURE_CODE;
            }

            return languageCultureCode;
        }
    }
}
