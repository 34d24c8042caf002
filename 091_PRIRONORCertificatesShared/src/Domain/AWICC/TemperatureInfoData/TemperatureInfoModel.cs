/*
 * Holds temperature settings: a coefficient, an on-site temperature range and its unit, each
 * checked once in the constructor and read-only afterwards. The allowed range depends on the unit.
 * A unit other than Celsius or Fahrenheit is caught by the unit check, because neither range rule
 * would match it.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.AWICC.TemperatureInfoData
{
    public record TemperatureInfoModel
    {
        /// <summary>
        /// Default passes every check: coefficient 1 lies within 0..100, and range 4 lies within
        /// 0..99 for Celsius.
        /// </summary>
        public static readonly TemperatureInfoModel Default = new(1M, 4M, TemperatureUnitsOfMeasure.Celsius);

        public TemperatureInfoModel(decimal temperatureCoefficient, decimal temperatureRangeOnSite, TemperatureUnitsOfMeasure unitsOfMeasure)
        {
            TemperatureCoefficient = temperatureCoefficient
                .RequireArgument(nameof(TemperatureCoefficient))
                .GreaterOrEqualTo(0M, null)
                .LessThanOrEqualTo(100M, null);

            UnitsOfMeasure = unitsOfMeasure
                .RequireArgument(nameof(UnitsOfMeasure))
                .In(null, TemperatureUnitsOfMeasure.Celsius, TemperatureUnitsOfMeasure.Fahrenheit);

            // Only the rule for the given unit can fire: a range of 120 passes with Fahrenheit
            // (0..178) but fails with Celsius (0..99).
            TemperatureRangeOnSite = temperatureRangeOnSite
                .RequireArgument(nameof(TemperatureRangeOnSite))
                .MustNot(x => unitsOfMeasure == TemperatureUnitsOfMeasure.Celsius && (x < 0 || x > 99),
                    "Temperature range must be between 0 and 99 C")
                .MustNot(x => unitsOfMeasure == TemperatureUnitsOfMeasure.Fahrenheit && (x < 0 || x > 178),
                    "Temperature range must be between 0 and 178 F");
        }

        public decimal TemperatureCoefficient { get; }

        public decimal TemperatureRangeOnSite { get; }

        public TemperatureUnitsOfMeasure UnitsOfMeasure { get; }
    }
}
