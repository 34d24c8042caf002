using Castle.MicroKernel.Registration;
using Castle.Windsor;
using CommonServiceLocator;
using NorreRo.Core;
using Xunit;

namespace Core.Tests
{
    [Collection("Service locator")]
    public class ServiceLocatorTests
    {
        public interface IPart { }
        public class PartA : IPart { }
        public class PartB : IPart { }

        [Fact]
        public void The_service_locator_resolves_from_the_container_it_was_set_up_with()
        {
            using (var container = new WindsorContainer())
            {
                container.Register(Component.For<IPart>().ImplementedBy<PartA>().Named("a"),
                                   Component.For<IPart>().ImplementedBy<PartB>().Named("b"));

                WindsorServiceLocator.Setup(container);

                Assert.IsType<PartA>(ServiceLocator.Current.GetInstance<IPart>());
                Assert.IsType<PartB>(ServiceLocator.Current.GetInstance<IPart>("b"));
                Assert.Equal(2, System.Linq.Enumerable.Count(ServiceLocator.Current.GetAllInstances<IPart>()));
                Assert.Throws<ActivationException>(() => ServiceLocator.Current.GetInstance<System.IDisposable>());
            }
        }
    }
}
