// Stand-in for OpenNETCF.Threading.NamedMutex (Smart Device Framework, Windows CE only): a named mutex over
// System.Threading.Mutex with the CE signature of WaitOne.
using System.Threading;

namespace OpenNETCF.Threading
{
    public class NamedMutex
    {
        private readonly Mutex _mutex;

        public NamedMutex(bool initiallyOwned, string name, out bool createdNew)
        {
            _mutex = new Mutex(initiallyOwned, name, out createdNew);
        }

        public bool WaitOne(int millisecondsTimeout, bool exitContext)
        {
            try
            {
                return _mutex.WaitOne(millisecondsTimeout, exitContext);
            }
            catch (AbandonedMutexException)
            {
                return true;
            }
        }

        public void ReleaseMutex() { _mutex.ReleaseMutex(); }

        public void Close() { _mutex.Close(); }
    }
}
