/*
 * Wraps calls to a service of type T, made either synchronously or as begin-calls with a callback,
 * which can run on a given thread; failures are reported through ExceptionOccurred.
 */
using System;
using System.Threading;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.IoC
{
    public interface IProxy<T>
    {
        event EventHandler<EventArgs<Exception>> ExceptionOccurred;
        void BeginCall<TR>(Func<T, TR> serviceInvoke, Action<TR> callback, Thread callbackThread = null);
        void BeginCall(Action<T> serviceInvoke, Action complete = null, Thread callbackThread = null);
        TR Call<TR>(Func<T, TR> serviceInvoke);
        void Call(Action<T> serviceInvoke);
    }
}
