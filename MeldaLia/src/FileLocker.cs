/*
 * Provides a cross-process lock built on a named system mutex. The constructor opens or creates
 * the mutex, grants the world SID full control over it, and waits for ownership; Dispose releases
 * it. A timeout is logged and then throws TimeoutException, while an abandoned mutex counts as
 * acquired. ReleaseMutex must run on the thread that owns the mutex, so Dispose belongs on the
 * same thread that constructed the lock.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace MeldaLia
{
    internal class FileLocker : IDisposable
    {
        private const string _mutexId = "{481C992E-4400-416D-B3E7-5E1CBCA5EA8A}";
        private readonly bool _hasHandle;
        private Mutex _mutex;

        private void InitMutex()
        {
            _mutex = new Mutex(false, _mutexId);
            var mSec = new MutexSecurity();
            var rule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
            mSec.AddAccessRule(rule);
            _mutex.SetAccessControl(mSec);
        }
        public FileLocker(int timeOut)
        {
            InitMutex();
            try
            {
                // A timeout of zero or less means wait forever.
                _hasHandle = _mutex.WaitOne(timeOut <= 0 ? Timeout.Infinite : timeOut, false);
                if (_hasHandle == false)
                {
                    Logging.Error("FileLocker error: Timeout waiting for exclusive access on SingleInstance");
                    _mutex.Close();
                    throw new TimeoutException("Timeout waiting for exclusive access on SingleInstance");
                }
            }
            catch (AbandonedMutexException ex)
            {
                Logging.Exception(ex);
                // WaitOne throws AbandonedMutexException when the previous owner exited without
                // releasing; ownership is still granted, so the flag is set so that Dispose will
                // release it.
                _hasHandle = true;
            }
        }

        public void Dispose()
        {
            // Dispose does nothing when ownership was never obtained.
            if (!_hasHandle || _mutex == null)
            {
                return;
            }
            _mutex.ReleaseMutex();
            _mutex.Close();
        }
    }
}
