using System.Collections.Generic;
using PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Contracts.Common;
using Xunit;

namespace Models.Tests
{
    /// <summary>
    /// ACC: the calibration and measurement capability (CMC) of a test load, as the certificate
    /// initializes it from the service provider's CMC list.
    /// </summary>
    public class AccCmcTests
    {
        private static readonly WeightEquipment[] NoWeights = new WeightEquipment[0];

        private class Provider : ICmcDataProvider
        {
            private readonly IList<CalibrationAndMeasurementCapabilityContract> _list;
            public Provider(params CalibrationAndMeasurementCapabilityContract[] list) { _list = list; }
            public IList<CalibrationAndMeasurementCapabilityContract> GetCalibrationAndMeasurementCapabilities(string location, string provider) => _list;
        }

        private static CalibrationAndMeasurementCapabilityContract Band(decimal from, decimal? to, string unit = "kg") =>
            new CalibrationAndMeasurementCapabilityContract
            {
                TestLoadMoreThanValue = from, UnitOfMeasureMoreThan = unit,
                TestLoadLessThanOrEqualValue = to, UnitOfMeasureLessThanOrEqual = unit,
            };

        private static CalibrationAndMeasurementCapabilityContract Step(decimal from, decimal? to, decimal step, string unit = "kg")
        {
            var band = Band(from, to, unit);
            band.StepValue = step;
            band.StepUnitOfMeasure = unit;
            return band;
        }

        private static CalibrationAndMeasurementCapabilityContract Interpolation(decimal from, decimal to, decimal v1, decimal v2)
        {
            var band = Band(from, to);
            band.InterpolationValue1 = v1; band.InterpolationUnitOfMeasure1 = "kg";
            band.InterpolationValue2 = v2; band.InterpolationUnitOfMeasure2 = "kg";
            return band;
        }

        private static CalibrationAndMeasurementCapabilities Init(params CalibrationAndMeasurementCapabilityContract[] bands) =>
            CalibrationAndMeasurementCapabilities.Initialize(new Provider(bands), "SP", "LOC", "kg", true);

        [Fact]
        public void Cmc_comes_from_the_band_holding_the_load()
        {
            var cmc = Init(Step(0, 10, 0.5m), Interpolation(10, 100, 1m, 3m));

            Assert.True(cmc.CmcDefined);
            Assert.Equal(0.5m, cmc.GetCmcValue(10, NoWeights, false));   // upper limit belongs to the band
            Assert.Equal(2m, cmc.GetCmcValue(55, NoWeights, false));     // straight line from 1 at 10 to 3 at 100
            Assert.Equal(decimal.MinValue, cmc.GetCmcValue(150, NoWeights, false)); // no band: no CMC
            Assert.Equal(100m, cmc.GetMaxAllowableTestLoadValue(false));
        }

        [Fact]
        public void Band_of_the_selected_weight_set_wins_over_the_general_band()
        {
            var general = Step(0, 100, 0.5m);
            var forF1 = Step(0, 100, 0.2m);
            forF1.WeightSetType = "OIML";
            forF1.WeightSetClass = "F1";
            var cmc = Init(general, forF1);

            var weights = new[] { new WeightEquipment { WeightSetType = "OIML", Class = "F1" } };
            Assert.Equal(0.2m, cmc.GetCmcValue(50, weights, false));
            Assert.Equal(0.5m, cmc.GetCmcValue(50, new[] { new WeightEquipment { WeightSetType = "OIML", Class = "M1" } }, false));
        }

        [Fact]
        public void Band_in_grams_is_read_in_the_device_unit()
        {
            var cmc = Init(Step(0, 10000, 500m, "g"));

            Assert.Equal(0.5m, cmc.GetCmcValue(5, NoWeights, false));
            Assert.Equal(decimal.MinValue, cmc.GetCmcValue(11, NoWeights, false));
        }

        [Fact]
        public void Without_accreditation_there_is_no_cmc()
        {
            var cmc = CalibrationAndMeasurementCapabilities.Initialize(new Provider(Step(0, 10, 0.5m)), "SP", "LOC", "kg", false);

            Assert.False(cmc.CmcDefined);
            Assert.Equal(decimal.MinValue, cmc.GetCmcValue(5, NoWeights, false));
        }

        [Fact]
        public void Step_value_wins_over_linear_values()
        {
            var band = Step(0, 10, 0.5m);
            band.LinearInterceptValue = 1m;
            band.LinearInterceptUnitOfMeasure = "kg";
            band.LinearSlopeValue = 1m;

            Assert.Equal(0.5m, CalculatorDispatcher.GetCalculator(band).Calculate(band, 5));
        }
    }
}
