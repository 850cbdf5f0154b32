/*
 * Holds the default HMI menu tree and moves menu trees between XML files and objects through
 * XmlSerializer over HmiMenuRoot. The root element is Menu, screen children are Screen elements,
 * group children are Group elements, and Id, Label and Access are attributes. ReadMenuFromXml
 * gives back a new tree on each call, while WriteTemplateMenuToXml always serializes the one
 * shared Template object, so a change made to Template in memory shows in every later write. The
 * ignored Parent and Screen members are neither written nor read, so both stay null in a returned
 * tree until other code fills them.
 */
using System.IO;
using System.Xml.Serialization;

namespace Cylavel.HMI.Menu
{
    /// <summary>
    /// Reads the HMI menu from hmi-menu.xml, and writes the template menu when the file is missing.
    /// </summary>
    public static class MenuLoader
    {
        /// <summary>
        /// The menu written on first use. Each screen listed here has its id in ScreenFactory.
        /// </summary>
        public static readonly HmiMenuRoot Template = new HmiMenuRoot
        {
            Id = "root",
            Label = "Home",
            Screens =
            {
                new HmiMenuScreen { Id = "HomeScreen", Label = "Home" },
                new HmiMenuScreen { Id = "DashboardScreen", Label = "Dashboard" },
            },
            Groups =
            {
                new HmiMenuGroup
                {
                    // Group ids such as this one are not keys in ScreenFactory.Screens; only the
                    // screen entries below carry ids the factory knows. An entry with no Access
                    // setting keeps Level.Zero; in this template only factoryoptions, debug1 and
                    // debug2 (Level.Two) and uploadlogo (Level.Special) ask for more. Base-class
                    // members are serialized first, so each group is written as its Id, Label and
                    // Access attributes, then any DisallowedMode elements, then its Screen
                    // elements and last its nested Group elements.
                    Id = "generate",
                    Label = "Generate",
                    Screens =
                    {
                        new HmiMenuScreen { Id = "GenerateScreen", Label = "Generate" },
                    },
                },
                new HmiMenuGroup
                {
                    Id = "sequences",
                    Label = "Sequences",
                    Screens =
                    {
                        new HmiMenuScreen { Id = "configsequences", Label = "Sequences" },
                        new HmiMenuScreen { Id = "configlevels", Label = "Levels" },
                    },
                },
                new HmiMenuGroup
                {
                    Id = "calibration",
                    Label = "Calibration",
                    Screens =
                    {
                        new HmiMenuScreen { Id = "darkcal", Label = "Dark Calibration" },
                        new HmiMenuScreen { Id = "fractioncal", Label = "Fraction Calibration" },
                        new HmiMenuScreen { Id = "lampcal", Label = "Lamp Calibration" },
                        new HmiMenuScreen { Id = "manualaref", Label = "Manual ARef" },
                        new HmiMenuScreen { Id = "o3gencal", Label = "O3 Generator Calibration" },
                        new HmiMenuScreen { Id = "backpressurecomp", Label = "Back Pressure Compensation" },
                        new HmiMenuScreen { Id = "autoleakcheck", Label = "Auto Leak Check" },
                        new HmiMenuScreen { Id = "pressurecal", Label = "Diluent Pressure Calibration" },
                        new HmiMenuScreen { Id = "samplepressurecal", Label = "Sample Pressure Calibration" },
                        new HmiMenuScreen { Id = "regpressurecal", Label = "Regulator Pressure Calibration" },
                        new HmiMenuScreen { Id = "flowcal", Label = "Flow Calibration" },
                        new HmiMenuScreen { Id = "photoflowcal", Label = "Photometer Flow Calibration" },
                        new HmiMenuScreen { Id = "ozoneflowcal", Label = "Ozone Flow Calibration" },
                        new HmiMenuScreen { Id = "outputflowcal", Label = "Output Flow Calibration" },
                        new HmiMenuScreen { Id = "oxyflowcal", Label = "Oxygen Flow Calibration" },
                        new HmiMenuScreen { Id = "t640flowcal5", Label = "Sample Flow Calibration" },
                        new HmiMenuScreen { Id = "t640flowcal11", Label = "Bypass Flow Calibration" },
                        new HmiMenuScreen { Id = "linearityadjust", Label = "Linearity Adjust" },
                        new HmiMenuScreen { Id = "benchcal", Label = "Bench Calibration" },
                        new HmiMenuScreen { Id = "pmtcal", Label = "PMT Calibration" },
                        new HmiMenuScreen { Id = "cecal", Label = "CE Calibration" },
                        new HmiMenuScreen { Id = "cecal2", Label = "CE Calibration Range 2" },
                        new HmiMenuScreen { Id = "multizerocal", Label = "Zero Calibration" },
                        new HmiMenuScreen { Id = "multispancal", Label = "Span Calibration" },
                        new HmiMenuScreen { Id = "oetest", Label = "O/E Test" },
                        new HmiMenuScreen { Id = "sensordustcal", Label = "Sensor Dust Calibration" },
                        new HmiMenuScreen { Id = "t640leakcheck", Label = "Leak Check" },
                    },
                },
                new HmiMenuGroup
                {
                    Id = "io",
                    Label = "Inputs/Outputs",
                    Screens =
                    {
                        new HmiMenuScreen { Id = "analoginputs", Label = "Analog Inputs" },
                        new HmiMenuScreen { Id = "digitalinputs", Label = "Digital Inputs" },
                        new HmiMenuScreen { Id = "externalanaloginputs", Label = "External Analog Inputs" },
                        new HmiMenuScreen { Id = "analogoutputs", Label = "Analog Outputs" },
                        new HmiMenuScreen { Id = "analogoutput1", Label = "Analog Output 1" },
                        new HmiMenuScreen { Id = "analogoutput2", Label = "Analog Output 2" },
                        new HmiMenuScreen { Id = "analogoutput3", Label = "Analog Output 3" },
                        new HmiMenuScreen { Id = "analogoutput4", Label = "Analog Output 4" },
                        new HmiMenuScreen { Id = "analogoutputscal", Label = "Analog Output Calibration" },
                        new HmiMenuScreen { Id = "digitaloutputs", Label = "Digital Outputs" },
                        new HmiMenuScreen { Id = "digitaloutputsmap", Label = "Digital Output Mapping" },
                    },
                },
                new HmiMenuGroup
                {
                    Id = "configuration",
                    Label = "Configuration",
                    Screens =
                    {
                        new HmiMenuScreen { Id = "configvars", Label = "Variables" },
                        new HmiMenuScreen { Id = "factoryoptions", Label = "Factory Options", Access = HmiSecurityAccess.Level.Two },
                        new HmiMenuScreen { Id = "confighessen", Label = "Hessen Protocol" },
                        new HmiMenuScreen { Id = "confighessengaslist", Label = "Hessen Gas List" },
                        new HmiMenuScreen { Id = "mfccal1", Label = "Cal MFC 1" },
                        new HmiMenuScreen { Id = "mfccal2", Label = "Cal MFC 2" },
                        new HmiMenuScreen { Id = "mfcdil", Label = "Diluent MFC" },
                        new HmiMenuScreen { Id = "litablecal1", Label = "Cal MFC 1 Table" },
                        new HmiMenuScreen { Id = "litabledil", Label = "Diluent MFC Table" },
                        new HmiMenuScreen { Id = "configautocal", Label = "Auto Cal" },
                        new HmiMenuScreen { Id = "cylinderport1", Label = "Cylinder Port 1" },
                        new HmiMenuScreen { Id = "cylinderport2", Label = "Cylinder Port 2" },
                        new HmiMenuScreen { Id = "cylinderport3", Label = "Cylinder Port 3" },
                        new HmiMenuScreen { Id = "cylinderport4", Label = "Cylinder Port 4" },
                        new HmiMenuScreen { Id = "ConfigHomeScreen", Label = "Home Screen" },
                        new HmiMenuScreen { Id = "ConfigDashboardScreen", Label = "Dashboard" },
                    },
                },
                new HmiMenuGroup
                {
                    Id = "system",
                    Label = "System",
                    Screens =
                    {
                        new HmiMenuScreen { Id = "network", Label = "Network" },
                        new HmiMenuScreen { Id = "comm1", Label = "COM1" },
                        new HmiMenuScreen { Id = "comm2", Label = "COM2" },
                        new HmiMenuScreen { Id = "datetime", Label = "Date/Time" },
                        new HmiMenuScreen { Id = "networktime", Label = "Network Time" },
                        new HmiMenuScreen { Id = "udpbroadcast", Label = "UDP Broadcast" },
                        new HmiMenuScreen { Id = "display", Label = "Display" },
                        new HmiMenuScreen { Id = "productinfo", Label = "Product Information" },
                        new HmiMenuScreen { Id = "systeminfo", Label = "System Information" },
                        new HmiMenuScreen { Id = "networkinfo", Label = "Network Information" },
                        new HmiMenuScreen { Id = "configtransfer", Label = "Configuration Transfer" },
                        new HmiMenuScreen { Id = "instrumentreset", Label = "Factory Reset" },
                    },
                },
                new HmiMenuGroup
                {
                    Id = "usb",
                    Label = "USB",
                    Screens =
                    {
                        new HmiMenuScreen { Id = "usbutility", Label = "USB Utility" },
                        new HmiMenuScreen { Id = "usbdasdownload", Label = "DAS Download" },
                        new HmiMenuScreen { Id = "usbtableupload", Label = "Table Upload" },
                        new HmiMenuScreen { Id = "reportgeneration", Label = "Report Generation" },
                        new HmiMenuScreen { Id = "languageselect", Label = "Language" },
                        new HmiMenuScreen { Id = "remoteupdate", Label = "Remote Update" },
                        new HmiMenuScreen { Id = "uploadlogo", Label = "Logo Upload", Access = HmiSecurityAccess.Level.Special },
                    },
                },
                new HmiMenuGroup
                {
                    Id = "datalog",
                    Label = "Data Log",
                    Screens =
                    {
                        new HmiMenuScreen { Id = "datalogs", Label = "Data Logs" },
                        new HmiMenuScreen { Id = "configdatalog", Label = "Data Log Setup" },
                        new HmiMenuScreen { Id = "configevent", Label = "Events" },
                    },
                },
                new HmiMenuGroup
                {
                    Id = "service",
                    Label = "Service",
                    Screens =
                    {
                        new HmiMenuScreen { Id = "statuslog", Label = "System Log" },
                        new HmiMenuScreen { Id = "skin", Label = "Skin" },
                        new HmiMenuScreen { Id = "debug1", Label = "Debug Screen 1", Access = HmiSecurityAccess.Level.Two },
                        new HmiMenuScreen { Id = "debug2", Label = "Debug Screen 2", Access = HmiSecurityAccess.Level.Two },
                    },
                },
            },
        };

        /// <summary>
        /// Builds a full HmiMenuRoot from the file at path with no fallback: a missing or
        /// unreadable file, malformed XML or a root element other than Menu ends in an exception
        /// for the caller. No Parent links or Screen objects are set here.
        /// </summary>
        public static HmiMenuRoot ReadMenuFromXml(string path)
        {
            // The reader is disposed when the block ends, whether deserialization returns or
            // throws, so a failed read does not keep the file open.
            using (StreamReader reader = new StreamReader(path))
            {
                // When Deserialize returns, the cast holds, since the serializer was made for
                // HmiMenuRoot. Lists absent from the XML keep the empty lists from the field
                // initializers, and an entry without an Access attribute keeps Level.Zero.
                return (HmiMenuRoot)new XmlSerializer(typeof(HmiMenuRoot)).Deserialize(reader);
            }
        }

        /// <summary>
        /// Writes Template to path, replacing any file already there and creating missing folders
        /// on the way. It is the counterpart of ReadMenuFromXml, so the file it writes reads back
        /// as the same tree of ids, labels, access levels and modes.
        /// </summary>
        public static void WriteTemplateMenuToXml(string path)
        {
            // GetFullPath first turns a bare file name into an absolute path, so GetDirectoryName
            // gives the current folder instead of an empty string, which CreateDirectory would
            // reject. When the folder already exists, CreateDirectory does nothing.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            // This StreamWriter constructor truncates an existing file and writes UTF-8 text. The
            // using block flushes and closes it even if Serialize throws, and in that case the
            // file can be left partly written.
            using (StreamWriter writer = new StreamWriter(path))
            {
                // Element and attribute names come from the Xml attributes on the menu classes,
                // and a field with no given name is written under its field name, so renaming such
                // a field changes the file format and stops files already written from reading
                // back the same.
                new XmlSerializer(typeof(HmiMenuRoot)).Serialize(writer, Template);
            }
        }
    }
}
