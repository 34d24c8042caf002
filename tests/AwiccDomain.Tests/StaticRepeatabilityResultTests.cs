using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The static repeatability result as the domain installer registers its calculations.
    /// </summary>
    public class StaticRepeatabilityResultTests
    {
        [Fact]
        public void An_indication_outside_its_tolerance_or_a_range_above_the_mpe_fails_the_test()
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(new SharedInstaller(), new DomainInstaller());
            var calculations = container.Resolve<IStaticRepeatabilityCalculationsService>();

            var errors = new[] { 0.01m, -0.02m, 0.02m };
            var range = calculations.GetRangeOfErrorFromLoad(errors, 2);
            Assert.Equal(0.04m, range);

            Assert.Equal(TestResult.Passed, calculations.GetResult(new[] { TestResult.Passed, TestResult.Warning }, range, 0.04m));
            Assert.Equal(TestResult.Failed, calculations.GetResult(new[] { TestResult.Passed, TestResult.Failed }, range, 0.04m));
            Assert.Equal(TestResult.Failed, calculations.GetResult(new[] { TestResult.Passed }, range, 0.03m));
            Assert.Equal(TestResult.Passed, calculations.GetResult(new[] { TestResult.Passed }, range, null));
        }
    }
}
