/*
 * Adapts the certificates IoC container interface onto two containers at once. Every registration
 * is written to Container.Current and to the Windsor container held by the service locator's
 * bootstrap. Resolution asks Windsor first and falls back to Container.Current when Windsor has no
 * component for the type. CanResolve asks only Container.Current. Registry types passed to
 * Register<T> are created and given this proxy, so their registrations reach both containers.
 */
namespace NorreRo.Core.Installers
{
    using System;
    using ISFS.Core;
    using IContainer = PRIRONOR.Certificates.Common.IoC.IContainer;
    using Castle.MicroKernel.Registration;
    using MT.CastleWindsor.Extensions;
    using PRIRONOR.Certificates.Common.IoC;

    public class ContainerProxy : IContainer
    {
        public bool CanResolve(Type parameterType)
        {
            return Container.Current.CanResolve(parameterType);
        }

        public bool CanResolve<T>()
        {
            return Container.Current.CanResolve<T>();
        }

        public void Register(Type interfaceType, Type implementationType, bool isSingleton = false)
        {
            // Container.Current receives the mapping unconditionally; only the Windsor side is
            // guarded by the name check below.
            Container.Current.Register(interfaceType, implementationType, isSingleton);

            var windsorContainer = MiracalServiceLocator.Bootstrap.WindsorContainer;
            // Windsor names a component by its implementation's full name by default. The
            // registration is skipped whenever that name already exists, so a repeated Register call
            // does not add a duplicate name.
            if (!windsorContainer.Kernel.HasComponent(implementationType.FullName))
            {
                // isSingleton selects Windsor's singleton lifestyle and otherwise transient,
                // matching the flag passed to Container.Current.
                if (isSingleton)
                    windsorContainer.Register(Component.For(interfaceType).ImplementedBy(implementationType).LifestyleSingleton());
                else
                    windsorContainer.Register(Component.For(interfaceType).ImplementedBy(implementationType).LifestyleTransient());
            }
        }

        public void Register<TInterface, TImplementation>(bool isSingleton = false) where TImplementation : TInterface
        {
            Container.Current.Register<TInterface, TImplementation>(isSingleton);

            var windsorContainer = MiracalServiceLocator.Bootstrap.WindsorContainer;
            // Same guard as the non-generic overload, keyed on the implementation's full name.
            if (!windsorContainer.Kernel.HasComponent(typeof(TImplementation).FullName))
            {
                if (isSingleton)
                    windsorContainer.Register(Component.For(typeof(TInterface)).ImplementedBy<TImplementation>().LifestyleSingleton());
                else
                    windsorContainer.Register(Component.For(typeof(TInterface)).ImplementedBy<TImplementation>().LifestyleTransient());
            }
        }

        public void Register<TInterface>(Func<TInterface> func, bool isSingleton = false)
        {
            Container.Current.Register<TInterface>(func, isSingleton);

            var windsorContainer = MiracalServiceLocator.Bootstrap.WindsorContainer;

            // This overload skips the name check applied by the other Register overloads.
            if (isSingleton)
                windsorContainer.Register(Component.For(typeof(TInterface)).UsingFactoryMethod<TInterface>(func).LifestyleSingleton());
            else
                windsorContainer.Register(Component.For(typeof(TInterface)).UsingFactoryMethod<TInterface>(func).LifestyleTransient());
        }

        public void Register<T>()
            where T : IRegistry
        {
            // The registry type needs a public parameterless constructor. It registers through
            // this proxy, so each of its mappings reaches both containers.
            var instance = Activator.CreateInstance<T>();
            instance.Register(this);
        }

        public void RegisterInstance<TInterface>(TInterface implementation)
        {
            Container.Current.RegisterInstance(implementation);

            var windsorContainer = MiracalServiceLocator.Bootstrap.WindsorContainer;
            // The guard uses the instance's runtime type name, and Windsor always holds a
            // registered instance as a singleton.
            if (!windsorContainer.Kernel.HasComponent(implementation.GetType().FullName))
                windsorContainer.Register(Component.For(typeof(TInterface)).Instance(implementation).LifestyleSingleton());
        }

        public object Resolve(Type parameterType)
        {
            var windsorContainer = MiracalServiceLocator.Bootstrap.WindsorContainer;
            // Windsor wins when it has a component for the type; a type registered only through
            // Container.Current, for example, is served from there.
            if (!windsorContainer.HasComponentFor(parameterType))
                return Container.Current.Resolve(parameterType);

            return windsorContainer.Resolve(parameterType);
        }

        public T Resolve<T>()
        {
            var windsorContainer = MiracalServiceLocator.Bootstrap.WindsorContainer;
            if (!windsorContainer.HasComponentFor<T>())
                return Container.Current.Resolve<T>();

            return windsorContainer.Resolve<T>();
        }
    }
}
