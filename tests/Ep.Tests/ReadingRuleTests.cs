using Castle.DynamicProxy;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Domain.Services.Eccentricity.Impl;
using PRIRONOR.Certificates.EP.Domain.Services.Repeatability.Impl;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Ep.Tests
{
    public class ReadingRuleTests
    {
        /// <summary> A collaborator the rule under test never calls. </summary>
        private sealed class NotCalled : IInterceptor
        {
            public void Intercept(IInvocation invocation) => throw new System.NotSupportedException(invocation.Method.Name);
        }

        private static T Unused<T>() where T : class => new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new NotCalled());

        [Fact]
        public void EachPlatformShapeTakesItsNumberOfEccentricityReadings()
        {
            var provider = new EccentricityReadingsProvider(Unused<PRIRONOR.Certificates.Shared.Domain.Services.Rounding.IRoundingService>(),
                new EccentricityCalculationService());

            Assert.Equal(5, provider.ProvideEccentricityReadingsCount(PlatformShape.Round));
            Assert.Equal(5, provider.ProvideEccentricityReadingsCount(PlatformShape.Rectangular));
            Assert.Equal(4, provider.ProvideEccentricityReadingsCount(PlatformShape.Triangular));
            Assert.Equal(3, provider.ProvideEccentricityReadingsCount(PlatformShape.Long));
            Assert.Throws<DomainModelException>(() => provider.ProvideEccentricityReadingsCount(PlatformShape.Custom));
        }

        [Fact]
        public void RepeatabilityPassesUpToTheRequirementRoundedAtFourDigitsAndIsNotApplicableWithoutAnAssessment()
        {
            var service = new RepeatabilityCalculationService(
                Unused<PRIRONOR.Certificates.EP.Domain.Services.Repeatability.IIndicationReadabilityService>(),
                Unused<PRIRONOR.Certificates.Shared.Domain.Services.Rounding.IDeviceInfoProvider>());
            var requirement = Numeric.Create(0.001m);

            Assert.Equal(TestResult.Passed, service.CalculateResult(Numeric.Create(0.00104m), requirement));
            Assert.Equal(TestResult.Failed, service.CalculateResult(Numeric.Create(0.00105m), requirement));
            Assert.Equal(TestResult.NA, service.CalculateResult(null, requirement));
        }
    }
}
