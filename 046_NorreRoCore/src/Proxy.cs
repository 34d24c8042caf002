using System;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using ISFS.Core;
using ISFS.Core.Registry;
using CommonServiceLocator;
using NorreRo.Core.Installers;
using MT.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.IoC;
using ServiceRegistry = PRIRONOR.Certificates.Common.IoC.ServiceProxyRegistry;

namespace NorreRo.Core
{
    /// <summary>
    /// Resolves services from the bootstrap's Windsor container when it has them, and otherwise
    /// from the container behind the common service locator.
    /// </summary>
    public class Proxy : IProxy
    {
        /// <summary>
        /// Singleton instance of this class.
        /// </summary>
        protected static IProxy _current;

        protected IProxyFactory _factory;

        /// <summary>
        /// Registration runs on construction, so the locator must already be set up before Current
        /// is first read.
        /// </summary>
        protected Proxy(bool loadCore = true)
        {
            ServiceLocator.Current.GetInstance<ISFS.Core.IContainer>().Register<ISFS.Core.Registry.CoreRegistry>();
            ServiceLocator.Current.GetInstance<PRIRONOR.Certificates.Common.IoC.IContainer>().Register<PRIRONOR.Certificates.Common.IoC.ServiceProxyRegistry>();
            
            if (loadCore)
            {
                ServiceLocator.Current.GetInstance<PRIRONOR.Certificates.Common.IoC.IContainer>().Register<NorreRo.Core.Installers.CoreRegistry>();
            }
        }

        /// <summary>
        /// Retrieves current instance of Proxy.
        /// </summary>
        public static IProxy Current => _current ?? (_current = new Proxy());

        /// <summary>
        /// Resolved once from the locator's container and cached.
        /// </summary>
        public IProxyFactory Factory => _factory ?? (_factory = ServiceLocator.Current.GetInstance<PRIRONOR.Certificates.Common.IoC.IContainer>().Resolve<IProxyFactory>());


        ///<summary>
        ///Register the plugin
        ///</summary>
        public void Register<T>() where T : IRegistry
        {
            ServiceLocator.Current.GetInstance<PRIRONOR.Certificates.Common.IoC.IContainer>().Register<T>();
        }


        ///<summary>
        ///Register a Global object.
        ///</summary>
        public void RegisterInstance<T>(T instance) where T: class
        {
            // Switching from Shell container to new container
            var currentContainer = MiracalServiceLocator.Bootstrap?.WindsorContainer;
            // Registers in Windsor, when there is one, unless a component named after the
            // instance's full type name already exists there; the instance then goes into the
            // locator's container too.
            if (currentContainer != null && !currentContainer.Kernel.HasComponent(instance.GetType().FullName))
            {
                currentContainer.Register(
                    Component.For<T>()
                        .Instance(instance)
                        .LifestyleSingleton()
                );
            }

            ServiceLocator.Current.GetInstance<PRIRONOR.Certificates.Common.IoC.IContainer>().RegisterInstance<T>(instance);
        }

        public T Get<T>()
        {
            // Switching from Shell container to new container
            var currentContainer = MiracalServiceLocator.Bootstrap?.WindsorContainer ?? ServiceLocator.Current.GetInstance<IWindsorContainer>();
            if (currentContainer != null && currentContainer.HasComponentFor<T>())
            {
                return currentContainer.Resolve<T>();
            }

            return ServiceLocator.Current.GetInstance<PRIRONOR.Certificates.Common.IoC.IContainer>().Resolve<T>();
        }

        public object Get(Type t)
        {
            // Switching from Shell container to new container
            var currentContainer = MiracalServiceLocator.Bootstrap?.WindsorContainer;
            if (currentContainer != null && currentContainer.HasComponentFor(t))
            {
                return currentContainer.Resolve(t);
            }

            return ServiceLocator.Current.GetInstance<PRIRONOR.Certificates.Common.IoC.IContainer>().Resolve(t);
        }
    }
}
