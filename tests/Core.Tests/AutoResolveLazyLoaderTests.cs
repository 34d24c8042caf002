using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers;
using Castle.Windsor;
using NorreRo.Core.Installers;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace Core.Tests
{
    public class AutoResolveLazyLoaderTests
    {
        /// <summary>
        /// A certificate's customer model is built as the classic flow's container builds it before the
        /// registry's device fills it: empty, and no empty registry customer or device is made for it.
        /// </summary>
        [Fact]
        public void The_lazy_loader_builds_a_customer_model_without_making_registry_data()
        {
            using (var container = new WindsorContainer())
            {
                container.Register(Component.For<ILazyComponentLoader>().ImplementedBy<AutoResolveLazyLoader>());

                var customer = container.Resolve<CertificateCustomer>();

                Assert.NotNull(customer);
                Assert.False(container.Kernel.HasComponent(typeof(Device)));
                Assert.False(container.Kernel.HasComponent(typeof(Customer)));
            }
        }
    }
}
