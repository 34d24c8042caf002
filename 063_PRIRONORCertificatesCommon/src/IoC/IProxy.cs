/*
 * Declares a locator that takes registries or instances, gets objects by generic or runtime type,
 * and exposes the factory for service proxies.
 */
using System;

namespace PRIRONOR.Certificates.Common.IoC
{
    public interface IProxy
    {
        IProxyFactory Factory { get; }
        void Register<T>() where T : IRegistry;
        void RegisterInstance<T>(T instance) where T : class;
        T Get<T>();
        object Get(Type t);
    }
}
