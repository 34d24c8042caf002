// Stand-in for the ISFS.Core library (not served by any registry): only the members this program calls.
using System;

namespace ISFS.Core
{
    /// <summary>A small dependency-injection container; registries register their types through it.</summary>
    public interface IContainer
    {
        bool CanResolve(Type parameterType);
        bool CanResolve<T>();
        void Register(Type interfaceType, Type implementationType, bool isSingleton = false);
        void Register<TInterface, TImplementation>(bool isSingleton = false) where TImplementation : TInterface;
        void Register<TInterface>(Func<TInterface> func, bool isSingleton = false);
        void Register<T>() where T : IContainerRegistry, new();
        void RegisterInstance<TInterface>(TInterface implementation);
        object Resolve(Type parameterType);
        T Resolve<T>();
    }

    /// <summary>A module's set of registrations.</summary>
    public interface IContainerRegistry
    {
        void Register(IContainer container);
    }
}
