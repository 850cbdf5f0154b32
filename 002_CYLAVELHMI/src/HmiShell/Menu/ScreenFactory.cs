using System;
using System.Collections.Generic;
using Cylavel.HMI.Controls;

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

            // network, communication and system

            // USB, update and file transfer

            // data log and events

            // system log, status and placeholders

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
