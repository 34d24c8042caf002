/*
 * Tries to take the instance lock and reports the outcome as AcquireLockResult; holders dispose
 * it.
 */
using System;

namespace NorreRo.InstanceLock
{
  public interface IAppInstanceLock : IDisposable
  {
    AcquireLockResult AcquireLock();
  }
}
