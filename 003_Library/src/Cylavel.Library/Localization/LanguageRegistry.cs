/*
 * Stores language settings as string values under HKEY_LOCAL_MACHINE\CYLAVEL\NumaView, mapping
 * each REGISTRY_KEY_VALUE_NAME member to the value name used in the registry. Read opens both keys
 * read-only and never creates them; the two Write overloads create missing keys first. Every
 * method catches its own exceptions, such as lacking rights to write under the local machine hive,
 * and reports them only as a false result.
 */
using System.Collections.Generic;
using Microsoft.Win32;

using Cylavel.Library;

namespace Cylavel.Library.Localization
{
    public class LanguageRegistry
    {
        private const string CYLAVEL_ROOT_REGISTRY = "CYLAVEL";
        /// <summary>
        /// Maps each enum member to its registry value name; the static constructor fills it before
        /// any Read or Write runs. A member without an entry makes the indexer throw, which Read
        /// and Write turn into false.
        /// </summary>
        private static Dictionary<REGISTRY_KEY_VALUE_NAME, string> DICT_REGISTRY_KEY_VALUE_NAMES;

        private const string NUMAVIEW_KEY = "NumaView";

        // subkey                               key name                              value name in registry
        //  NumaView                             CURRENT_LANGUAGE                      Current Language
        //  NumaView                             NEXT_LANGUAGE                         Next Language
        //  NumaView                             COPY_LANGUAGE_PACK                    Copy Language Pack

        public enum REGISTRY_KEY_VALUE_NAME
        {
            CURRENT_LANGUAGE,
            NEXT_LANGUAGE,
            COPY_LANGUAGE_PACK,
        };

        /// <summary>
        /// Lets one Write call set several values while the key is opened only once.
        /// </summary>
        public class RegistryKeyValuePair
        {
            public REGISTRY_KEY_VALUE_NAME key;
            public string value;

            public RegistryKeyValuePair(REGISTRY_KEY_VALUE_NAME key, string value)
            {
                this.key = key;
                this.value = value;
            }
        }

        /// <summary>
        /// Static Constructor
        /// </summary>
        static LanguageRegistry()
        {
            Dictionary<REGISTRY_KEY_VALUE_NAME, string> dictRegKeyValuePairs = new Dictionary<REGISTRY_KEY_VALUE_NAME,string>();
            dictRegKeyValuePairs.Add(REGISTRY_KEY_VALUE_NAME.CURRENT_LANGUAGE, "Current Language");
            dictRegKeyValuePairs.Add(REGISTRY_KEY_VALUE_NAME.NEXT_LANGUAGE, "Next Language");
            dictRegKeyValuePairs.Add(REGISTRY_KEY_VALUE_NAME.COPY_LANGUAGE_PACK, "Copy Language Pack");

            DICT_REGISTRY_KEY_VALUE_NAMES = dictRegKeyValuePairs;
        }

        /// <summary>
        /// Reads a language-related registry value
        /// </summary>
        /// <param name="registryKeyValueName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool Read(REGISTRY_KEY_VALUE_NAME registryKeyValueName, out string value)
        {
            // value stays "N/A" when either key is missing; an existing but empty value yields ""
            // and false.
            value = "N/A";

            // false if default value of "" is read
            bool valid;
            RegistryKey lmKey = null;
            RegistryKey numaKey = null;

            valid = false;

            try
            {
                lmKey = Registry.LocalMachine.OpenSubKey(CYLAVEL_ROOT_REGISTRY, false);

                if (lmKey != null)
                {
                    numaKey = lmKey.OpenSubKey(NUMAVIEW_KEY, false);

                    if (numaKey != null)
                    {
                        // The cast expects a string value; a value of another registry type
                        // throws, leaving value at "N/A" and returning false.
                        value = (string)numaKey.GetValue(DICT_REGISTRY_KEY_VALUE_NAMES[registryKeyValueName], "");
                        valid = !string.IsNullOrEmpty(value);
                        numaKey.Close();
                    }

                    lmKey.Close();
                }
            }
            catch
            {
                valid = false;
            }

            return valid;
        }
        
        /// <summary>
        /// Writes the pairs in array order; an exception partway leaves the earlier values written
        /// and returns false. Only an exception sets false, so a null key that skips writing still
        /// returns true.
        /// </summary>
        public static bool Write(RegistryKeyValuePair[] keyValueList)
        {
            bool created;

            try
            {
                RegistryKey lmKey = null;
                RegistryKey numaKey = null;

                lmKey = Registry.LocalMachine.OpenSubKey(CYLAVEL_ROOT_REGISTRY, true);

                if (lmKey == null)
                {   
                    // CreateSubKey returns the key opened for writing, so both branches leave
                    // lmKey writable.
                    lmKey = Registry.LocalMachine.CreateSubKey(CYLAVEL_ROOT_REGISTRY);
                }

                if (lmKey != null)
                {
                    numaKey = lmKey.OpenSubKey(NUMAVIEW_KEY, true);

                    if (numaKey == null)
                    {
                        numaKey = lmKey.CreateSubKey(NUMAVIEW_KEY);


                    }

                    if (numaKey != null)
                    {
                        foreach (RegistryKeyValuePair pair in keyValueList)
                        {
                            // For a string, SetValue stores a REG_SZ value; a null value throws.
                            numaKey.SetValue(DICT_REGISTRY_KEY_VALUE_NAMES[pair.key], pair.value);
                        }

                        numaKey.Close();
                    }

                    lmKey.Close();
                }

                created = true;
            }
            catch
            {
                created = false;
            }

            return created;
        } 



        /// <summary>
        /// Single-value form of the Write above, with the same key creation and return rules.
        /// </summary>
        public static bool Write(REGISTRY_KEY_VALUE_NAME registryKeyValueName, string value)
        {
            bool created;

            try
            {
                RegistryKey lmKey = null;
                RegistryKey numaKey = null;

                lmKey = Registry.LocalMachine.OpenSubKey(CYLAVEL_ROOT_REGISTRY, true);

                if (lmKey == null)
                {
                    lmKey = Registry.LocalMachine.CreateSubKey(CYLAVEL_ROOT_REGISTRY);
                }
                

                if (lmKey != null)
                {
                    numaKey = lmKey.OpenSubKey(NUMAVIEW_KEY, true);

                    if (numaKey == null)
                    {
                        numaKey = lmKey.CreateSubKey(NUMAVIEW_KEY);
                    }

                    if (numaKey != null)
                    {
                        numaKey.SetValue(DICT_REGISTRY_KEY_VALUE_NAMES[registryKeyValueName], value);
                        numaKey.Close();
                    }

                    lmKey.Close();
                }

                created = true;
            }
            catch
            {
                created = false;
            }

            return created;
        }



    }
}
