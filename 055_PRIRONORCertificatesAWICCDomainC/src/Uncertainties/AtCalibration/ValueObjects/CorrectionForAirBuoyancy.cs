/*
 * Computes the air-buoyancy term of the uncertainty at calibration from a test load, the on-site
 * temperature range, an adjustments flag and a configuration that lists which classes take the
 * correction. CalculateU6 checks its inputs and returns zero when none of the load's classes is
 * configured. Otherwise it picks one of three results: only the MPE term when adjustments were
 * made, zero for a zero load, or a temperature-dependent factor times the load plus the MPE term.
 * The result is held as a Numeric at UncertaintyAtCalibration.CalculationPrecision and compared by
 * that value alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects
{
    public class CorrectionForAirBuoyancy : ValueObject
    {
        public Numeric Value { get; }

        private CorrectionForAirBuoyancy(decimal value) => Value = new Numeric(value, UncertaintyAtCalibration.CalculationPrecision);

        internal static CorrectionForAirBuoyancy CalculateU6(
            TestLoad testLoad,
            TemperatureRange temperatureRange,
            bool adjustmentsMade,
            IAirBouyancyConfig airBouyancyConfig)
        {
            if (testLoad == null) throw new ArgumentNullException(nameof(testLoad));
            if (temperatureRange == null) throw new ArgumentNullException(nameof(temperatureRange));
            if (airBouyancyConfig == null) throw new ArgumentNullException(nameof(airBouyancyConfig));

            var classesWithAirBouyancy = airBouyancyConfig.GetClassesWithAirBouyancyCorrection();

            // A load with no classes, or with no class in the configured set, gets zero. A single
            // matching class is enough to compute the full term.
            if (!testLoad.Classes.Any() || testLoad.Classes.All(x => !classesWithAirBouyancy.Contains(x)))
            {
                return new CorrectionForAirBuoyancy(decimal.Zero);
            }

            decimal correctionForAirBuoyancy;

            if (adjustmentsMade)
            {
                // With adjustments made, only the total MPE divided by 4√3 (about 6.928) counts.
                // For example, an MPE of 0.6928 gives 0.1.
                correctionForAirBuoyancy = testLoad.GetTotalMPE() / (4 * (decimal) Math.Sqrt(3));
            }
            else if (testLoad.Value.RoundedValue == decimal.Zero)
            {
                correctionForAirBuoyancy = decimal.Zero;
            }
            else
            {
                // This branch also adds the same MPE term, so an unadjusted non-zero load always
                // gets at least as much as an adjusted one with the same MPE.
                var bouyancyFactorFromTemperatureRange = GetBouyancyFactorFromTemperatureRange(temperatureRange);
                correctionForAirBuoyancy =
                    bouyancyFactorFromTemperatureRange * testLoad.Value.RoundedValue +
                    testLoad.GetTotalMPE() / (4 * (decimal) Math.Sqrt(3));
            }

            return new CorrectionForAirBuoyancy(correctionForAirBuoyancy);
        }

        private static decimal GetBouyancyFactorFromTemperatureRange(TemperatureRange temperatureRange)
        {
            // The Celsius range is squared as a double. For example, a 10 °C range gives tr = 100,
            // so √(0.000107 + 0.000133) ≈ 0.01549, and times 0.00015 that is about 0.0000023 per
            // unit of load.
            var tr = Math.Pow((double) GetTemperatureRangeInCelsius(temperatureRange), 2);
            return (decimal) Math.Sqrt(0.000107 + 0.00000133 * tr) * 0.00015m;
        }

        /// <summary>
        /// A Fahrenheit span is scaled by 0.5556 with no 32-degree offset, as for a temperature
        /// difference. For example, 18 °F becomes 10.0008.
        /// </summary>
        private static decimal GetTemperatureRangeInCelsius(TemperatureRange temperatureRange) =>
            temperatureRange.UnitOfMeasure == TemperatureUnitOfMeasure.Fahrenheit
                ? temperatureRange.TemperatureRangeOnSite.RoundedValue * 0.5556m
                : temperatureRange.TemperatureRangeOnSite.RoundedValue;

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }
    }
}
