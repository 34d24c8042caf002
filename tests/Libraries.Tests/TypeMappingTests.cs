using AutoMapper;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.TypeMapping;
using PRIRONOR.TypeMapping.Windsor;
using PRIRONOR.ValueMap.Windsor;
using Xunit;

namespace Libraries.Tests
{
    public class TypeMappingTests
    {
        public class Source { public string Name { get; set; } }
        public class Target { public string Name { get; set; } }

        private class SourceProfile : Profile
        {
            public SourceProfile() { CreateMap<Source, Target>(); }
        }

        private class UpperMapper : ITypeMapper<Source, Target>
        {
            public Target Map(Source source) => new Target { Name = source.Name.ToUpperInvariant() };
            public Target Map(Source source, Target initial) => Map(source);
        }

        // Joined as Bootstrap (034) and CoreInstaller (046) join it.
        private static WindsorContainer CreateContainer()
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Register(Component.For<Profile>().ImplementedBy<SourceProfile>().LifestyleSingleton());
            container.EnableTypeMapping().Install(FromAssemblyOrdered.Containing<TypeMappingWindsorInstaller>());
            return container;
        }

        [Fact]
        public void TypeMapper_maps_through_the_registered_profiles()
        {
            using var container = CreateContainer();

            var target = container.Resolve<ITypeMapper>().Map<Source, Target>(new Source { Name = "kg" });

            Assert.Equal("kg", target.Name);
        }

        [Fact]
        public void Registered_custom_mapper_wins_and_is_found_by_name()
        {
            using var container = CreateContainer();
            container.Register(Component.For<ITypeMapper<Source, Target>>().ImplementedBy<UpperMapper>().Named("upper"));

            var byFacade = container.Resolve<ITypeMapper>().Map<Source, Target>(new Source { Name = "kg" });
            var byName = container.Resolve<IDynamicConverter>().MapUsingMapper<Source, Target>("upper")(new Source { Name = "lb" });

            Assert.Equal("KG", byFacade.Name);
            Assert.Equal("LB", byName.Name);
        }

        [Fact]
        public async System.Threading.Tasks.Task Async_mapper_falls_back_to_the_sync_custom_mapper()
        {
            using var container = CreateContainer();
            container.Register(Component.For<ITypeMapper<Source, Target>>().ImplementedBy<UpperMapper>());

            var target = await container.Resolve<IAsyncTypeMapper>()
                .MapAsync<Source, Target>(new Source { Name = "g" }, System.Threading.CancellationToken.None);

            Assert.Equal("G", target.Name);
        }
    }
}
