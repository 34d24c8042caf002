/*
 * Registers the core services. These are a fallback clock, typed factories for specifications,
 * validators and three kinds of event dispatcher, plus those dispatchers and their subscription
 * managers. A generic notification handler and a fallback opinion overview complete the set.
 */
using System;

using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Impl;
using PRIRONOR.Certificates.DDD.Core.Application;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Windsor.Installers
{
	public class RootInstaller: SafeWindsorInstaller
	{
		/// <summary>
		/// Each of the three subscription managers is also registered as IEventSubscriptionSink, so
		/// ResolveAll of that service yields all three. Each is a singleton, so every resolution
		/// returns the same instance and its state.
		/// </summary>
		protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
		{
			if(container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			// IsFallback lets any other registration for the same service win regardless of order.
			// The AsFactory entries need Windsor's TypedFactoryFacility added to the container
			// beforehand. SubscriptionEventHandler<> closes over any notification type, so the
			// ServiceFactory's ResolveAll includes it for every notification.
			container.Register(
					Component
						.For<IMachineTimeProvider>()
						.ImplementedBy<MachineTimeProvider>()
						.LifestyleSingleton()
						.IsFallback(),
					Component
						.For<ISpecificationFactory>()
						.AsFactory(new ByNameTypedFactoryComponentSelector())
						.LifestyleSingleton(),
					Component
						.For<IModelValidatorFactory>()
						.AsFactory(),
					Component
						.For<IModelValidator>()
						.ImplementedBy<ModelValidator>()
						.LifestyleSingleton(),
					Component
						.For<IAnyEventDispatcherFactory>()
						.AsFactory(),
					Component
						.For<IAnyEventDispatcher>()
						.ImplementedBy<AnyEventDispatcher>()
						.LifestyleTransient(),
					Component
						.For<IAnyEventSubscriptionManager, IEventSubscriptionSink>()
						.ImplementedBy<AnyEventSubscriptionManager>()
						.LifestyleSingleton(),
					Component
						.For<IApplicationEventDispatcherFactory>()
						.AsFactory(),
					Component
						.For<IApplicationEventDispatcher>()
						.ImplementedBy<ApplicationEventDispatcher>()
						.LifestyleTransient(),
					Component
						.For<IApplicationEventSubscriptionManager, IEventSubscriptionSink>()
						.ImplementedBy<ApplicationEventSubscriptionManager>()
						.LifestyleSingleton(),
					Component
						.For<IDomainEventDispatcherFactory>()
						.AsFactory(),
					Component
						.For<IDomainEventDispatcher>()
						.ImplementedBy<DomainEventDispatcher>()
						.LifestyleTransient(),
					Component
						.For<IDomainEventSubscriptionManager, IEventSubscriptionSink>()
						.ImplementedBy<DomainEventSubscriptionManager>()
						.LifestyleSingleton(),
					Component
						.For(typeof(INotificationHandler<>))
						.ImplementedBy(typeof(SubscriptionEventHandler<>))
						.LifestyleTransient(),
					Component
						.For(typeof(IOpinionOverview<>))
						.ImplementedBy(typeof(OpinionOverview<>))
						.IsFallback()
						.LifestyleSingleton()
				);
		}
	}
}
