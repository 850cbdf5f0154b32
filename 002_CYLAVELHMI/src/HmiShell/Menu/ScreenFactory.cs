using System;
using System.Collections.Generic;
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
            // home and dashboard

            // gas generation

            // sequences, steps and levels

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

            // inputs and outputs, debug

            // instrument configuration and tables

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

            // USB, update and file transfer

            // data log and events

            // system log, status and placeholders
            { "statuslog", () => new SysLogScreen("System Log") },
            { "skin", () => new SkinScreen() },
            { "dummy", () => new DummyScreen("Dummy", "Dummy Screen") },
            { "unavailable", () => new UnavailableScreen("Unavailable") },

        };

        /// <summary>The screen for the id, or null when the id is unknown or the screen fails to build.</summary>
        public static HmiScreen GetScreen(string id, IHmiShellEngine shell)
        {
            Func<HmiScreen> create;
            if (id == null || !Screens.TryGetValue(id, out create))
            {
                return null;
            }
            try
            {
                return create();
            }
            catch (Exception ex)
            {
                shell.Log.Error(string.Format("Failed to create screen [{0}]: {1}", id, ex.Message));
                return null;
            }
        }
    }
}
