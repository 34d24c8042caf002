/*
 * Registers the type-mapping services in a Windsor container. ITypeMapperFactory and
 * IProfileResolver have no implementation class because Windsor generates them as typed factories.
 * The other services, including the open generic ITypeMapper<,>, are singletons, so one instance
 * is shared per container, or one per closed generic type.
 */
using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.TypeMapping.AutoMapper;
using PRIRONOR.TypeMapping.Impl;

namespace PRIRONOR.TypeMapping.Windsor
{
	public class TypeMappingWindsorInstaller : SafeWindsorInstaller
    {
		protected override void DoInstall(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
		{
			if (container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			container.Register(
				Component.For<ITypeMapperFactory>()
							.AsFactory(selector: new ByNameDefaultTypedFactoryComponentSelector()),
				Component.For<IDynamicConverter>()
							.ImplementedBy<DynamicConverter>()
							.LifestyleSingleton(),
				Component.For<IAutoMapperFactory>()
							.ImplementedBy<AutoMapperFactory>()
							.LifestyleSingleton(),
				Component.For<IProfileAutoMapperFactory>()
							.ImplementedBy<ProfileAutoMapperFactory>()
							.LifestyleSingleton(),
				Component.For<ITypeMapper>()
							.ImplementedBy<TypeMapperFacade>()
							.LifestyleSingleton(),
				Component.For<IAsyncTypeMapper>()
							.ImplementedBy<AsyncTypeMapperFacade>()
							.LifestyleSingleton(),
				Component.For(typeof(ITypeMapper<,>))
							.ImplementedBy(typeof(GenericAutoTypeMapper<,>))
							.LifestyleSingleton(),
				Component.For<IProfileResolver>()
							.AsFactory()
			);
		}
	}
}
