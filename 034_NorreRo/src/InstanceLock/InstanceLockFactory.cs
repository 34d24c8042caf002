using System;
using NorreRo.Args;

namespace NorreRo.InstanceLock
{
    /// <summary>
    /// Only certificate runs get a real lock; any other run mode may start any number of instances.
    /// </summary>
    public static class InstanceLockFactory
    {
        public static IAppInstanceLock CreateLock(RunArgs runArgs)
        {
            if (runArgs == null)
            {
                throw new ArgumentNullException(nameof(runArgs));
            }

            var certificateArgs = runArgs as CertificateArgs;
            if (certificateArgs == null)
            {
                return NullInstanceLock.Instance;
            }

            // The name joins the upper-cased certificate code and device id, so each certificate
            // type and device pair allows one running instance, e.g. code "abc" and device 7 give
            // "NorreRo_ABC_7".
            var lockId = $"NorreRo_{certificateArgs.CertificateCode?.ToUpperInvariant()}_{certificateArgs.DeviceId}";
            var errorMessage = $"{certificateArgs.CertificateCode} report for this device is currently active and must be closed before another instance can be started.";
            return new SingleInstanceLock(lockId, errorMessage);
        }
    }
}
