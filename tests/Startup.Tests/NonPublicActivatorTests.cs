using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Engine.WindsorStackLifecycle;
using Xunit;

namespace Startup.Tests
{
    /// <summary> EP's models have only internal constructors; its installer builds them through this activator. </summary>
    public class NonPublicActivatorTests
    {
        public sealed class Dependency { }

        public sealed class Model
        {
            internal Model(Dependency dependency) => Dependency = dependency;

            public Dependency Dependency { get; }
        }

        [Fact]
        public void A_component_with_only_a_non_public_constructor_is_built_with_its_dependencies()
        {
            using var container = new WindsorContainer();
            container.Register(Component.For<Dependency>(), Component.For<Model>().Activator<NonPublicComponentActivator>());

            Assert.NotNull(container.Resolve<Model>().Dependency);
        }
    }
}
