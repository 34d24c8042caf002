/*
 * Temperature data for a device site. The coefficient must lie between 0 and 100 whatever the
 * unit. The allowed upper bound for the on-site range depends on the unit: 99 for Celsius and 178
 * for Fahrenheit.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
    public class TemperatureConditions
    {
        public TemperatureConditions(decimal temperatureCoefficient, decimal temperatureRangeOnSite, TemperatureUnitsOfMeasure units)
        {
            TemperatureCoefficient = temperatureCoefficient.RequireArgument(nameof(temperatureCoefficient))
                .GreaterOrEqualTo(0)
                .LessThanOrEqualTo(100);
            Units = units;
            // For any other unit value, no case matches, so the range argument is ignored and
            // TemperatureRangeOnSite keeps its default of 0.
            switch (units)
            {
                case TemperatureUnitsOfMeasure.Celsius:
                    TemperatureRangeOnSite = temperatureRangeOnSite.RequireArgument(nameof(temperatureRangeOnSite))
                        .GreaterOrEqualTo(0)
                        .LessThanOrEqualTo(99);
                    break;
                case TemperatureUnitsOfMeasure.Fahrenheit:
                    TemperatureRangeOnSite = temperatureRangeOnSite.RequireArgument(nameof(temperatureRangeOnSite))
                        .GreaterOrEqualTo(0)
                        .LessThanOrEqualTo(178);
                    break;
            }
        }

        public TemperatureUnitsOfMeasure Units { get; }
        public decimal TemperatureCoefficient { get; }
        public decimal TemperatureRangeOnSite { get; }
    }
}
