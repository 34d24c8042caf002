namespace NorreRo.Core.Installers
{
    using System;
    using System.Collections;
    using Castle.Core;
    using Castle.MicroKernel;
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.Resolvers;
    using PRIRONOR.Certificates.Common.IoC;

	/// <summary>
	/// IoC Container lazy loader Castle.Win implementation.  IoC lazy loader is used during resolve process to parse cases such as IoC constructor injection when constructor contains IoC registered dependencies
	/// </summary>
    public class MTContainerLazyLoader : ILazyComponentLoader
    {
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="container"></param>
        public MTContainerLazyLoader(IContainer container)
        {
            Container = container;
        }

        private IContainer Container { get; }

        /// <summary>
        /// Loads the given component name during resolve process
        /// </summary>
        /// <param name="name">The component name</param>
        /// <param name="service">The service type that component need to be loaded for</param>
        /// <param name="arguments">Component arguments</param>
        /// <returns>Returns loaded registered component or null if component was not resolved/avaliable in the container</returns>
		public IRegistration Load(string name, Type service, Arguments arguments)
        {
            // Returning null lets Windsor try its other loaders or fail as usual.
            if (!Container.CanResolve(service))
                return null;

            // Each Windsor resolve delegates to the wrapped container. Transient, so Windsor
            // caches nothing and the instance lifetime is decided by the wrapped container.
            return Component.For(service).UsingFactoryMethod<object>(() => Container.Resolve(service)).Named(name).LifestyleTransient();
        }
    }
}
