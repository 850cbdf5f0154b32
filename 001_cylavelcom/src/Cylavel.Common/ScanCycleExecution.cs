/*
 * Declares the hooks of a scan-cycle lifecycle. Load, start, stop, pause and resume report success
 * as a bool, and each scan gets begin, execute and end calls.
 */
namespace Cylavel.Common
{
    public interface IScanCycleExecution
    {
        bool OnLoad();
        bool OnStart();
        bool OnStop();
        bool OnPause();
        bool OnResume();
        void OnFirstScan ();
        void OnScanBegin ();
        bool OnExecute   (int scanCount, double scanTime);
        void OnScanEnd   ();
    }
}
