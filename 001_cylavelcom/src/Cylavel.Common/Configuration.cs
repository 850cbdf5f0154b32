/*
 * Holds the application's settings as one lazily loaded object that XmlSerializer reads from and
 * writes to an XML file, plus static folder paths built from the current directory or, on Windows
 * CE, a fixed relative root. The first read of Instance picks a file path from the platform and
 * applicationType. It then deserializes that file if it exists, or writes the defaults on first
 * run, and returns in-memory defaults if anything fails. Setting groups are public nested objects,
 * so they serialize as child elements. Reset makes the next Instance read load the file again.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Diagnostics;

#endregion

namespace Cylavel.Common
{
    [Serializable]
    public class Configuration
    {
        #region RootFolder and roles

        /// <summary>
        /// These static readonly paths are computed once, when the type is first used, by resolving
        /// RootFolder with Path.GetFullPath. A later change of current directory doesn't move them,
        /// and on Windows CE the relative "Hard Disk" root is resolved against the current
        /// directory at that moment.
        /// </summary>
        static readonly public string TempFolder = Path.GetFullPath(Path.Combine(RootFolder, "Temp"));
        static readonly public string TaskFolder = Path.GetFullPath(Path.Combine(RootFolder, "Applications"));
        static readonly public string DriverFolder = Path.GetFullPath(Path.Combine(RootFolder, "Instruments"));
        static readonly public string ConfigFolder = Path.GetFullPath(Path.Combine(RootFolder, "Configuration"));
        static readonly public string DataLogFolder = Path.GetFullPath(Path.Combine(RootFolder, "DataLog"));
        static readonly public string WebServerFolder = Path.GetFullPath(Path.Combine(RootFolder, "WebServer"));
        static readonly public string LocalizationFolder = Path.GetFullPath(Path.Combine(RootFolder, "Local"));
        static readonly public string ReportFolder = Path.GetFullPath(Path.Combine(RootFolder, "Report"));
       
        /// <summary>
        /// Unlike the cached folder fields, this is evaluated on every call. Off Windows CE it
        /// follows the current directory; on Windows CE it returns a relative path, not a rooted
        /// one.
        /// </summary>
        [XmlIgnore]
        static public string RootFolder
        {
            get
            {
                if (Environment.OSVersion.Platform == PlatformID.WinCE )  
                    return @"Hard Disk";
                else 
                    return Directory.GetCurrentDirectory();                   
            }
        }

        /// <summary>
        /// XmlSerializer writes and reads public instance fields like these. The initializers run
        /// before deserialization fills the object, so an element missing from an older file keeps
        /// the default shown here.
        /// </summary>
        public bool EnableWatchDog;
        public string Name = "NumaView Software";
        public string PartNumber = "00000000";
        public string Version = "0.0.0.0";
        public string XmlTags = "tags.xml";

        /// <summary>
        /// On Windows CE this is the rooted "\USB Storage" path; elsewhere it is a "USB Storage"
        /// subfolder of the current directory, evaluated per call.
        /// </summary>
        [XmlIgnore]
        static public string UsbFolder
        {
            get
            {
                if (Environment.OSVersion.Platform == PlatformID.WinCE) return @"\USB Storage";
                return Path.Combine(Directory.GetCurrentDirectory(), @"USB Storage");
            }
        }

        public string InstrumentFamily = "NullDriver";
        public string InstrumentModel = "NullDriver";
        public string InstrumentDriver = "Cylavel.Instruments.NullDriver.dll";
        public string HmiShellClass = "HmiShellv2";
        public int TagsPersistence_sec = 600;
        public string XmlModbusMap = "ModbusMap.xml";

        public int DatalogMaxRowsPerQuery = 5000;

        public int ProgressWindowUpdateTimeout_sec = 10;

        /// <summary>
        /// Each settings group is a public field created with defaults, so it serializes as a child
        /// element of the root and isn't null after construction, even when the file omits that
        /// element.
        /// </summary>
        [Serializable]
        public class TagRemoteServiceConfiguration
        {
            public string TagUpdateGroup = "224.0.0.1";
            public int TagUpdatePort = 3334;
            public int TagUpdateTTL = 2;
            public int TagControlPort = 6600;
            public string TagControlIp = "127.0.0.1";
        }
        public TagRemoteServiceConfiguration TagRemoteService = new TagRemoteServiceConfiguration();

        [Serializable]
        public class SystemLogConfiguration
        {
            /// <summary>
            /// These defaults are copied from Logger.DEFAULT each time a SystemLogConfiguration is
            /// constructed.
            /// </summary>
            public string MulticastGroup = Logger.DEFAULT.Group;
            public int MulticastPort = Logger.DEFAULT.Port;
            public int MulticastTTL = Logger.DEFAULT.TTL;
            public int MaxDataSize = Logger.DEFAULT.MaxDataSize;
        }
        public SystemLogConfiguration SystemLog = new SystemLogConfiguration();


        [Serializable]
        public class StartStopConfiguration
        {
            public string CommandGroup = "224.0.0.1";
            public int CommandPort = 3335;
            public int CommandTTL = 2;
        }
        public StartStopConfiguration StartStopConfig = new StartStopConfiguration();


        [Serializable]
        public class HttpSeverConfiguration
        {
            public int HttpServerDefaultPort = 8180;
            public string HttpServerDefaultIPAddress = "127.0.0.1";
        }
        public HttpSeverConfiguration HttpServer = new HttpSeverConfiguration();

        /// <summary>Base address of the report upload service (AWSServices.uploadReport).</summary>
        public string ReportUploadUrl = "https://reports.example/prod";


        [Serializable]
        public class PlatformMonitorConfiguration
        {
            public bool EchoEnabled = false;
            /// <summary>
            /// The echo port starts out equal to the logger's default port.
            /// </summary>
            public int EchoPort = Logger.DEFAULT.Port;
            public int MasterPreRunDuration_sec = 5;
        }
        public PlatformMonitorConfiguration PlatformMonitor = new PlatformMonitorConfiguration();


        [Serializable]
        public class DataloggerConfiguration
        {
            public int MaxFileSizeInKB = 250;
            public int FileWriteIntervalInSec = 30;
            public int MaxQueueBufferSize = 40;
        }
        public DataloggerConfiguration Datalogger = new DataloggerConfiguration();

        public TagRemoteServiceConfiguration RemoteUpdater = new TagRemoteServiceConfiguration();
        public class RemoteUpdaterConfiguration
        {
            /// <summary>
            /// Remote URL for accessing Manifest to determine if more recent firmware is available.
            /// </summary>
            public string BaseURL = string.Format(@"https://s3-us-west-1.amazonaws.com/{0}/FW/Manifests", "cylavel.numaview.firmware");
            /// <summary>
            /// Model name for Manifest. It is used as the name of the Manifest file
            /// or as a search key for looking up Model that the firmware is made for.
            /// </summary>
            public string Manifest = Configuration.Instance.InstrumentModel + ".xml";
            /// <summary>
            /// How long to wait between polls of remote server for new firmware. Ideally, this should
            /// be longer than it takes to actually obtain the firmware AND to actually install it.
            /// </summary>
            public int PollPeriodSec = 3600;
            /// <summary>
            /// Local firmware directory to look for firmware from Manifest.
            /// </summary>
            public string LocalDirectory = UsbFolder;
        }
        #endregion

        /// <summary>
        /// ConfigurationFilePath joins this file name to the folder it chooses. XmlNamespace is
        /// bound to the "config" prefix only when loadConfiguration writes the first-run file.
        /// </summary>
        [NonSerialized]
        private static readonly string ConfigFile = "cylavel.xml";
        [NonSerialized]
        private static readonly string XmlNamespace = "http://www.vendor.example/CYLAVEL/v1/cylavel-configuration/";

        [XmlIgnore]
        static public string CylavelRootRegistryKey
        {
            get { return @"HKEY_LOCAL_MACHINE\CYLAVEL"; }
        }

        
        /// <summary>
        /// Cache behind Instance; it is null until the first access and again after Reset.
        /// </summary>
        [NonSerialized]
        static private Configuration _instance = null;
        /// <summary>
        /// The first access calls loadConfiguration, and later ones return the cached object.
        /// Because that load uses ConfigurationFilePath, applicationType must be set before this is
        /// first read, or the non-demo path is used.
        /// </summary>
        [XmlIgnore]
        static public Configuration Instance
        {
            get
            {
                if (_instance == null) _instance = loadConfiguration();
                return _instance;
            }
        }

        /// <summary>
        /// Code outside this class can't construct a Configuration, so it reaches settings only
        /// through Instance.
        /// </summary>
        private Configuration()
        {
        }

        /// <summary>
        /// Only joins the name to ConfigFolder; it neither creates the folder nor checks that the
        /// file exists.
        /// </summary>
        public string GetConfigurationPath(string file)
        {
            return Path.Combine(Configuration.ConfigFolder, file);            
        }

 
        /// <summary>
        /// applicationType is static, so it isn't serialized; off Windows CE only DEMO changes the
        /// file location chosen below.
        /// </summary>
        public enum ApplicationType { UNDEFINED, INSTRUMENT, DEMO, REMOTE };
        static public ApplicationType applicationType = ApplicationType.UNDEFINED;


        /// <summary>
        /// There are three cases. Windows CE gives RootFolder\cylavel.xml, and DEMO elsewhere gives
        /// the current directory's cylavel.xml. Every other type uses two nested folders under the
        /// user's local application data, created on each read so that the StreamWriter in
        /// loadConfiguration has a folder to write into.
        /// </summary>
        [XmlIgnore]      
        static public string ConfigurationFilePath
        {           
            get
            {                
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                    return Path.Combine(RootFolder, ConfigFile);
                else
                { 
                    if (applicationType == ApplicationType.DEMO)
                        return Path.Combine(RootFolder, ConfigFile);                                    

                    var rootPath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) ;
                    string appLocalFolder = Path.Combine(Path.Combine(rootPath, "Zenritro"), "NumaViewRemote");
                    Directory.CreateDirectory(appLocalFolder);
                    return Path.Combine(appLocalFolder, ConfigFile);
                }
            }
        }

        /// <summary>
        /// Creates six folders: Temp, DataLog, Instruments, Configuration, WebServer and Local. The
        /// Applications and Report folders aren't touched here.
        /// </summary>
        public static void InitializeApplicationFolders()
        {
            // Create all of the application directories (if they don't already exist)
            if (!Directory.Exists(TempFolder)) Directory.CreateDirectory(TempFolder);
            if (!Directory.Exists(DataLogFolder)) Directory.CreateDirectory(DataLogFolder);
            if (!Directory.Exists(DriverFolder)) Directory.CreateDirectory(DriverFolder);
            if (!Directory.Exists(ConfigFolder)) Directory.CreateDirectory(ConfigFolder);
            if (!Directory.Exists(WebServerFolder)) Directory.CreateDirectory(WebServerFolder);
            if (!Directory.Exists(LocalizationFolder)) Directory.CreateDirectory(LocalizationFolder);
        }

        /// <summary>
        /// Returns the file's settings, first-run defaults that have just been written to disk, or,
        /// on any exception, defaults that aren't written.
        /// </summary>
        private static Configuration loadConfiguration()
        {
            try
            {
                Configuration conf = null;
                // TagRemoteServiceConfiguration is passed as an extra known type, and SaveToFile
                // builds its serializer the same way.
                var inst_serializer = new XmlSerializer(typeof(Configuration), new Type[]{typeof(TagRemoteServiceConfiguration)});

                if (File.Exists(ConfigurationFilePath))
                    using (var sr = new StreamReader(ConfigurationFilePath))
                    {
                        conf = (Configuration)inst_serializer.Deserialize(sr);

                    }
                else
                {
                    // With no file yet, the defaults are written with the "config" prefix mapped
                    // to XmlNamespace, so the next start reads them back.
                    conf = new Configuration();
                    using (var sw = new StreamWriter(ConfigurationFilePath, false))
                    {
                        var ns = new XmlSerializerNamespaces();
                        ns.Add("config", XmlNamespace);
                        inst_serializer.Serialize(sw, conf, ns);
                    }
                }

                return conf;

            }
            catch (Exception ex)
            {
                // Any failure, such as malformed XML or an I/O error, is only traced. The returned
                // defaults aren't saved, so the same file is read again after Reset.
                Trace.WriteLine(ex.Message);
                return new Configuration();
            }

        }

        /// <summary>
        /// Overwrites the file at ConfigurationFilePath. Unlike loading, exceptions reach the
        /// caller, and no prefix map is passed, so the serializer's default namespace declarations
        /// are written.
        /// </summary>
        public void SaveToFile() { SaveToFile(ConfigurationFilePath); }
        public void SaveToFile(string filepath)
        { 
            var serializer = new XmlSerializer(typeof(Configuration), new Type[]{typeof(TagRemoteServiceConfiguration)});
            using (var sw = new StreamWriter(filepath, false))
            {
                serializer.Serialize(sw, this);
            }
        }
        /// <summary>
        /// Only clears the cache: nothing is saved, and references already held keep the old object
        /// while the next Instance read loads from the file.
        /// </summary>
        public void Reset() { _instance = null; }
    }
}
