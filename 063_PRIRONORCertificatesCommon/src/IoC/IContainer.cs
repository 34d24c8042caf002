/*
 * Declares a dependency container that registers a type by interface and implementation, by
 * factory function or as a ready instance, optionally as a singleton, and later resolves it by
 * type.
 */
using System;

namespace PRIRONOR.Certificates.Common.IoC
{
    public interface IContainer
    {
        bool CanResolve(Type parameterType);
        bool CanResolve<T>();
        void Register(Type interfaceType, Type implementationType, bool isSingleton = false);
        void Register<TInterface, TImplementation>(bool isSingleton = false) where TImplementation : TInterface;
        void Register<TInterface>(Func<TInterface> func, bool isSingleton = false);
        /// <summary>
        /// Takes a registry type whose Register(IContainer) method can add more registrations.
        /// </summary>
        void Register<T>() where T : IRegistry;
        void RegisterInstance<TInterface>(TInterface implementation);
        object Resolve(Type parameterType);
        T Resolve<T>();
    }
}
