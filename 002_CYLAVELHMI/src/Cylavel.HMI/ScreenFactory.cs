/*
 * Maps menu ids to functions that build HMI screens, and GetScreen turns an id from a menu entry
 * into a screen instance. Lookups ignore case, and each request runs the stored function again, so
 * every call yields a new screen built from Configuration as it stands at that moment. The home
 * and generate entries pick their class from Configuration.Instance.InstrumentFamily, and the USB
 * entries go through FrontPanelOnly, which checks Configuration.applicationType. An id the map
 * lacks comes back as a DummyScreen, and a constructor that throws is logged through the shell and
 * gives null, so callers must handle both.
 */
using System;
using System.Collections.Generic;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Screens;

namespace Cylavel.HMI
{
    /// <summary>
    /// Makes the screen a menu entry names, with its constructor arguments.
    /// </summary>
    public static class ScreenFactory
    {
        /// <summary>Menu id to the screen's constructor. Each screen in the build has its entry here.</summary>
        public static readonly Dictionary<string, Func<HmiScreen>> Screens = new Dictionary<string, Func<HmiScreen>>(StringComparer.OrdinalIgnoreCase)
        {
            // home and dashboard: "HomeScreen" is the home of the configured instrument family (the menu's first root
            // entry, which GoHome shows); the family variants also stand under their own ids for a menu that names them
            { "HomeScreen", () => HomeScreenOfFamily(Configuration.Instance.InstrumentFamily) },
            { "HomeScreen101", () => new HomeScreen101("Home") },
            { "HomeScreen2Col", () => new HomeScreen2Col("Home") },
            { "HomeScreen700", () => new HomeScreen700("Home") },
            { "HomeScreen703", () => new HomeScreen703("Home") },
            { "HomeSingleGasScreen", () => new HomeSingleGasScreen() },
            { "DashboardScreen", () => new DashboardScreen("Dashboard") },
            { "ConfigHomeScreen", () => new ConfigHomeScreen("Home Screen Setup") },
            { "ConfigDashboardScreen", () => new ConfigDashboardScreen("Dashboard Setup") },

            // gas generation: the T703 has its own screen, which its step panels (StepExecSeqScreen, ExecLevScreen) expect
            { "GenerateScreen", () => Configuration.Instance.InstrumentFamily == "703" ? (HmiScreen)new GenerateScreenT703("Generate") : new GenerateScreen("Generate") },

            // sequences, steps and levels
            { "configsequences", () => new ConfigSequencesScreen("Sequences") },
            { "configlevels", () => new ConfigLevelsScreen("Levels") },

            // calibration
            { "darkcal", () => new DarkCalibrationScreen("Dark Calibration") },
            { "fractioncal", () => new FractionCalScreen("Fraction Calibration") },
            { "lampcal", () => new LampCalibrationScreen("Lamp Calibration") },
            { "manualaref", () => new ManualARefScreen("Manual ARef") },
            { "o3gencal", () => new OzoneGenCalScreen("O3 Generator Calibration") },
            { "backpressurecomp", () => new BackPressureCompScreen("Back Pressure Compensation") },
            { "autoleakcheck", () => new AutoLeakCheckScreen("Auto Leak Check") },
            { "pressurecal", () => new PressureCalScreen("Diluent Pressure Calibration", "DILUENT_", "DO_DILUENT_VALVE") },
            { "samplepressurecal", () => new SamplePressureCalScreen("Sample Pressure Calibration") },
            { "regpressurecal", () => new RegPressureCalScreen("Regulator Pressure Calibration", "REG_") },
            { "flowcal", () => new FlowCalScreen("Flow Calibration") },
            { "photoflowcal", () => new FlowCalScreen("Photometer Flow Calibration", "PHOTO_") },
            { "ozoneflowcal", () => new FlowCalScreen("Ozone Flow Calibration", "OZONE_", true) },
            { "outputflowcal", () => new FlowCalScreen("Output Flow Calibration", "OUTPUT_") },
            { "oxyflowcal", () => new FlowCalScreen("Oxygen Flow Calibration", "OXY_") },
            { "t640flowcal5", () => new T640FlowCalScreen("Sample Flow Calibration", "5") },
            { "t640flowcal11", () => new T640FlowCalScreen("Bypass Flow Calibration", "11") },
            { "linearityadjust", () => new LinearityAdjustScreen("Linearity Adjust") },

            // concentration calibration, targets and tests
            { "benchcal", () => new BenchCalScreen("Bench Calibration") },
            { "pmtcal", () => new PMTCalScreen("PMT Calibration") },
            { "cecal", () => new CESingleCalibrationScreen("CE Calibration", "NH3") },
            { "cecal2", () => new CESingleCalibrationScreen("CE Calibration Range 2", "NH3", true) },
            { "multizerocal", () => new MultiConcCalScreen("Zero Calibration", false) },
            { "multispancal", () => new MultiConcCalScreen("Span Calibration", true) },
            { "oetest", () => new OETestScreen("O/E Test") },
            { "sensordustcal", () => new SensorDustCalScreen("Sensor Dust Calibration") },
            { "t640leakcheck", () => new T640LeakCheckScreen("Leak Check") },

            // inputs and outputs, debug
            { "analoginputs", () => new Controls.Screens.AInputScreen("Analog Inputs") },
            { "digitalinputs", () => new Controls.Screens.DInputScreen("Digital Inputs") },
            { "externalanaloginputs", () => new Controls.Screens.ExternalAnalogInputsScreen("External Analog Inputs") },
            { "analogoutputs", () => new Controls.Screens.AOutputScreen("Analog Outputs") },
            { "analogoutput1", () => new Controls.Screens.AnalogOutputsScreen("Analog Output 1", "1") },
            { "analogoutput2", () => new Controls.Screens.AnalogOutputsScreen("Analog Output 2", "2") },
            { "analogoutput3", () => new Controls.Screens.AnalogOutputsScreen("Analog Output 3", "3") },
            { "analogoutput4", () => new Controls.Screens.AnalogOutputsScreen("Analog Output 4", "4") },
            { "analogoutputscal", () => new Controls.Screens.AnalogOutputsCalScreen("Analog Output Calibration") },
            { "digitaloutputs", () => new Controls.Screens.DOutputScreen("Digital Outputs") },
            { "digitaloutputsmap", () => new Controls.Screens.DigitalOutputsScreen("Digital Output Mapping") },
            { "debug1", () => new Controls.Screens.DebugScreen_1() },
            { "debug2", () => new Controls.Screens.DebugScreen_2() },

            // instrument configuration and tables
            { "configvars", () => new ConfigVarsScreen("Variables") },
            { "factoryoptions", () => new FactoryOptionsScreen("Factory Options") },
            { "confighessen", () => new ConfigHessenScreen("Hessen Protocol") },
            { "confighessengaslist", () => new ConfigHessenGasListScreen("Hessen Gas List") },
            { "mfccal1", () => new MFCConfigScreen("Cal MFC 1", "CAL1") },
            { "mfccal2", () => new MFCConfigScreen("Cal MFC 2", "CAL2") },
            { "mfcdil", () => new MFCConfigScreen("Diluent MFC", "DIL") },
            { "litablecal1", () => new LITableScreen("Cal MFC 1 Table", "CAL1_TABLE") },
            { "litabledil", () => new LITableScreen("Diluent MFC Table", "DIL_TABLE") },
            { "configautocal", () => new ConfigAutoCalScreen("Auto Cal") },
            { "cylinderport1", () => new CylinderPortScreen("Cylinder Port 1", "1") },
            { "cylinderport2", () => new CylinderPortScreen("Cylinder Port 2", "2") },
            { "cylinderport3", () => new CylinderPortScreen("Cylinder Port 3", "3") },
            { "cylinderport4", () => new CylinderPortScreen("Cylinder Port 4", "4") },

            // network, communication and system
            { "network", () => new Controls.Screens.ConfigNetworkScreen("Network") },
            { "comm1", () => new Controls.Screens.ConfigCommScreen("COM1", "COM1") },
            { "comm2", () => new Controls.Screens.ConfigCommScreen("COM2", "COM2") },
            { "datetime", () => new Controls.Screens.DateTimeScreen("Date/Time") },
            { "networktime", () => new Controls.Screens.NetworkTimeScreen("Network Time") },
            { "udpbroadcast", () => new Controls.Screens.T640UDPBroadcast("UDP Broadcast") },
            { "display", () => new Controls.Screens.DisplayScreen("Display") },
            { "productinfo", () => new Controls.Screens.ProductInfoScreen("Product Information", "Product") },
            { "systeminfo", () => new Controls.Screens.ProductInfoScreen("System Information", "System") },
            { "networkinfo", () => new Controls.Screens.ProductInfoScreen("Network Information", "Network") },
            { "configtransfer", () => new Controls.Screens.ConfigTransferScreen("Configuration Transfer") },
            { "instrumentreset", () => new Controls.Screens.InstrumentReset("Factory Reset") },

            // USB, update and file transfer: the screens on the instrument's own USB folder are for its front panel
            { "usbutility", () => FrontPanelOnly("USB Utility", () => new UsbUtilityScreen("USB Utility")) },
            { "usbdasdownload", () => FrontPanelOnly("DAS Download", () => new UsbDasDownloadScreen("DAS Download")) },
            { "usbtableupload", () => FrontPanelOnly("Table Upload", () => new USBTableUploadScreen("Table Upload")) },
            { "uploadlogo", () => FrontPanelOnly("Logo Upload", () => new UsbLogoUpdateScreen("Logo Upload")) },
            { "reportgeneration", () => FrontPanelOnly("Report Generation", () => new ReportGenerationScreen("Report Generation")) },
            { "languageselect", () => FrontPanelOnly("Language Select", () => new LanguageSelectScreen()) },
            { "remoteupdate", () => new RemoteUpdateScreen("Remote Update") },

            // data log and events
            { "datalogs", () => new DatalogScreen("Data Logs") },
            { "configdatalog", () => new ConfigDatalogScreen("Data Log Setup") },
            { "configevent", () => new ConfigEventScreen("Events") },

            // system log and status
            { "statuslog", () => new SysLogScreen("System Log") },
            { "skin", () => new SkinScreen() },

        };

        /// <summary>
        /// The home screen of an instrument family: the CLD 101, the single-gas (O3) 400 and the calibrators 700 and 703
        /// have their own; every other family has the gas-list home screen.
        /// </summary>
        private static HmiScreen HomeScreenOfFamily(string family)
        {
            // The family is matched exactly, case included, as a switch on a string does. Example:
            // "400" gives HomeSingleGasScreen and "703" gives HomeScreen703, while "0101", an
            // unknown family or null falls to the default, because a null string matches no case
            // and does not throw.
            switch (family)
            {
                case "101": return new HomeScreen101("Home");
                case "400": return new HomeSingleGasScreen();
                case "700": return new HomeScreen700("Home");
                case "703": return new HomeScreen703("Home");
                // HomeScreen2Col is never chosen here; only a menu entry with the id
                // HomeScreen2Col builds it.
                default: return new HomeScreen("Home");
            }
        }

        /// <summary>A screen on the instrument's USB folder: on a REMOTE HMI, which has not that folder, the UnavailableScreen.</summary>
        private static HmiScreen FrontPanelOnly(string title, Func<HmiScreen> create)
        {
            // The create function runs only when the application type is not REMOTE, so on a
            // REMOTE HMI the real screen's constructor never runs and cannot fail. The
            // UnavailableScreen carries the title given here, which for languageselect is
            // "Language Select" while the menu label is "Language".
            return Configuration.applicationType == Configuration.ApplicationType.REMOTE ? new UnavailableScreen(title) : create();
        }

        /// <summary>
        /// The screen for the id; for an id it does not know, a DummyScreen titled with the entry's label; null when the
        /// screen fails to build.
        /// </summary>
        public static HmiScreen GetScreen(string id, IHmiShellEngine shell, string label = null)
        {
            Func<HmiScreen> create;
            // Null is tested first because Dictionary.TryGetValue throws ArgumentNullException on
            // a null key. The OrdinalIgnoreCase comparer lets "homescreen" and "HOMESCREEN" both
            // reach the HomeScreen entry, while group ids such as "calibration" miss.
            if (id == null || !Screens.TryGetValue(id, out create))
            {
                // An unknown id becomes a DummyScreen instead of null, so a menu file that names a
                // screen this map lacks still gets a screen. The label is null when the caller
                // passes none.
                return new DummyScreen(id, label);
            }
            try
            {
                // Only this call is inside the try, so exceptions thrown by the screen's
                // constructor, including those from HomeScreenOfFamily or FrontPanelOnly, are
                // caught. Two entries with the same id get two separate instances.
                return create();
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, without its type or stack trace. The shell
                // is used only on this path.
                shell.Log.Error(string.Format("Failed to create screen [{0}]: {1}", id, ex.Message));
                // Null here, unlike the DummyScreen for an unknown id, marks a known id whose
                // screen failed to build; callers must check for it before using the result.
                return null;
            }
        }
    }
}
