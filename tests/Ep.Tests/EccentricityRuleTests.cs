using PRIRONOR.Certificates.EP.Domain.Services.Eccentricity.Impl;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Ep.Tests
{
    public class EccentricityRuleTests
    {
        private readonly EccentricityCalculationService _service = new EccentricityCalculationService();

        [Fact]
        public void ReadingPastItsToleranceFailsTheTest()
        {
            var center = Numeric.Create(200.00m);
            var deviations = new Numeric?[]
            {
                _service.CalculateDeviation(Numeric.Create(200.02m), center, false),
                _service.CalculateDeviation(Numeric.Create(199.88m), center, false),
                null
            };
            var maxDeviation = _service.CalculateMaxDeviation(deviations);

            Assert.Equal(0.12m, maxDeviation.OriginalValue);
            Assert.Equal(TestResult.Failed, _service.CalculateResult(maxDeviation, Numeric.Create(0.1m)));
            Assert.Equal(TestResult.Passed, _service.CalculateResult(Numeric.Create(0.1m), Numeric.Create(0.1m)));
            // With tare the indication is already the deviation from the centre.
            Assert.Equal(0.03m, _service.CalculateDeviation(Numeric.Create(0.03m), Numeric.Create(200m), true).OriginalValue);
        }
    }
}
