/*
 * Wraps a system-wide named semaphore with one slot, so only one process at a time works on the
 * library. Lock tries once without waiting, and Dispose gives the slot back only if this instance
 * took it.
 */
using System;
using System.Threading;

namespace WordApp.DocProperties.Paragraph
{
    public class BulletsAndNumberingLocker : IDisposable
    {
        Semaphore crossProcessLock;
        bool locked;
        public BulletsAndNumberingLocker()
        {
            crossProcessLock = new Semaphore(1, 1, "23B1F6F0-7928-4488-8D1E-2F7A4230AAA3");
        }

        public bool Lock()
        {
            try
            {
                // A timeout of 0 returns false at once when someone else holds the slot.
                bool acquired = crossProcessLock.WaitOne(0);
                locked = locked || acquired;
                return acquired;
            }
            catch (AbandonedMutexException)
            {
                // This counts as acquired, so Dispose will release it.
                locked = true;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The lock is released if held, then the handle is closed.
                if (locked)
                {
                    locked = false;
                    crossProcessLock.Release();
                }
                crossProcessLock.Dispose();
            }
        }
    }
}
