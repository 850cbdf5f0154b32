/*
 * Declares the logging contract. Messages go in with a TraceLevel, through Log or one of the
 * per-level shortcuts, and subscribers are told of new entries through OnNewLogEntry.
 */
using System;

using Cylavel.Common.Logger;


namespace Cylavel.Common
{
    public interface ILogger
    {
        event EventHandler<NewLogEntryArgs> OnNewLogEntry;

        /// <summary>
        /// Level can be changed at run time.
        /// </summary>
        TraceLevel Level    { get; set; }

        void Log(TraceLevel level, string message);
        void Log(Exception ex);
        void Verbose(string message);
        void Info(string message);
        void Warning(string message);
        void Error(string message);
        void Assert(bool condition, string message);
        void Debug(string message);
        void Debug(bool condition, string message);
    }
}
