using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The maximum permissible error that a static test's indications are judged by, as the
    /// domain installer joins the tolerance service and its rounding rules.
    /// </summary>
    public class StaticToleranceTests
    {
        private static IAwiccStaticToleranceService Resolve()
        {
            // As the program's start and the AWICC module installer do: typed factories and
            // collections, the shared installer (its IDependencyProvider factory hands the rounding
            // rule sets their dependencies), then the domain.
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(new SharedInstaller(), new DomainInstaller());
            return container.Resolve<IAwiccStaticToleranceService>();
        }

        [Fact]
        public void Mpe_is_the_class_multiple_of_e_for_the_number_of_divisions()
        {
            var tolerances = Resolve();

            // 1000 g with e = 0.1 g is 10000 divisions: 0.5 e at initial verification, 1 e in service.
            Assert.Equal(0.05m, tolerances.GetTolerance("XI_0_1", "OimlInitial", 1000m, 0.1m, true, false));
            Assert.Equal(0.1m, tolerances.GetTolerance("XI_0_1", "OimlInService", 1000m, 0.1m, false, true));
            // 100 kg with e = 0.1 g is 1000000 divisions: the last row, 1.5 e.
            Assert.Equal(0.15m, tolerances.GetTolerance("XI_0_1", "OimlInitial", 100000m, 0.1m, true, false));
        }

        [Fact]
        public void No_mpe_without_a_legal_service_an_oiml_tolerance_or_an_e_value()
        {
            var tolerances = Resolve();

            Assert.Null(tolerances.GetTolerance("XI_0_1", "OimlInitial", 1000m, 0.1m, false, false));
            Assert.Null(tolerances.GetTolerance("XI_0_1", "NistAcceptance", 1000m, 0.1m, true, true));
            Assert.Null(tolerances.GetTolerance("XI_0_1", "OimlInitial", 1000m, null, true, true));
        }
    }
}
