using System;
using System.Diagnostics;

namespace Cylavel.Common
{
    public class NewLogEntryArgs: EventArgs {
        public readonly Logger.TraceLevel Severity;
        public readonly string Message;
        public NewLogEntryArgs(Logger.TraceLevel severity, string message)
        {
            Severity = severity;
            Message = message;
        }
    }
}
namespace Cylavel.Common.Logger
{
	/// <summary>
	/// A logging facility for the CYLAVEL subsystem.  API provides
	/// methods to seperate message types into one of four different 
	/// error levels.
	/// </summary>
    public class CylavelLogger: ILogger
	{
        /// <summary>
        /// fired when a new event is logged
        /// </summary>
        public event EventHandler<NewLogEntryArgs> OnNewLogEntry;

        public CylavelLogger()
        {
            Level = TraceLevel.Info;
        }

        #region ILogger Members
        /// <summary>
        /// Get/Set internal trace level
        /// </summary>
        public TraceLevel Level
        {
            get;
            set;
        }

        /// <summary>
        /// log an event with specified level
        /// </summary>
        /// <param name="level">severity Level</param>
        /// <param name="message">message to log</param>
        public void Log(TraceLevel level, string message)
        {
            // Levels outside these five cases are ignored without any output.
            switch (level)
            {
                case TraceLevel.Info: Info(message); break;
                case TraceLevel.Warning: Warning(message); break;
                case TraceLevel.Error: Error(message); break;
                case TraceLevel.Verbose: Verbose(message); break;
                case TraceLevel.Debug: Debug(message); break;
            }
        }
        /// <summary>
        /// Log an exception message as an error
        /// </summary>
        /// <param name="ex">the exception to be logged</param>
        public void Log(Exception ex)
        {
            // A null exception throws NullReferenceException here.
            string message = ex.Message;
            Error(message);
            // This raises the event even when Level filters out Error.
            fireNewLogEvent(TraceLevel.Error, message);
        }
        /// <summary>
        /// Log a Verbose message
        /// </summary>
        /// <param name="message">the message to be logged</param>
        public void Verbose(string message)
        {
            // A message passes only when Level is at or above its own level, so the order of the
            // TraceLevel values decides what shows. With the default Info, Verbose messages are
            // dropped.
            if (Level >= TraceLevel.Verbose)
            {
                // The LevelString constant is passed as the Trace category, so listeners see it
                // next to the message.
                Trace.WriteLine(message, LevelString.Verbose);
                fireNewLogEvent(TraceLevel.Verbose, message);
            }
        }

        /// <summary>
        /// Log an Informational message
        /// </summary>
        /// <param name="message">the message to be logged</param>
        public void Info(string message)
        {
            if (Level >= TraceLevel.Info)
            {
                Trace.WriteLine(message, LevelString.Info);
                fireNewLogEvent(TraceLevel.Info, message);
            }
        }

        /// <summary>
        /// Log a Warning message
        /// </summary>
        /// <param name="message">the message to be logged</param>
        public void Warning(string message)
        {
            if (Level >= TraceLevel.Warning)
            {
                Trace.WriteLine(message, LevelString.Warning);
                fireNewLogEvent(TraceLevel.Warning, message);
            }
        }
        
        /// <summary>
        /// Log an Error message
        /// </summary>
        /// <param name="message">the message to be logged</param>
        public void Error(string message)
        {
            if (Level >= TraceLevel.Error)
            {
                Trace.WriteLine(message, LevelString.Error);
                fireNewLogEvent(TraceLevel.Error, message);
            }
        }

        /// <summary>
        /// Produce assertion if contion is false
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="message"></param>
        public void Assert(bool condition, string message)
        {
            // This goes only to Trace listeners. OnNewLogEntry is not raised for assertions.
            Trace.Assert(condition, message);
        }
        /// <summary>
        /// Log debug information
        /// </summary>
        /// <param name="message"></param>
        public void Debug(string message)
        {
        }
        /// <summary>
        /// Assert debug information
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="message"></param>
        public void Debug(bool condition, string message)
        {
        }
        #endregion
        /// <summary>
        /// Each call builds new args, so every subscriber gets the level and message exactly as
        /// logged.
        /// </summary>
        private void fireNewLogEvent(TraceLevel level, string message)
        {
            EventsHelper.FireEvent(OnNewLogEntry, this, new NewLogEntryArgs(level, message));
        }

	    /// <summary>
	    /// Severity level at which messages are logged
	    /// </summary>
	    public static class LevelString
	    {
		    public const string Info = "Info";
		    public const string Warning = "Warning";
		    public const string Error = "Error";		
		    public const string Verbose = "Verbose";
            public const string Debug = "DBG";
            public const string Unknown = "??";
	    }
    }
}
