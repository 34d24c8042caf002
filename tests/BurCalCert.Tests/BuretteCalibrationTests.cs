using System.Linq;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.Shared.Enums;
using Xunit;

namespace BurCalCert.Tests
{
    /// <summary>
    /// The burette calibration job: six measurement groups (reference burette, then series burette,
    /// at 10, 50 and 100 % of the nominal volume) are weighed in turn; the calculations come when
    /// all six have succeeded.
    /// </summary>
    public class BuretteCalibrationTests
    {
        private static readonly UncertaintyValuePerVolume Uncertainty = new(2m, 2m, 2m);
        private static readonly CertifiedVolumes Certified = new(1m, 5m, 10m);

        private static SetBuretteMeasurementsCandidate Weighings(BuretteCalibrationType type, BuretteCalibrationCategory at, decimal value)
            => new(Uncertainty, Certified, at, type,
                Enumerable.Range(1, BuretteMeasurementsGroup.GetMeasurementsCountByCategory(at))
                    .Select(i => new BuretteMeasurementCandidate(i, value)).ToArray());

        private static BuretteCalibrationAggregate Calibrate(decimal seriesFactor)
        {
            var calibration = BuretteCalibrationAggregate.Create(BuretteVolume.ML10).Value;
            foreach (var type in new[] { BuretteCalibrationType.RefBurette, BuretteCalibrationType.SeriesBurette })
            {
                foreach (var (at, volume) in new[] { (BuretteCalibrationCategory.WeightAt10, 1m), (BuretteCalibrationCategory.WeightAt50, 5m), (BuretteCalibrationCategory.WeightAt100, 10m) })
                {
                    Assert.True(calibration.MoveToNextState().IsSuccess);
                    var factor = type == BuretteCalibrationType.SeriesBurette ? seriesFactor : 1m;
                    Assert.True(calibration.SetMeasurementsGroup(Weighings(type, at, volume * factor)).IsSuccess);
                }
            }

            return calibration;
        }

        [Fact]
        public void SeriesBuretteDispensingTooLittleFailsTheSystematicError()
        {
            var calculations = Calibrate(0.9m).Calculations.Value;

            Assert.Equal(0.5m, calculations.WeightAt50.SystematicError.Error.OriginalValue);
            Assert.Equal(TestResult.Failed, calculations.WeightAt50.SystematicError.Result);
        }

        [Fact]
        public void MeasurementsCannotBeSetBeforeTheGroupWaitsForResults()
        {
            var calibration = BuretteCalibrationAggregate.Create(BuretteVolume.ML10).Value;

            var result = calibration.SetMeasurementsGroup(Weighings(BuretteCalibrationType.RefBurette, BuretteCalibrationCategory.WeightAt10, 1m));

            Assert.True(result.IsFailure);
            Assert.False(calibration.MeasurementGroups.First().IsSucceeded);
        }

        [Fact]
        public void RestartingAFinishedGroupDropsTheCalculations()
        {
            var calibration = Calibrate(1m);

            Assert.True(calibration.RestartLastCalibration().IsSuccess);

            Assert.True(calibration.Calculations.HasNoValue);
            Assert.False(calibration.MeasurementGroups.Last().IsSucceeded);
        }
    }
}
