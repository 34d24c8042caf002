/*
 * Describes the temperature conditions for a test as a coefficient, an on-site temperature range
 * and its unit. The constructor checks each value, with the allowed range set by the unit. Default
 * supplies a coefficient of 1 and a range of 4 in Celsius.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.TemperatureInfoData
{
    public class TemperatureInfoModel
    {
        public static readonly TemperatureInfoModel Default =
            new TemperatureInfoModel(1, 4, TemperatureUnitsOfMeasure.Celsius);

        public TemperatureInfoModel(decimal temperatureCoefficient, decimal temperatureRangeOnSite,
            TemperatureUnitsOfMeasure unitsOfMeasure)
        {
            // The coefficient must lie within 0 to 100 inclusive.
            TemperatureCoefficient = temperatureCoefficient.RequireArgument(nameof(TemperatureCoefficient))
                .GreaterOrEqualTo(0)
                .LessThanOrEqualTo(100);
            UnitsOfMeasure = unitsOfMeasure.RequireArgument(nameof(UnitsOfMeasure))
                .In(TemperatureUnitsOfMeasure.Celsius, TemperatureUnitsOfMeasure.Fahrenheit);
            // Each MustNot predicate applies only to its own unit, so just one bound is checked;
            // for example, 120 fails in Celsius because it is above 99 but passes in Fahrenheit
            // because it is within 0 to 178.
            TemperatureRangeOnSite = temperatureRangeOnSite.RequireArgument(nameof(TemperatureRangeOnSite))
                .MustNot(
                    _ => unitsOfMeasure == TemperatureUnitsOfMeasure.Celsius && (_ < 0 || _ > 99),
                    "Temperature range must be between 0 and 99 C")
                .MustNot(
                    _ => unitsOfMeasure == TemperatureUnitsOfMeasure.Fahrenheit && (_ < 0 || _ > 178),
                    "Temperature range must be between 0 and 178 F");
        }


        public decimal TemperatureCoefficient { get; }

        public decimal TemperatureRangeOnSite { get; }

        public TemperatureUnitsOfMeasure UnitsOfMeasure { get; }
    }
}
