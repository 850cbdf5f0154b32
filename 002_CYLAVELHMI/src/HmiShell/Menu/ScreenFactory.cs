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

            // gas generation

            // sequences, steps and levels

            // calibration

            // concentration calibration, targets and tests

            // inputs and outputs, debug

            // instrument configuration and tables

            // network, communication and system

            // USB, update and file transfer

            // data log and events

            // system log, status and placeholders
            { "statuslog", () => new SysLogScreen("System Log") },
            { "skin", () => new SkinScreen() },
            { "dummy", () => new DummyScreen("Dummy", "Dummy Screen") },
            { "unavailable", () => new UnavailableScreen("Unavailable") },

        };

        /// <summary>
        /// The home screen of an instrument family: the CLD 101, the single-gas (O3) 400 and the calibrators 700 and 703
        /// have their own; every other family has the gas-list home screen.
        /// </summary>
        private static HmiScreen HomeScreenOfFamily(string family)
        {
            switch (family)
            {
                case "101": return new HomeScreen101("Home");
                case "400": return new HomeSingleGasScreen();
                case "700": return new HomeScreen700("Home");
                case "703": return new HomeScreen703("Home");
                default: return new HomeScreen("Home");
            }
        }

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
