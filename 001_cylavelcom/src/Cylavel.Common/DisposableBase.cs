/*
 * Gives derived classes a once-only cleanup hook. Dispose runs CleanUp under a lock, marks the
 * object disposed and cancels finalization. If Dispose is never called, the finalizer runs CleanUp
 * instead and discards any exception.
 */
using System;

namespace Cylavel.Common
{
    public class DisposableBase: IDisposable
    {
        private bool m_Disposed;

        protected bool Disposed
        {
            get
            {
                lock (this) { return m_Disposed; }
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                if (!m_Disposed)
                {
                    CleanUp();

                    m_Disposed = true;
                    GC.SuppressFinalize(this);
                }
            }
        }

        protected virtual void CleanUp()
        {
        }

        ~DisposableBase()
        {
            try
            {
                CleanUp();
            }
            catch { }
        }
    }
}
