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
            { "GenerateScreen", () => new GenerateScreen("Generate") },
            { "GenerateScreenT703", () => new GenerateScreenT703("Generate") },

            // sequences, steps and levels

            // calibration

            // concentration calibration, targets and tests

            // inputs and outputs, debug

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
