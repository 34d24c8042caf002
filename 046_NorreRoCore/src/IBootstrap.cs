/*
 * Disposable wrapper around a Castle Windsor container that registers instances, resolves by
 * generic type or by Type, releases resolved instances and installs from an assembly.
 */
using System;
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using MT.CastleWindsor.Extensions.Util;
using PRIRONOR.Translations.Windsor;

namespace NorreRo.Core
{
    public interface IBootstrap : IDisposable
    {
        IWindsorContainer WindsorContainer { get; }
        void Register(object instance);
        void TryRegisterWithInterfaces(object instance, bool overwriteExisting = true, string overwriteComponentName = null);
        T Resolve<T>();
        void Resolve<T>(T instance);
        T TryResolve<T>()
            where T : class;

        object Resolve(Type type);
        void Release(object instance);
        void InstallFrom(Assembly assembly);
    }
}
