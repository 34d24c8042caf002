using PRIRONOR.TD.Contracts.Devices.Enums;
using System;

namespace PRIRONOR.Certificates.Common.Utils
{
    /// <summary>
    /// Each unit has a scale and an offset relative to Celsius, and a conversion removes the source
    /// offset, applies the scale, then adds the target offset.
    /// </summary>
    [Serializable]
    public class TemperatureUnitConversion : UnitConversion, ITemperatureUnitConversion
    {
        private const decimal CelsiusFactor = 1m;
        private const decimal CelsiusZero = 0m;
        private const decimal FahrenheitFactor = 1.8m;
        private const decimal FahrenheitZero = 32m;
        private const decimal KelvinFactor = 1m;
        private const decimal KelvinZero = 273.15m;
        private static double GetFactor(string unit)
        {
            return decimal.ToDouble(GetDecimalFactor(unit));
        }

        /// <summary>
        /// A unit that matches no case, including an unrecognized string, takes the Celsius scale
        /// and offset instead of throwing.
        /// </summary>
        private static decimal GetDecimalFactor(string unit)
        {
            var tu = unit.ToEnumByStringValue<TemperatureUnit>();
            if (tu != null)
            {
                switch ((TemperatureUnit)tu)
                {
                    case TemperatureUnit.Kelvin:
                        return KelvinFactor;
                    case TemperatureUnit.Fahrenheit:
                        return FahrenheitFactor;
                    default:
                        return CelsiusFactor;
                }
            }
            else
            {
                return CelsiusFactor;
            }
        }

        private static double GetZero(string unit)
        {
            return (double)GetDecimalZero(unit);
        }

        private static decimal GetDecimalZero(string unit)
        {
            var tu = unit.ToEnumByStringValue<TemperatureUnit>();
            if (tu != null)
            {
                switch ((TemperatureUnit)tu)
                {
                    case TemperatureUnit.Kelvin:
                        return KelvinZero;
                    case TemperatureUnit.Fahrenheit:
                        return FahrenheitZero;
                    default:
                        return CelsiusZero;
                }
            }
            return CelsiusZero;
        }

        /// <summary>
        /// The source offset is removed before the value is rescaled and the target offset is added
        /// last, so the steps must stay in this order. Example: 100 °C to °F is
        /// (100 - 0) * 1.8 / 1 + 32 = 212, and 298.15 K to °C is (298.15 - 273.15) * 1 / 1 + 0 = 25.
        /// </summary>
        public override decimal Convert(decimal value, string fromUnit, string toUnit)
        {
            return (value - GetDecimalZero(fromUnit)) * GetDecimalFactor(toUnit) / GetDecimalFactor(fromUnit) + GetDecimalZero(toUnit);
        }

        public override double Convert(double value, string fromUnit, string toUnit)
        {
            return (value - GetZero(fromUnit)) * GetFactor(toUnit) / GetFactor(fromUnit) + GetZero(toUnit);
        }

        /// <summary>
        /// Only Fahrenheit is imperial, and an unrecognized unit yields false.
        /// </summary>
        public override bool IsImperial(string unit)
        {
            var tu = unit.ToEnumByStringValue<TemperatureUnit>();
            if (tu != null && (TemperatureUnit)tu == TemperatureUnit.Kelvin ||
                tu != null && (TemperatureUnit)tu == TemperatureUnit.Celsius)
            {
                return false;
            }
            else if (tu != null && (TemperatureUnit)tu == TemperatureUnit.Fahrenheit)
            {
                return true;
            }
            return false;
        }
    }
}
