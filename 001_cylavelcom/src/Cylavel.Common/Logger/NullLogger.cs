/*
 * A do-nothing ILogger shared through the single Instance, for callers that must hold a logger but
 * want no output. Every logging method returns at once, the private constructor prevents other
 * instances, and Level is only stored.
 */
using System;
namespace Cylavel.Common.Logger
{
    public class NullLogger: ILogger
    {
        private static NullLogger _instance = new NullLogger();

        public static NullLogger Instance
        {
            get
            {
                return NullLogger._instance;
            }
        }

        private NullLogger()
        {
        }

        /// <summary>
        /// Handlers may subscribe, but no code here raises this event.
        /// </summary>
        public event EventHandler<NewLogEntryArgs> OnNewLogEntry;

        public TraceLevel Level { get; set; }

        public void Log(TraceLevel level, string message)
        {
        }

        public void Log(Exception ex)
        {
        }

        public void Verbose(string message)
        {
        }

        public void Info(string message)
        {
        }

        public void Warning(string message)
        {
        }

        public void Error(string message)
        {
        }

        public void Assert(bool condition, string message)
        {
        }

        public void Debug(string message)
        {
        }

        public void Debug(bool condition, string message)
        {
        }
    }
}
