/*
 * Registers the type-mapping services in a Castle Windsor container: two typed factories generated
 * by Windsor, plus singleton implementations for the converter, the AutoMapper factories, the
 * mapper facade and an open generic mapper.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.TypeMapping.Impl;
using PRIRONOR.TypeMapping.AutoMapper;

namespace PRIRONOR.TypeMapping.Windsor
{
    public class TypeMappingWindsorInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // Both AsFactory registrations need the typed factory facility added to the container
            // first. The ITypeMapperFactory one resolves components through
            // ByNameDefaultTypedFactoryComponentSelector. The open generic ITypeMapper<,> gives
            // one singleton for each closed pair of types.
            container.Register(
                Component.For<ITypeMapperFactory>().AsFactory(new ByNameDefaultTypedFactoryComponentSelector()),
                Component.For<IDynamicConverter>().ImplementedBy<DynamicConverter>().LifestyleSingleton(),
                Component.For<IAutoMapperFactory>().ImplementedBy<AutoMapperFactory>().LifestyleSingleton(),
                Component.For<IProfileAutoMapperFactory>().ImplementedBy<ProfileAutoMapperFactory>().LifestyleSingleton(),
                Component.For<ITypeMapper>().ImplementedBy<TypeMapperFacade>().LifestyleSingleton(),
                Component.For(typeof(ITypeMapper<,>)).ImplementedBy(typeof(GenericAutoTypeMapper<,>)).LifestyleSingleton(),
                Component.For<IProfileResolver>().AsFactory()
            );
        }
    }
}
