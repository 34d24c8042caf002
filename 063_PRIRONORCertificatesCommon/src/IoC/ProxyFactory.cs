using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.IoC
{
    /// <summary>
    /// Creates proxies whose calls go to the service resolved from a container at each call, or
    /// to a given service instance.
    /// </summary>
    public class ProxyFactory : IProxyFactory
    {
        private readonly IContainer _container;

        public ProxyFactory(IContainer container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public IProxy<T> CreateProxy<T>()
        {
            return new ServiceProxy<T>(() => _container.Resolve<T>());
        }

        public IProxy<T> CreateProxy<T>(T proxy)
        {
            return new ServiceProxy<T>(() => proxy);
        }
    }

    /// <summary>
    /// A failed call raises ExceptionOccurred; a synchronous call then throws the exception on,
    /// an asynchronous one does not call its callback. A callback whose thread is the calling
    /// thread is posted to that thread's synchronization context, when it has one.
    /// </summary>
    public class ServiceProxy<T> : IProxy<T>
    {
        private readonly Func<T> _service;

        public ServiceProxy(Func<T> service)
        {
            _service = service;
        }

        public event EventHandler<EventArgs<Exception>> ExceptionOccurred;

        public TR Call<TR>(Func<T, TR> serviceInvoke)
        {
            try
            {
                return serviceInvoke(_service());
            }
            catch (Exception e)
            {
                ExceptionOccurred?.Invoke(this, new EventArgs<Exception>(e));
                throw;
            }
        }

        public void Call(Action<T> serviceInvoke)
        {
            Call(service =>
            {
                serviceInvoke(service);
                return true;
            });
        }

        public void BeginCall<TR>(Func<T, TR> serviceInvoke, Action<TR> callback, Thread callbackThread = null)
        {
            var context = callbackThread == Thread.CurrentThread ? SynchronizationContext.Current : null;
            Task.Run(() =>
            {
                TR result;
                try
                {
                    result = Call(serviceInvoke);
                }
                catch (Exception)
                {
                    return;
                }

                if (callback == null)
                {
                    return;
                }

                if (context != null)
                {
                    context.Post(_ => callback(result), null);
                }
                else
                {
                    callback(result);
                }
            });
        }

        public void BeginCall(Action<T> serviceInvoke, Action complete = null, Thread callbackThread = null)
        {
            BeginCall(service =>
            {
                serviceInvoke(service);
                return true;
            }, complete == null ? (Action<bool>)null : _ => complete(), callbackThread);
        }
    }
}
