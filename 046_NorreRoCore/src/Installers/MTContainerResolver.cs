namespace NorreRo.Core.Installers
{
    using Castle.Core;
    using Castle.MicroKernel;
    using Castle.MicroKernel.Context;
    using PRIRONOR.Certificates.Common.IoC;

	/// <summary>
	/// The IoC always tried to resolve clss with no parameterless constructor as component (Ex: <code>public TestClass(string param)</code> 
	/// is not parameterless constructor) eventually the IoC will try to resolve dependency 'string'. As a result since 'string' is 
	/// not registered dependency an exception will be thrown. This class overrides this behavior by providing a subresolver to IoC container
	/// and prevent throwing exceptions when dependency can not be resolved at the IoC point of view.
	/// </summary>
    public class MTContainerResolver : ISubDependencyResolver
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="container"></param>
        public MTContainerResolver(IContainer container)
        {
            Container = container;
        }

        private IContainer Container { get; }

		/// <summary>
		/// Determins if a dependency can be resolved by this resolver
		/// </summary>
		/// <param name="context">IoC's resolving context</param>
		/// <param name="contextHandlerResolver">The IoC's handler resolver, i.e. the mechanism the IoC uses to resolve handlers of subdependecies</param>
		/// <param name="model">The model (descriptor) of the component owning the dependency</param>
		/// <param name="dependency">The dependency to resolve</param>
		/// <returns>true wether the resolver is able to resolve the dependency, false otherwise</returns>
        public bool CanResolve(CreationContext context, ISubDependencyResolver contextHandlerResolver, ComponentModel model, DependencyModel dependency)
        {
            // The decision depends only on the target type. Context, owning model and handler
            // resolver are ignored, so the same type gets the same answer for every component.
            return Container.CanResolve(dependency.TargetType); 
        }

        /// <summary>
        /// Resolves a dependency
        /// </summary>
        /// <param name="context">IoC's resolving context</param>
        /// <param name="contextHandlerResolver">The IoC's handler resolver, i.e. the mechanism the IoC uses to resolve handlers of subdependecies</param>
        /// <param name="model">The model (descriptor) of the component owning the dependency</param>
        /// <param name="dependency">The dependency to resolve</param>
        /// <returns>An instance of the service that resolve dependency</returns>
		public object Resolve(CreationContext context, ISubDependencyResolver contextHandlerResolver, ComponentModel model, DependencyModel dependency)
        {
            // Windsor calls this only after CanResolve returned true. Both must therefore keep
            // asking the wrapped container about the same type, or a dependency would be promised
            // and then fail.
            return Container.Resolve(dependency.TargetType); 
        }
    }
}
