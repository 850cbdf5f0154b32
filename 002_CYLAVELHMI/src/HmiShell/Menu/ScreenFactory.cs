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

            // concentration calibration, targets and tests

            // inputs and outputs, debug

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
