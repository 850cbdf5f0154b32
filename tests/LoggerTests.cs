/*
 * Checks logger filtering and tracing. It captures Trace output in a StringWriter through a
 * TextWriterTraceListener, then sends an info and an error line to a CylavelLogger set to Warning,
 * and an error to NullLogger. Only the error line must appear, formatted as "Error: message", and
 * the OnNewLogEntry event must report Error severity. The listener is removed in finally so it
 * does not capture output from later tests.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Cylavel.Common;
using Cylavel.Common.Logger;
using Xunit;
using TraceLevel = Cylavel.Common.Logger.TraceLevel;

namespace NumaView.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void CylavelLoggerTracesFromItsLevelUpAndNullLoggerNothing()
        {
            var sw = new StringWriter();
            var listener = new TextWriterTraceListener(sw);
            Trace.Listeners.Add(listener);
            try
            {
                ILogger log = new CylavelLogger { Level = TraceLevel.Warning };
                NewLogEntryArgs entry = null;
                log.OnNewLogEntry += (s, e) => entry = e;
                log.Info("numaview-info");
                log.Log(TraceLevel.Error, "numaview-error");
                NullLogger.Instance.Error("numaview-null");
                // Only lines containing the marker are compared, so other trace output written
                // meanwhile does not disturb the assert.
                Assert.Equal(new[] { "Error: numaview-error" }, sw.ToString().Split('\n').Where(l => l.Contains("numaview-")));
                Assert.Equal(TraceLevel.Error, entry.Severity);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }
    }
}
