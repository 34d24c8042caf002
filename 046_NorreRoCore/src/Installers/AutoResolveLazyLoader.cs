namespace NorreRo.Core.Installers
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Runtime.Serialization;
    using Castle.Core;
    using Castle.MicroKernel;
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.Resolvers;

	/// <summary>
	/// Lazy load component loader resolver. Loads created dynamically components with all constructor parameters to be components
	/// </summary>
    public class AutoResolveLazyLoader : ILazyComponentLoader
    {
        /// <summary>
        /// Loads the given name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="service">The service.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
		public IRegistration Load(string name, Type service, Arguments arguments)
        {
            // Only concrete classes that are not delegates or collections, and that have at least
            // one constructor taking no value-type or string parameter, are registered. Returning
            // null leaves the request to other loaders. Data contracts (the device registry's devices
            // and customers) are data a service answers with, never components: a certificate's
            // customer and device are filled from the registry's device (LoadDsmDevice), so their
            // models are built without one here.
            if (!service.IsClass
                || service.IsDefined(typeof(DataContractAttribute), false)
                || typeof(Delegate).IsAssignableFrom(service)
                || typeof(IEnumerable).IsAssignableFrom(service)
                || !service.GetConstructors().Any(c => c.GetParameters().All(p => !p.ParameterType.IsValueType && p.ParameterType != typeof(string))))
                return null;

            // Transient, so every resolve builds a new instance.
            return Component.For(service).ImplementedBy(service).Named(name).LifestyleTransient();
        }
    }
}
