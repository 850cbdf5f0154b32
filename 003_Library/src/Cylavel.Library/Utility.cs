/*
 * Gathers device-level helpers that work through the tag system and the platform. Registry values
 * are saved to text files by ReadRegistryInfo and put back by WriteRegistryInfo.
 * TimeSyncer.syncTime asks an NTP server for the time through SyncLocalTimeWithNetworkServers and
 * GetTimeFromNetworkServer, then records the result in tags; failures go to log.txt through
 * WriteStringToFile and WriteExceptionToFile. ReadScreenConfigurationFile fills sort-order and
 * visibility dictionaries, which ReorderListAndRemoveItems consumes, evaluating each
 * LogicalExpression against live tag values from CylavelServiceLocator. Separate readers report
 * network settings, the OS version file and whether a firmware package is already present.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cylavel.Common;
using Cylavel.Library.Service;
using Cylavel.Tags;
using System.Net;
using OpenNETCF.Net.NetworkInformation;
using System.IO;
using System.Xml;

namespace Cylavel.Library
{
    /// <summary>
    /// Container for static helpers and nested helper types; it keeps no instance state of its own.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Saves selected registry values under HKEY_LOCAL_MACHINE to a text file and writes them
        /// back from that file.
        /// </summary>
        public class RegistryBackup
        {
            /// <summary>
            /// Backup file paths sit in Configuration.RootFolder, one file per key set.
            /// </summary>
            public static readonly string REG_TOUCHSCREEN_FILENAME = Path.Combine(Configuration.RootFolder, "TouchScreenRegInfo.txt");
            public static readonly string REG_NETWORK_FILENAME = Path.Combine(Configuration.RootFolder, "NetworkRegInfo.txt");

            /// <summary>
            /// Subkey paths relative to HKEY_LOCAL_MACHINE, used as keys of the dictionaries below.
            /// </summary>
            public const string REG_SOFTWARE_HAMPSHIRE_CURRENTVERSION_GLOBAL = @"Software\Hampshire\CurrentVersion\Global";
            public const string REG_SOFTWARE_COMM_PCI_R60401_PARMS_TCPIP = @"Comm\PCI\R60401\Parms\TcpIp";

            /// <summary>
            /// Maps a subkey path to a comma-separated list of value names to save; an empty string
            /// means every value under that key.
            /// </summary>
            public static Dictionary<string, string> touchScreenRegistryKeys;
            public static Dictionary<string, string> networkRegistryKeys;

            static RegistryBackup()
            {
                touchScreenRegistryKeys = new Dictionary<string, string>();
                // Empty list, so all values under this key are saved.
                touchScreenRegistryKeys.Add(REG_SOFTWARE_HAMPSHIRE_CURRENTVERSION_GLOBAL, "");

                networkRegistryKeys = new Dictionary<string, string>(); 
                // Only these four named values are saved for the network key.
                networkRegistryKeys.Add(REG_SOFTWARE_COMM_PCI_R60401_PARMS_TCPIP, "EnableDHCP,IpAddress,Subnetmask,DefaultGateway");
            }

            /// <summary>
            /// Writes one block per dictionary key: a "Reg Key=" header, one
            /// "KeyName=..|ValueType=..|Value=.." line per value, then a dashed separator. This is
            /// the exact layout that WriteRegistryInfo parses.
            /// </summary>
            public static void ReadRegistryInfo(string fileName, Dictionary<string, string> registryKeysDictionary)
            {
                // A StreamWriter opened on a path replaces any existing file, so each call leaves
                // a fresh backup.
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    foreach (string regkey in registryKeysDictionary.Keys)
                    {
                        sw.WriteLine(String.Format("Reg Key={0}", regkey));
                        // Opened read-only; a missing subkey yields null, and its block then has
                        // only the header and separator.
                        Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regkey, false);
                        if (rk != null)
                        {
                            string[] regKeyNameArray;
                            // An empty name list falls back to every value name the key currently
                            // holds.
                            if (registryKeysDictionary[regkey].Length == 0)
                                regKeyNameArray = rk.GetValueNames();
                            else
                                regKeyNameArray = registryKeysDictionary[regkey].Split(new char[] { ',' });

                            foreach (string keyName in regKeyNameArray)
                            {
                                // A failure on a single value, such as a listed name that does not
                                // exist, drops only that line and the loop goes on.
                                try
                                {
                                    // Names are trimmed so a list like "EnableDHCP, IpAddress"
                                    // still matches.
                                    string regKeyName = keyName.Trim();
                                    Microsoft.Win32.RegistryValueKind valueType = rk.GetValueKind(regKeyName);
                                    object value = rk.GetValue(regKeyName);
                                    string storeString = BuildRegistryKeyValueString(regKeyName, valueType, value);
                                    sw.WriteLine(storeString);
                                }
                                catch (Exception)
                                {
                                }
                            }
                            rk.Close();
                        }
                        // WriteRegistryInfo flushes and closes the current key when it reaches
                        // this separator.
                        sw.WriteLine(@"-----------------------------");
                    }
                }
            }

            /// <summary>
            /// Replays a file written by ReadRegistryInfo line by line, keeping the most recently
            /// opened key in rk. Value lines are applied to that key, and a line starting with "--"
            /// flushes and closes it.
            /// </summary>
            public static void WriteRegistryInfo(string fileName)
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    string keyLine;
                    Microsoft.Win32.RegistryKey rk = null;
                    while ((keyLine = sr.ReadLine()) != null)
                    {
                        keyLine = keyLine.Trim();
                        if (keyLine.StartsWith("Reg Key="))
                        {
                            // The text after the first '=' is the subkey path.
                            string regKey = keyLine.Split(new char[] { '=' })[1].Trim();
                            // Opened writable; if the subkey does not exist, rk is null and value
                            // lines are ignored until the next header.
                            rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regKey, true);
                        }
                        else if (keyLine.Contains("|"))
                        {
                            // Splits into the three fields on '|'; each field's value is the part
                            // after its first '='.
                            string[] kyArray = keyLine.Split(new char[] { '|' });
                            string keyName = kyArray[0].Split(new char[] { '=' })[1].Trim();
                            string keyType = kyArray[1].Split(new char[] { '=' })[1].Trim();
                            string value = kyArray[2].Split(new char[] { '=' })[1].Trim();
                            if (rk != null)
                            {
                                // A key that failed to open gets no writes.
                                WriteRegistryItemValue(rk, keyName, keyType, value);
                            }
                        }
                        else if (keyLine.StartsWith("--"))
                        {
                            if (rk != null)
                            {
                                rk.Flush();
                                rk.Close();
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Converts the saved text back into a typed registry value. keyType is the
            /// RegistryValueKind name as written by BuildRegistryKeyValueString.
            /// </summary>
            private static void WriteRegistryItemValue(Microsoft.Win32.RegistryKey rk, string keyName, string keyType, string value)
            {
                // http://msdn.microsoft.com/en-us/library/microsoft.win32.registryvaluekind.aspx
                        
              
                switch (keyType)
                {
                    // Elements were joined with commas when saved, so they are split on commas
                    // here.
                    case "MultiString":
                    {
                        string[] valueRaw = value.Split(new char[] { ',' });
                        rk.SetValue(keyName, valueRaw, Microsoft.Win32.RegistryValueKind.MultiString);
                    }
                        break;
                    case "DWord":
                    {
                        // Saved as decimal text and written back as a DWORD.
                        uint uintvalue = uint.Parse(value);
                        rk.SetValue(keyName, uintvalue, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    
                        break;
                    // Saved as comma-separated "0xNN" pairs; each pair becomes one byte, in the
                    // same order.
                    case "Binary":
                    {
                        string[] valueRaw = value.Split(new char[] { ',' });
                        byte[] tmparray = new byte[valueRaw.Length];
                        for (int tmpidx = 0; tmpidx < valueRaw.Length; tmpidx++)
                        {
                            // Drops the "0x" prefix; for example, "0x1A" leaves "1A".
                            string tmpval = valueRaw[tmpidx].Substring(2).ToString();

                            // Parses the two hex digits; "1A" becomes 26.
                            byte tmpByte = System.Byte.Parse(tmpval, System.Globalization.NumberStyles.HexNumber); 
                            tmparray[tmpidx] = tmpByte;
                        }
                        rk.SetValue(keyName, tmparray, Microsoft.Win32.RegistryValueKind.Binary);
                    }

                        break;
                    case "String":
                        rk.SetValue(keyName, (string)value, Microsoft.Win32.RegistryValueKind.String);
                        break;
                    // These kinds are never saved with a value, so nothing is restored for them;
                    // any other type name also falls through with no write.
                    case "Unknown":
                    case "ExpandString":
                    case "QWord":
                        break;
                }
            }
            /// <summary>
            /// Builds one backup line such as "KeyName=X|ValueType=DWord|Value=1". The text for
            /// ValueType comes from the enum name, which is what the switch in
            /// WriteRegistryItemValue matches.
            /// </summary>
            private static string BuildRegistryKeyValueString(string keyName, Microsoft.Win32.RegistryValueKind valueType, object value)
            {

                StringBuilder sb = new StringBuilder();
                sb.Append("KeyName="); 
                sb.Append(keyName);
                sb.Append("|");
                sb.Append("ValueType=");
                sb.Append(valueType);
                sb.Append("|");
                sb.Append("Value=");
                switch (valueType)
                {
                    case Microsoft.Win32.RegistryValueKind.DWord:
                         // DWORD values come back from GetValue as int and are written in decimal.
                         sb.Append(((int)value));
                        break;
                    case Microsoft.Win32.RegistryValueKind.Binary:
                        byte[] byteArray = (byte[])value;
                        int byteArrayLen = byteArray.Length;
                        for (int b = 0; b < byteArrayLen; b++)
                        {
                            // Each byte becomes two uppercase hex digits; the bytes {10, 255} give
                            // "0x0A,0xFF".
                            sb.Append(String.Format("0x{0:X2}", byteArray[b]));
                            if (b < byteArrayLen - 1)
                                sb.Append(","); 
                        }
                        break;
                    case Microsoft.Win32.RegistryValueKind.String:
                        sb.Append(((string)value));
                        break;
                    case Microsoft.Win32.RegistryValueKind.MultiString:
                    {
                        string[] strList = (string[])value;
                        int strListLen = strList.Length;
                        for (int i=0; i<strListLen ; i++)
                        {
                            sb.Append(strList[i]);
                            if (i < strListLen - 1)
                                sb.Append(",");
                        }
                    }
                        break;
                    // These kinds leave the Value part empty.
                    case Microsoft.Win32.RegistryValueKind.Unknown:
                    case Microsoft.Win32.RegistryValueKind.ExpandString:
                    case Microsoft.Win32.RegistryValueKind.QWord:
                    case Microsoft.Win32.RegistryValueKind.None:
                        break; 
                }
                // Trim removes leading and trailing whitespace of the whole line, including any at
                // the end of a String value.
                return sb.ToString().Trim(); 
            }
        }

        /// <summary>
        /// Adds the "SECGAS" group to a gas tag while a boolean factory-option tag is true, and
        /// removes it while that tag is false.
        /// </summary>
        public class FactoryOptionGas {
            /// <summary>
            /// Callback that refreshes the display after the gas tag's groups change.
            /// </summary>
            public delegate void displayUpdater();

            private TagDouble gasTag;
            private TagBool foTag;
            
            /// <summary>
            /// Static, so every instance calls the same display updater.
            /// </summary>
            private static displayUpdater displayUpdate;

            /// <summary>
            /// Looks up both tags by name. Only if both are found does it subscribe to option
            /// changes and apply the current state at once. Otherwise it logs an error and leaves
            /// the instance inert.
            /// </summary>
            public FactoryOptionGas(string fo, string gas) {
                if (CylavelServiceLocator.Instance.Tags.TryFindByName<TagBool>(fo, out foTag) && CylavelServiceLocator.Instance.Tags.TryFindByName<TagDouble>(gas, out gasTag))
                {
                    foTag.OnTagValueChange += new EventHandler<TagEventArgs>(fo_TagValueChange);
                    // Applies the option's current value straight away, which calls displayUpdate,
                    // so setDisplayUpdater must have been called before any instance is built.
                    fo_TagValueChange(null, null);
                }
                else
                    CylavelServiceLocator.Instance.Logger.Log(Cylavel.Common.Logger.TraceLevel.Error, String.Format("Factory option {0} or Gas tag {1} not found.", fo, gas));
            }

            /// <summary>
            /// Runs on each change of the option tag and once from the constructor; the sender and
            /// event arguments are not used.
            /// </summary>
            private void fo_TagValueChange(object sender, TagEventArgs e) {
                if (foTag.Value) {
                    // The check stops a repeated true value from adding a second "SECGAS"; the
                    // group is placed first in the list.
                    if (!gasTag.Groups.Contains("SECGAS"))
                        gasTag.Groups.Insert(0, "SECGAS");
                }
                else
                    gasTag.Groups.Remove("SECGAS");
                // Called on both branches, so the display refreshes even when the groups did not
                // change.
                displayUpdate();
            }

            /// <summary>
            /// Sets the shared callback used by all instances.
            /// </summary>
            public static void setDisplayUpdater(displayUpdater del)  {
                displayUpdate = del;
            }
        }

        /// <summary>
        /// Keeps the time-sync tags in static fields and records each sync attempt's outcome and
        /// the next planned sync time in them.
        /// </summary>
        public class TimeSyncer
        {
            /// <summary>
            /// Looked up by initalizeTimeTags; they stay null until that runs.
            /// </summary>
            public static TagBool enabledTag;
            public static TagBool manualTag;
            public static TagString serverTag;
            public static TagString nextTag;
            public static TagEnum timestateTag;
            private static TagString lastTag;
            private static TagBool timepassTag;
            private static TagInt timeintervalTag;


            /// <summary>
            /// Resolves every time-sync tag by name. syncTime and GetTimeFromNetworkServer call it
            /// lazily when their checked field is still null.
            /// </summary>
            public static void initalizeTimeTags()
            {
                enabledTag = CylavelServiceLocator.Instance.Tags.FindByName<TagBool>("TIME_SYNC");
                manualTag = CylavelServiceLocator.Instance.Tags.FindByName<TagBool>("TIME_SYNC_USE_MANUAL");
                serverTag = CylavelServiceLocator.Instance.Tags.FindByName<TagString>("MANUAL_TIME_SERVER");
                lastTag = CylavelServiceLocator.Instance.Tags.FindByName<TagString>("LAST_INSTRUMENT_TIME_SYNCED");
                nextTag = CylavelServiceLocator.Instance.Tags.FindByName<TagString>("NEXT_INSTRUMENT_TIME_SYNC");
                timestateTag = CylavelServiceLocator.Instance.Tags.FindByName<TagEnum>("TIME_SYNC_STATE");
                timepassTag = CylavelServiceLocator.Instance.Tags.FindByName<TagBool>("TIME_SYNC_PASSING");
                timeintervalTag = CylavelServiceLocator.Instance.Tags.FindByName<TagInt>("TIME_SYNC_INTERVAL");
            }


            /// <summary>
            /// Marks the sync ACTIVE, runs one NTP query and clock update, records OK or ERROR,
            /// then schedules the next sync.
            /// </summary>
            public static void syncTime()
            {

                // Only timestateTag is checked, so one initialisation fills every tag field.
                if (timestateTag == null)
                    initalizeTimeTags();
                timestateTag.ValueStr = "ACTIVE";
                timepassTag.Value = false;
                // Returns false when the server could not be reached or the platform refused the
                // new time.
                bool result = Utility.SyncLocalTimeWithNetworkServers(CylavelServiceLocator.Instance.Platform);
                if (result)
                {
                    // The timestamp is taken after the clock is set, so it shows the corrected
                    // local time.
                    lastTag.Value = String.Format(Utility.TIME_FORMAT, DateTime.Now);

                    timestateTag.ValueStr = "OK";
                }
                else
                {
                    // On failure both the last-sync text and the state read "ERROR", and the
                    // passing tag is set to true.
                    lastTag.Value = "ERROR";
                    timestateTag.ValueStr = "ERROR";
                    timepassTag.Value = true;
                }
                // Runs on both outcomes, so a failed attempt still schedules the next one.
                SetNextSyncTime();
            
            }
            /// <summary>
            /// Needs initalizeTimeTags to have run, since it reads nextTag and timeintervalTag.
            /// </summary>
            public static void SetNextSyncTime()
            {
                // The interval is in hours; an interval of 6 at 1:00:00 PM gives 7:00:00 PM on the
                // same day.
                nextTag.Value = String.Format(Utility.TIME_FORMAT, DateTime.Now.AddHours(timeintervalTag.ValueAsDouble));
            }


        }

        /// <summary>
        /// Appends a line to log.txt each time the named tag changes value.
        /// </summary>
        public class TagLogger
        {
            private Tag myTag;
            public TagLogger(string tagname)
            {
                myTag = CylavelServiceLocator.Instance.Tags.FindByName<Tag>(tagname);
                // The subscription lives as long as the tag holds this handler; the class never
                // unsubscribes.
                myTag.OnTagValueChange += new EventHandler<TagEventArgs>(myTagValueChange);

            }

            void myTagValueChange(object sender, TagEventArgs e)
            {
                // The line holds the long time, the short date with no separator between them,
                // then the tag name and its current value text.
                Utility.WriteLineToFile(String.Format("{0}{1}: {2}-{3}",
                    DateTime.Now.ToLongTimeString(), DateTime.Now.ToShortDateString(), myTag.Name, myTag.ValueStr));
            }
        }



        public const string OS_IMAGE_TOUCHSCREEN1_PN = "082540000";
        public const string OS_IMAGE_TOUCHSCREEN2_PN = "084750000";
        /// <summary>
        /// Composite format for String.Format: month/day/year with a 12-hour clock and an AM/PM
        /// marker.
        /// </summary>
        public const string TIME_FORMAT = "{0:MM/dd/yyyy h:mm:ss tt}";

        /// <summary>
        /// Parses with the current culture and re-formats on a 24-hour clock; "1:05:00 PM" becomes
        /// "13:05:00".
        /// </summary>
        public static string ConvertTo24HourDateTime(string datetime12HourStr)
        {           
            return DateTime.Parse(datetime12HourStr).ToString("MM/dd/yyyy HH:mm:ss");
        }


        /// <summary>
        /// Keeps the first two header fields as they are and replaces each later field that names a
        /// known tag with that tag's HMI label. Names that match no tag are kept as written.
        /// </summary>
        public static string GetHeaderLineWithHMILabels(string headerLineOriginal, char separator, ITagsManager tagsManager)
        {
            string[] splitArray = headerLineOriginal.Split(new char[] { separator });
            StringBuilder sbHeaderLine = new StringBuilder();  
            // Needs at least two fields, or the indexing throws.
            sbHeaderLine.Append(splitArray[0]);
            sbHeaderLine.Append(separator);
            sbHeaderLine.Append(splitArray[1]);
            sbHeaderLine.Append(separator); 

            ITag tag;
            for (int c = 2; c < splitArray.Length; c++)
            {
                // The lookup uses the trimmed name, and a miss leaves tag null.
                tagsManager.TryFindByName(splitArray[c].Trim(), out tag);
                if (tag != null)
                {
                    // Each label or name from the third field on gets a leading space; for
                    // example, "Date,Time,T1" becomes "Date,Time, <label of T1>".
                    sbHeaderLine.Append(' ');
                    sbHeaderLine.Append(tag.HmiLabel);
                }
                else
                {
                    sbHeaderLine.Append(' ');
                    sbHeaderLine.Append(splitArray[c]);
                }
                
                // No separator after the last field.
                if (c < splitArray.Length - 1)
                    sbHeaderLine.Append(separator);
            }

            return sbHeaderLine.ToString();
        }

        /// <summary>
        /// Writes the message and stack trace as two log entries, then repeats for each inner
        /// exception. The result is true only if every write succeeded.
        /// </summary>
        public static bool WriteExceptionToFile(Exception ex)
        {            
            bool bRes = true;
            // The non-short-circuit & makes sure the stack trace is still written after a failed
            // message write.
            bRes = bRes & Utility.WriteStringToFile(ex.Message);
            bRes = bRes & Utility.WriteStringToFile(ex.StackTrace);

            if (ex.InnerException != null)
            {
                // Recursion walks the whole inner-exception chain.
                bRes = bRes & Utility.WriteExceptionToFile(ex.InnerException);
            }
            return bRes;
        }

        /// <summary>
        /// Appends a short line to log.txt in Configuration.TempFolder, creating the file if
        /// needed; any I/O error returns false and is not rethrown.
        /// </summary>
        public static bool WriteLineToFile(string str)
        {
            try
            {
                using (StreamWriter w = File.AppendText(Path.Combine(Configuration.TempFolder, "log.txt")))
                {
                    LogLine(str, w);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as WriteLineToFile, but writes a full entry with a timestamp header and a dashed
        /// footer through Log.
        /// </summary>
        public static bool WriteStringToFile(string str)
        {
            try
            {
                using (StreamWriter w = File.AppendText(Path.Combine(Configuration.TempFolder, "log.txt")))
                {
                    Log(str, w);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Forwards the text to the service logger at Debug level.
        /// </summary>
        public static void DebugLog(string str) {
            CylavelServiceLocator.Instance.Logger.Log(Cylavel.Common.Logger.TraceLevel.Debug, str);

        }



        /// <summary>
        /// Single indented line with no timestamp, used for repeated short entries.
        /// </summary>
        public static void LogLine(string logMessage, TextWriter w)
        {
            w.WriteLine("  :{0}", logMessage);
        }

        /// <summary>
        /// Entry layout: a blank line, "Log Entry :" with the long time and long date, an empty
        /// marker line, the message, then a dashed rule.
        /// </summary>
        public static void Log(string logMessage, TextWriter w)
        {
            w.Write("\r\nLog Entry : ");
            w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
            w.WriteLine("  :");
            w.WriteLine("  :{0}", logMessage);
            w.WriteLine("-------------------------------");
        }

        /// <summary>
        /// Parses with the current culture and only tags the result as Local; the clock value
        /// itself is not shifted.
        /// </summary>
        public static DateTime GetLocalDateTimeFromString(string strDateTime)
        {
            DateTime time = DateTime.Parse(strDateTime);
            DateTime dt = DateTime.SpecifyKind(time, DateTimeKind.Local);
            return dt;
        }


        /// <summary>
        /// Queries the NTP server and passes the local equivalent to the platform; returns false
        /// when no time was obtained or the platform call failed.
        /// </summary>
        public static bool SyncLocalTimeWithNetworkServers(ICylavelPlatform platform)
        {
            bool bRes;

            DateTime dt = GetTimeFromNetworkServer();
            // GetTimeFromNetworkServer returns MinValue for any failure.
            if(dt != DateTime.MinValue)
            {
                // The NTP result has Unspecified kind, and ToLocalTime treats that as UTC, which
                // is what the server sends.
                dt = dt.ToLocalTime();
                bRes = platform.SetLocalDateTime(dt);
            }
            else{
                bRes = false; 
            }

            return bRes;
        }

        /// <summary>
        /// Sends one SNTP client request over UDP and turns the reply's transmit timestamp into a
        /// DateTime in UTC. Any exception is logged and becomes DateTime.MinValue.
        /// </summary>
        public static DateTime GetTimeFromNetworkServer() {
            DateTime dt; 

            try
            {
                // Public pool used unless the manual-server flag is true, in which case the text
                // of MANUAL_TIME_SERVER is used.
                string NtpServer = "pool.ntp.org";

                // Lazy initialisation, so this method also works when called directly and not from
                // syncTime.
                if (TimeSyncer.manualTag == null)
                {
                    TimeSyncer.initalizeTimeTags();
                }
                if (TimeSyncer.manualTag.Value == true)
                {
                    NtpServer = TimeSyncer.serverTag.Value;
                }

                // NTP message size (RFC 2030)
                Byte[] NtpData = new Byte[48];
                for (int i = 0; i < 48; i++)
                {
                    NtpData[i] = 0;
                }
                //Setting the Leap Indicator, Version Number and Mode values
                NtpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

                // DNS resolution; only the first returned address is tried.
                IPAddress[] addresses = Dns.GetHostEntry(NtpServer).AddressList;

                // Port 123 is the standard NTP port.
                IPEndPoint ipEndPoint = new IPEndPoint(addresses[0], 123);

                // InterNetwork limits the socket to IPv4.
                System.Net.Sockets.Socket socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
                socket.Connect(ipEndPoint);
                socket.ReceiveTimeout = 5000;   // a server that does not answer ends the sync in ERROR

                socket.Send(NtpData);
                // The reply overwrites the same 48-byte buffer, so the parsing below reads the
                // server's answer.
                socket.Receive(NtpData);
                socket.Close();

                //Offset to get to the "Transmit Timestamp" field (time at which the reply 
                //was sent from the server - 40 bytes from start of htp data packet)
                //Get the seconds part
                ulong intpart = (ulong)NtpData[40] << 24 | (ulong)NtpData[41] << 16 | (ulong)NtpData[42] << 8 | (ulong)NtpData[43];

                //Get the seconds fraction
                ulong fractpart = (ulong)NtpData[44] << 24 | (ulong)NtpData[45] << 16 | (ulong)NtpData[46] << 8 | (ulong)NtpData[47];
                // Bytes 40-43 are big-endian whole seconds since 1900 and bytes 44-47 a fraction
                // in units of 1/2^32 s; a fraction of 0x80000000 adds 500 ms.
                ulong milliseconds = (intpart * 1000) + ((fractpart * 1000) / 0x100000000L);

                //**UTC** time
                dt = new DateTime(1900, 1, 1).AddMilliseconds((long)milliseconds);
            }
            catch (Exception ex) {
                // Any failure in lookup, send, receive or timeout lands here and is written to
                // log.txt.
                Utility.WriteStringToFile("Failded getting time from ntp");
                Utility.WriteExceptionToFile(ex);
                dt = DateTime.MinValue;
            }

            return dt;
        }

        /// <summary>
        /// True only if the encrypted firmware package exists, passes validation for the configured
        /// family and model, has a readable header, and carries an application version equal to
        /// newVersion.
        /// </summary>
        public static bool IsNewFirmwareAlreadyDownloaded(string newVersion)
        {
            bool isDownloaded;
            // Fixed file name inside the firmware upgrade folder.
            string encryptedUpgradePath = Path.Combine(FirmwareUpdate.FIRMWARE_UPGRADE_PATH, "fw_encrypted.cylavel");
            if (System.IO.File.Exists(encryptedUpgradePath) == true)
            {
                isDownloaded = false;
                // Validation runs before the header is read; a package that fails validation
                // counts as not downloaded.
                bool valid = FirmwareUpdate.ValidateFirmwareUpdateFile(encryptedUpgradePath, Configuration.Instance.InstrumentFamily, Configuration.Instance.InstrumentModel, true, true);
                if (valid == true)
                {

                    string productName, productNumber, fwHeader, osHeader, osVersion, appVersion;

                    bool readHeadersRes = FirmwareUpdate.ReadHeader(encryptedUpgradePath, out productName, out productNumber, out fwHeader, out osHeader, out osVersion, out appVersion);

                    if (readHeadersRes == true)
                    {
                        // CompareApplicationVersion returning 0 is treated as the versions
                        // matching.
                        isDownloaded = FirmwareUpdate.CompareApplicationVersion(appVersion, newVersion) == 0;
                    }
                }
            }
            else
            {
                isDownloaded = false;
            }
            return isDownloaded;
        }

        // example file content:
        // mercury 084750000 5 Mar 22 2011 11 16 00 1.0.3889.19934
        // mercury 084750000 5 Mar 22 2011 11:16:00 1.0.3889.19934
        public static bool ReadOSVersion(out string cpuModel, out string partNumber, out string OSVersion, out string OSBuildDateTime)
        {
            // Outputs start empty so callers get defined strings when the file is missing or
            // parsing fails; fields assigned before a failure keep their values.
            cpuModel = "";
            partNumber = "";
            OSVersion = "";
            OSBuildDateTime = "";

            bool bRes;
            try {

                string filename = Path.Combine(Configuration.RootFolder, "version.txt");
                if (System.IO.File.Exists(filename) == true) {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(filename)) {
                        // Only the first line of version.txt in the root folder is read, and its
                        // fields are split on single spaces.
                        string fileContent = sr.ReadLine().Trim();
                        string[] splitLine = fileContent.Split(new char[] { ' ' });
                        cpuModel = splitLine[0];
                        // Keeps the text after the first ':' if there is one; with no ':', IndexOf
                        // gives -1 and the whole field is kept.
                        partNumber = splitLine[1].Substring(splitLine[1].IndexOf(':') + 1);
                        OSVersion = splitLine[2];
                        // Fields 3 to 6 are joined and parsed as a date-time with the current
                        // culture, then only the date is kept in MM/dd/yyyy form; too few fields
                        // or unparsable text makes the method return false.
                        OSBuildDateTime = String.Format("{0:MM/dd/yyyy}", DateTime.Parse(String.Format("{0} {1} {2} {3}", splitLine[3], splitLine[4], splitLine[5], splitLine[6])));
                        bRes = true;
                    }
                }
                else
                    bRes = false;
            }
            catch (Exception) {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Read-only snapshot of the network interface settings, built only through
        /// GetNetworkSettings.
        /// </summary>
        public class NetworkSettings
        {
            public enum AddressType
            {
                UNKNOWN = 0,
                DHCP,
                STATIC
            }
            /// <summary>
            /// Display values: UNDEFINED fills every field until it is read, and NOT_APPLICABLE
            /// marks a gateway or DNS entry the interface does not have.
            /// </summary>
            public const string NO_IP = "0.0.0.0";
            public const string UNDEFINED = "Undefined";
            public const string NOT_APPLICABLE = "N/A";

            private AddressType typeOfAddress;
            private string ipAddress;
            private string subnetMask;
            private string defaultGateway;
            private string dns1;
            private string dns2;
            private string mac;

            public AddressType TypeOfAddress
            {
                get { return typeOfAddress; }
            }

            public string IPAddress
            {
                get { return ipAddress; }
            }

            public string SubnetMask
            {
                get { return subnetMask; }
            }

            public string DefaultGateway
            {
                get { return defaultGateway; }
            }
            public string DNS1
            {
                get { return dns1; }
            }
            public string DNS2
            {
                get { return dns2; }
            }
            public string MAC
            {
                get { return mac; }
            }

            /// <summary>
            /// Private, so instances come only from GetNetworkSettings; every field starts as
            /// UNDEFINED and the address type as UNKNOWN.
            /// </summary>
            private NetworkSettings()
            {
                typeOfAddress = AddressType.UNKNOWN;
                ipAddress = UNDEFINED;
                subnetMask = UNDEFINED;
                defaultGateway = UNDEFINED;
                dns1 = UNDEFINED;
                dns2 = UNDEFINED;
                mac = UNDEFINED;
            }

            /// <summary>
            /// Always outputs a non-null snapshot. It returns true only when the platform reports
            /// an interface with IP properties and reading them raises no exception; otherwise the
            /// defaults stay in place.
            /// </summary>
            public static bool GetNetworkSettings(ICylavelPlatform platform, out NetworkSettings ns)
            {
                ns = new NetworkSettings();
                bool bRes;
                try
                {
                    // Get NIC(s) and pick the first one.
                    INetworkInterface nic = platform.GetNic();
                    // The properties are only requested when an interface exists.
                    IPInterfaceProperties ipProperties = (nic != null) ? nic.GetIPProperties() : null;
                    if (nic != null && ipProperties != null)
                    {
                        // DHCP is decided from the IPv4 properties; anything other than DHCP
                        // enabled counts as STATIC.
                        ns.typeOfAddress = (ipProperties.GetIPv4Properties().IsDhcpEnabled == true) ? AddressType.DHCP : AddressType.STATIC;
                        ns.ipAddress = nic.CurrentIpAddress.ToString();
                        ns.subnetMask = nic.CurrentSubnetMask.ToString();

                        // Only the first gateway and the first two DNS servers are reported;
                        // absent entries become "N/A".
                        ns.defaultGateway = ipProperties.GatewayAddresses.Count > 0 ? ipProperties.GatewayAddresses[0].Address.ToString() : Utility.NetworkSettings.NOT_APPLICABLE;
                        ns.dns1 = ipProperties.DnsAddresses.Count > 0 ? ipProperties.DnsAddresses[0].ToString() : Utility.NetworkSettings.NOT_APPLICABLE;
                        ns.dns2 = ipProperties.DnsAddresses.Count > 1 ? ipProperties.DnsAddresses[1].ToString() : Utility.NetworkSettings.NOT_APPLICABLE;
                        ns.mac = nic.GetPhysicalAddress().ToString();
                        bRes = true;
                    }
                    else {
                        bRes = false;
                    }
                }
                catch (Exception)
                {
                    bRes = false;
                }

                return bRes;
            }
        }

        /// <summary>
        /// Loads the screen XML file and fills the three collections passed by ref: tag name to
        /// 1-based position from the first SortOrder element, tag name to visibility expression
        /// from the first Visibility element, and the distinct tag names those expressions
        /// reference.
        /// </summary>
        public static void ReadScreenConfigurationFile(string fileName, ref Dictionary<string, int> sortOrderDict, ref Dictionary<string, string> conditionalHideDict, ref List<string> dependentTags)
        {
            XmlDocument doc = new XmlDocument();
            FileStream rfs = null;

            // Null collections are created and existing ones emptied, so the results hold only
            // this file's content; a missing file leaves all three empty.
            if (sortOrderDict == null)
                sortOrderDict = new Dictionary<string, int>();
            sortOrderDict.Clear();
            if (conditionalHideDict == null)
                conditionalHideDict = new Dictionary<string, string>();
            conditionalHideDict.Clear();
            if (dependentTags == null)
                dependentTags = new List<string>();
            dependentTags.Clear();
            if (File.Exists(fileName))
            {
                try
                {
                    rfs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    doc.Load(rfs);
                }
                finally
                {
                    rfs.Close();
                }
                // Only the first SortOrder element is used, and a missing one leaves the sort
                // order empty.
                XmlNodeList nodeList = doc.GetElementsByTagName("SortOrder");
                XmlNode currNode = nodeList[0];
                if (currNode != null)
                {
                    int sortOrder = 1;
                    XmlNodeList childNodesList = currNode.ChildNodes;
                    foreach (XmlNode node in childNodesList)
                    {
                        string tagName = node.InnerText.Trim();
                        // Positions count 1, 2, 3 in document order over every child node; a
                        // repeated tag name makes Dictionary.Add throw.
                        sortOrderDict.Add(tagName, sortOrder++);
                    }
                }
                // Each child element of the first Visibility element must have TagName and
                // Expression attributes.
                XmlNodeList visibilityNodeList = doc.GetElementsByTagName("Visibility");
                currNode = visibilityNodeList[0];
                if (currNode != null)
                {
                    XmlNodeList childNodesList = currNode.ChildNodes;
                    foreach (XmlNode node in childNodesList)
                    {
                        // XML comments are skipped here so they do not reach the attribute
                        // lookups.
                        if (node.NodeType == XmlNodeType.Comment)
                            continue;
                        string tagName = node.Attributes["TagName"].InnerText;
                        string condition = node.Attributes["Expression"].InnerText;
                        // Two entries for the same tag name make Add throw.
                        conditionalHideDict.Add(tagName, condition);

                        LogicalExpression exp = new LogicalExpression(condition);

                    }
                }

                // Collects every tag named on the left side of any expression, each only once, so
                // callers know which tags can change visibility.
                foreach (string tagName in conditionalHideDict.Keys)
                {
                    LogicalExpression lexp = new LogicalExpression(conditionalHideDict[tagName]);
                    List<string> lhsList = lexp.getExpressionLHSList();
                    foreach (string str in lhsList)
                    {
                        if (!dependentTags.Contains(str))
                            dependentTags.Add(str);
                    }
                }
            }
        }

        /// <summary>
        /// Returns itemList filtered by the conditional expressions and, if a sort order is given,
        /// rearranged by it. Excluded items go to removedItems in their original order.
        /// </summary>
        public static List<string> ReorderListAndRemoveItems(List<string> itemList, Dictionary<string, int> sortOrderDict, Dictionary<string, string> conditionalExcludeDict, out List<string> removedItems)
        {
            List<string> newList = new List<string>();
            removedItems = new List<string>();
            bool bInclude;
            // The ordered branch places each known item at its configured slot, then appends
            // unknown items in their input order.
            if (sortOrderDict != null && sortOrderDict.Count > 0)
            {
                string[] orderedListArray = new string[sortOrderDict.Count];
                List<string> extraItems = new List<string>();

                foreach (string str in itemList)
                {
                    bInclude = true;
                    // Items with no expression are always kept.
                    if (conditionalExcludeDict != null && conditionalExcludeDict.Count > 0 && conditionalExcludeDict.ContainsKey(str))
                    {
                        LogicalExpression exp = new LogicalExpression(conditionalExcludeDict[str]);
                        // A true expression keeps the item and a false one moves it to
                        // removedItems.
                        bInclude = exp.Evaluate();
                    }

                    if (bInclude)
                    {
                        if (sortOrderDict.ContainsKey(str))
                        {
                            // Positions are 1-based, so position 1 goes into slot 0; two input
                            // items with the same name share one slot, and the later one wins.
                            int index = sortOrderDict[str] - 1;
                            orderedListArray[index] = str;
                        }
                        else
                            extraItems.Add(str);
                    }
                    else
                        removedItems.Add(str);
                }
                // Slots whose tag is absent from itemList stay null and are skipped, so gaps close
                // up.
                for (int i = 0; i < orderedListArray.Length; i++)
                {
                    if (orderedListArray[i] != null)
                        newList.Add(orderedListArray[i]);
                }
                // For example, with order {B:1, A:2} and input [A, C, B], the result is [B, A, C].
                foreach (string str in extraItems)
                {
                    newList.Add(str);
                }
            }
            else
            {
                // With no sort order, kept items stay in their input order.
                foreach (string str in itemList)
                {
                    bInclude = true;
                    if (conditionalExcludeDict != null && conditionalExcludeDict.Count > 0 && conditionalExcludeDict.ContainsKey(str))
                    {
                        LogicalExpression exp = new LogicalExpression(conditionalExcludeDict[str]);
                        bInclude = exp.Evaluate();
                    }

                    if (bInclude)
                        newList.Add(str);
                    else
                        removedItems.Add(str);
                }
            }
            return newList;
        }


        /// <summary>
        /// Parses a space-separated condition such as "MODE=AUTO and ALARM!=ON" into comparisons
        /// and AND/OR joiners, then evaluates them left to right against current tag values with no
        /// operator precedence.
        /// </summary>
        public class LogicalExpression {
            private enum LogicalOperands{
                Operand_AND,
                Operand_OR
            }


            private string originalExpr;
            public string OriginalExpr {
                get { return originalExpr; }
            }

            /// <summary>
            /// Comparisons and joiners are kept in separate lists; Evaluate pairs joiner k with the
            /// comparison that follows comparison k.
            /// </summary>
            List<Expression> expressionList;
            List<LogicalOperands> operandList;

            /// <summary>
            /// Parsing happens once here; later evaluations read live tag values through the stored
            /// comparisons.
            /// </summary>
            public LogicalExpression(string expression) {
                originalExpr = expression;
                Parse(expression);
            }

            /// <summary>
            /// Tokens are split on single spaces, so each comparison must be written without spaces
            /// around its operator.
            /// </summary>
            public void Parse(string expression) {

                // "A = B" would split into three tokens and give three comparisons.
                string[] exprArray = expression.Split(new char[] { ' ' });

                if (expressionList == null)
                    expressionList = new List<Expression>();
                // Clearing lets Parse be called again on the same object for a new expression.
                expressionList.Clear(); 
                if (operandList == null)
                    operandList = new List<LogicalOperands>();
                operandList.Clear(); 
                foreach (string curr in exprArray)
                {
                    string trimmedExpr = curr.Trim();                    
                    // "and" and "or" are matched in any letter case; empty tokens from repeated
                    // spaces are dropped.
                    if (trimmedExpr.ToLower().Equals("and"))
                        operandList.Add(LogicalOperands.Operand_AND);
                    else if (trimmedExpr.ToLower().Equals("or"))
                        operandList.Add(LogicalOperands.Operand_OR);
                    else if (trimmedExpr != "") {
                        // Every other token becomes one comparison.
                        Expression e = new Expression(trimmedExpr);
                        expressionList.Add(e);
                    }
                    
                }

            }

            /// <summary>
            /// Folds the comparisons from left to right: the first two are combined with the first
            /// joiner, then each later one with the running result.
            /// </summary>
            public bool Evaluate()
            {
                bool res = true;
                // An empty expression counts as true, so an item with a blank condition stays
                // visible.
                if (expressionList.Count == 0)
                    res = true;
                else if (expressionList.Count == 1) {
                    Expression x = expressionList[0];
                    res = x.Evaluate();
                }
                else {
                    for (int i = 0; i < this.expressionList.Count; i++)
                    {
                        bool prev; 
                        bool curr;
                        LogicalOperands optor;
                        // Step 0 consumes comparisons 0 and 1 together.
                        if (i == 0)
                        {
                            Expression e1 = expressionList[i];
                            prev = e1.Evaluate();

                            Expression e2 = expressionList[i+1];
                            curr = e2.Evaluate();
                            optor = operandList[0];
                        }
                        else
                        {
                            // Comparison 1 was already used in step 0, so step 1 is skipped.
                            if (i == 1)
                            {
                                continue;
                            }
                            else
                            {
                                // From comparison 2 on, the running result is combined with
                                // comparison i through joiner i-1; "A or B and C" gives (A or B)
                                // and C.
                                prev = res;
                                Expression e1 = expressionList[i];
                                curr = e1.Evaluate();
                                optor = operandList[i - 1 ];
                            }
                        }
                        // Every comparison is evaluated before its joiner is applied, so each step
                        // reads its tag whatever the running result is.
                        switch (optor)
                        {
                            case LogicalOperands.Operand_AND:
                                // AND gives the current value only when the running result is
                                // true.
                                res = (prev == true ? curr : false);
                                break;
                            case LogicalOperands.Operand_OR:
                                res = (prev == true ? true : curr);
                                break;
                        }
                     }
                }

                return res;
            }

            /// <summary>
            /// Tag names in the order the comparisons appear; repeated names are kept.
            /// </summary>
            public List<string> getExpressionLHSList()
            {
                List<string> res = new List<string>();
                foreach (Expression exp in expressionList)
                {
                    res.Add(exp.LHS);
                }
  
                return res;
            }

            /// <summary>
            /// One comparison between a tag's current value text and a constant, done
            /// case-insensitively.
            /// </summary>
            private class Expression
            {
                /// <summary>
                /// Text of the token as it was passed to the parsing constructor.
                /// </summary>
                public string originalExpr;
                public string OriginalExpr
                {
                    get { return originalExpr; }
                }

                public enum Comparator
                {
                    EQUALS,
                    NOT_EQUALS
                }

                private string lhs;
                private string rhs;
                private Comparator cmp;


                public string LHS
                {
                    get { return lhs; }
                }
                public string RHS
                {
                    get { return rhs; }
                }
                public Comparator CMP
                {
                    get { return cmp; }
                }

                /// <summary>
                /// Parses a token such as "MODE=AUTO", "MODE!=AUTO" or a bare "FLAG".
                /// </summary>
                public Expression(string expressionStr)
                {
                    originalExpr = expressionStr;
                    Parse(expressionStr);
                }

                /// <summary>
                /// The right side is upper-cased here, although Evaluate upper-cases both sides
                /// anyway.
                /// </summary>
                public Expression(string lhs, Comparator comparator, string rhs)
                {
                    this.lhs = lhs.Trim();
                    this.rhs = rhs.Trim().ToUpper();
                    this.cmp = comparator;
                }


                /// <summary>
                /// Looks up the tag named on the left through the service locator on every call, so
                /// the result follows the current tag value.
                /// </summary>
                public bool Evaluate()
                {
                    bool res = false;
                    string tagValueStr;
                    ITag tag;
                    CylavelServiceLocator.Instance.Tags.TryFindByName(lhs, out tag);
                    // A missing tag compares as "N/A", so "X=N/A" is true while tag X does not
                    // exist.
                    tagValueStr = (tag != null) ? tag.ValueStr.ToUpper() : "N/A";
                    // Both sides are upper-cased, so "auto" matches a tag value "AUTO".
                    string rhsStr = this.rhs.ToUpper();
                    switch (cmp)
                    {
                        case Comparator.EQUALS:
                            res = tagValueStr.Equals(rhsStr);
                            break;
                        case Comparator.NOT_EQUALS:
                            res = !(tagValueStr.Equals(rhsStr));
                            break;
                    }
                    return res;
                }

                /// <summary>
                /// Shows "lhs=rhs" or "lhs!=rhs", or "N/A" when either side is empty.
                /// </summary>
                public override string ToString()
                {
                    string res; 
                    if (rhs == "" || lhs == "") {
                        res = "N/A";
                    }
                    else
                    {
                        switch (cmp)
                        {
                            case Comparator.EQUALS:
                                res = string.Format("{0}={1}", this.lhs, this.rhs);
                                break;
                            case Comparator.NOT_EQUALS:
                                res = string.Format("{0}!={1}", this.lhs, this.rhs);
                                break;
                            default:
                                res = "N/A"; 
                                break;
                        }
                       
                    }
                    return res;
                }
       

                /// <summary>
                /// Splits at the first operator found; the left and right sides are not trimmed
                /// here.
                /// </summary>
                private void Parse(string expressionStr)
                {
                   
                    int oprIdx;
                    // "!=" is checked first because it contains "="; otherwise "A!=B" would parse
                    // as left "A!" equal to "B".
                    if (expressionStr.Contains("!="))
                    {
                        oprIdx = expressionStr.IndexOf("!=");
                        this.cmp = Comparator.NOT_EQUALS;
                        this.lhs = expressionStr.Substring(0, oprIdx);
                        this.rhs = expressionStr.Substring(oprIdx + "!=".Length);
                    }
                    else if (expressionStr.Contains("="))
                    {
                        oprIdx = expressionStr.IndexOf("=");
                        this.cmp = Comparator.EQUALS;
                        this.lhs = expressionStr.Substring(0, oprIdx);
                        this.rhs = expressionStr.Substring(oprIdx + "=".Length);
                    }
                    else
                    {
                        // A bare tag name means that tag's value must equal "true", compared
                        // without regard to letter case.
                        this.cmp = Comparator.EQUALS;
                        this.lhs = expressionStr;
                        this.rhs = "true";
                    }
                }


            }
        
        }

        /// <summary>
        /// Tag-system helpers.
        /// </summary>
        public class Tags {
            /// <summary>
            /// Asks for an immediate flush by writing "FLUSH" to the TAGS_FLUSH_CONTROL tag; when
            /// that tag does not exist the call does nothing.
            /// </summary>
            public static void ForceImmediateFlush(ITagsManager tagsManager) {

                ITag tag; 
                tagsManager.TryFindByName("TAGS_FLUSH_CONTROL", out tag);
                if (tag != null) {
                    tag.ValueStr = "FLUSH";
                }
            
            }
        }


    }
}
