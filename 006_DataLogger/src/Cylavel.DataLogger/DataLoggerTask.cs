/*
 * Runs the datalog engine as a service task. TaskLoad stores the service and gets the engine,
 * TaskRun starts the engine and then blocks its calling thread, and TaskShutdown stops the engine
 * and releases that thread. TaskLoad has to run first, because doneEvent is created there.
 */
namespace Cylavel.DataLogger
{
    using System.Threading;
    using Cylavel.Common;

    public class DataLoggerTask : DisposableBase, ICylavelTask
    {
        ICylavelService service;
        DatalogEngine engine;

        AutoResetEvent doneEvent;

        #region ICylavelTask Members
        public void TaskLoad(string[] args, ICylavelService service)
        {
            this.service = service;

            engine = DatalogEngine.GetInstance(this.service);
            doneEvent = new AutoResetEvent(false);
        }

        public void TaskInitialize()
        {
            
        }

        public void TaskRun()
        {
            if (engine != null)
            {
                engine.Start();
            }

            // Waits in 30-second slices until TaskShutdown sets doneEvent; the empty body just
            // waits again after each timeout.
            while (!doneEvent.WaitOne(30000, false))
            {
            }
        }

        public void TaskShutdown()
        {
            if (engine != null)
            {
                engine.Stop();
            }
            // This is set after Stop returns, so TaskRun only returns once the engine has been
            // stopped.
            doneEvent.Set();
        }
        #endregion

        /// <summary>
        /// Writes total and free physical and virtual RAM to the debug log with digit grouping,
        /// such as 1234567 shown as "1,234,567".
        /// </summary>
        private void logProcessInfo()
        {
            var totalPhysicalRam = service.Platform.GetTotalPhysicalRam();
            var freePhysicalRam = service.Platform.GetFreePhysicalRam();
            service.Logger.Debug(
                string.Format(
                    "Application.Datalogger => PRAM: Total[{0}], Free[{1}]",
                    totalPhysicalRam.ToString("#,##0"),
                    freePhysicalRam.ToString("#,##0")));

            var totalVirtualRam = service.Platform.GetTotalVirtualRam();
            var freeVirtualRam = service.Platform.GetFreeVirtualRam();
            service.Logger.Debug(
                string.Format(
                    "Application.Datalogger => VRAM: Total[{0}], Free[{1}]",
                    totalVirtualRam.ToString("#,##0"),
                    freeVirtualRam.ToString("#,##0")));
        }
    }
}
