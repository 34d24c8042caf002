/*
 * Wires MediatR into Windsor. It registers the mediator and request courier as singletons, the
 * ServiceFactory MediatR calls to look up handlers and behaviors, and the library's pre- and
 * post-processor pipeline behaviors as open generics.
 */
using System;
using System.Linq;

using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

using MediatR;

using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using MediatR.Pipeline;

namespace PRIRONOR.Certificates.DDD.Core.Windsor.Installers
{
	public class MediatRInstaller: SafeWindsorInstaller
	{
		protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
		{
			if(container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			container.Register(
					Component.For<IMediator>().ImplementedBy<ConcurrentMediator>().LifestyleSingleton(),
					Component.For<IRequestCourier>().ImplementedBy<MediatorRequestCourier>().LifestyleSingleton()
				);

			container.Register(
					Component
						.For<ServiceFactory>()
						.UsingFactoryMethod<ServiceFactory>(
							k => new ServiceFactory(
								type =>
								{
									// Looks for IEnumerable<> among the requested type itself and
									// its interfaces. For example,
									// IEnumerable<INotificationHandler<X>> yields
									// INotificationHandler<X>, which goes to ResolveAll so every
									// registered handler is returned; any other type goes to a
									// single Resolve.
									Type asEnumerableOn =
										type.GetInterfaces()
											.Concat(new[] { type })
											.FirstOrDefault(
												t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>));

									return asEnumerableOn != null ? k.ResolveAll(asEnumerableOn.GetGenericArguments()[0]) : k.Resolve(type);
								})
						)
				);

			// Without this behavior, registered IRequestPreProcessor<> components would never be
			// invoked.
			container.Register(Component
				.For(typeof(IPipelineBehavior<,>))
				.ImplementedBy(typeof(RequestPreProcessorBehavior<,>))
				.NamedAutomatically("PreProcessorBehavior")
			);

			container.Register(Component
				.For(typeof(IPipelineBehavior<,>))
				.ImplementedBy(typeof(RequestPostProcessorBehavior<,>)).NamedAutomatically("PostProcessorBehavior")
			);
		}
	}
}
