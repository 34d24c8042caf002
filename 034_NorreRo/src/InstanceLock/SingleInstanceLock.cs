/*
 * Provides two IAppInstanceLock implementations. One always reports success. The other is backed
 * by a named system mutex, so a second process that uses the same name gets the stored error
 * message instead of the lock.
 */
using System;
using System.Threading;
using PRIRONOR.Certificates.Common;

namespace NorreRo.InstanceLock
{
    public class NullInstanceLock : IAppInstanceLock
    {
        public static readonly NullInstanceLock Instance = new NullInstanceLock();

        public void Dispose()
        {
        }

        public AcquireLockResult AcquireLock()
        {
            return AcquireLockResult.Success;
        }
    }

    public class SingleInstanceLock : IAppInstanceLock
    {
        private readonly Mutex _mutex;
        private readonly string _errorMessage;

        public SingleInstanceLock(string instanceId, string errorMessage)
        {
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException(nameof(instanceId));
            }
            
            _errorMessage = errorMessage;
            // The mutex is created without initial ownership; ownership is taken only in
            // AcquireLock.
            _mutex = new Mutex(false, instanceId);
        }

        public AcquireLockResult AcquireLock()
        {
            bool acquired;
            try
            {
                // A zero timeout makes the check non-blocking: if another holder owns the named
                // mutex, WaitOne returns false at once instead of waiting.
                acquired = _mutex.WaitOne(0, false);
            }
            catch (AbandonedMutexException)
            {
                // The previous owner ended without releasing; this thread now owns the mutex.
                acquired = true;
            }

            if (!acquired)
            {
                // On failure the message passed to the constructor is returned to the caller.
                return new AcquireLockResult(_errorMessage);
            }

            return AcquireLockResult.Success;
        }

        public void Dispose()
        {
            _mutex.Dispose();
        }
    }
}
