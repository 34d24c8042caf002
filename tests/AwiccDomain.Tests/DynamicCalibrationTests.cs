using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The dynamic calibration result of a package tested without an eccentricity test.
    /// </summary>
    public class DynamicCalibrationTests
    {
        private static readonly CertificateTestId Id = CertificateTestId.Create(CertificateStage.AsFound.Name, "A1", 1, 1).Value;

        private static DynamicRepeatabilityTestResult Repeatability(string result, string minMax) =>
            DynamicRepeatabilityTestResult.Create(new DynamicRepeatabilityTestResultsCandidate
            {
                Result = result, MinError = -0.4m, MaxError = 0.6m, MinMaxResult = minMax
            });

        [Fact]
        public void The_calibration_takes_the_repeatability_verdict_of_a_checkweigher_and_the_observed_errors_of_a_catchweigher()
        {
            var service = new DynamicEccentricityResultsService();

            var checkweigher = DynamicCheckweigherCalibration.Create(Id);
            Assert.Equal(TestResult.NA, checkweigher.Result);
            checkweigher.CalculateCalibrationResult(Repeatability("Failed", "Passed"), Maybe<DynamicEccentricityTest>.None, service);
            Assert.Equal(TestResult.Failed, checkweigher.Result);

            var catchweigher = DynamicCatchweigherCalibration.Create(Id);
            catchweigher.CalculateCalibrationResult(Repeatability("Failed", "Passed").ObservedError, Maybe<DynamicEccentricityTest>.None, service);
            Assert.Equal((TestResult.Passed, -0.4m, 0.6m), (catchweigher.Result, catchweigher.ObservedError.Min, catchweigher.ObservedError.Max));
        }
    }
}
