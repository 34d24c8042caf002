using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Common.Utils
{
    /// <summary>
    /// Each constant is how many of that unit make one millimeter. Converting divides by the
    /// source factor and multiplies by the target factor.
    /// </summary>
    [Serializable]
    public class LengthUnitConversion : UnitConversion, ILengthUnitConversion
    {
        private readonly LengthUnitOfMeasureConverter lengthUoMConverter = new LengthUnitOfMeasureConverter();
        public const decimal MiliMeter = 1m;
        public const decimal CentyMeter = 0.1m;
        public const decimal Meter = 0.001m;
        public const decimal Inch = 1m / 25.4m;
        public const decimal Foot = 1m / 304.8m;

        public Dimension Convert(Dimension dimension, string fromUnit, string toUnit)
        {
            return Dimension.CreateDimension(
                Convert(dimension.Height, fromUnit, toUnit),
                Convert(dimension.Width, fromUnit, toUnit),
                Convert(dimension.Length, fromUnit, toUnit));
        }

        public override decimal Convert(decimal value, string fromUnit, string toUnit)
        {
            if (fromUnit == toUnit)
                return value;
            return value * GetDecimalFactor(toUnit) / GetDecimalFactor(fromUnit);
        }

        public decimal Convert(decimal value, LengthUnitOfMeasure fromUnit, LengthUnit toUnit) =>
            Convert(value, lengthUoMConverter.ConvertToString(fromUnit), toUnit.GetStringValue());

        public decimal Convert(decimal value, LengthUnit fromUnit, LengthUnitOfMeasure toUnit) =>
            Convert(value, fromUnit.GetStringValue(), lengthUoMConverter.ConvertToString(toUnit));

        public decimal Convert(decimal value, LengthUnitOfMeasure fromUnit, string toUnit) =>
            Convert(value, lengthUoMConverter.ConvertToString(fromUnit), toUnit);

        public decimal Convert(decimal value, string fromUnit, LengthUnitOfMeasure toUnit) =>
            Convert(value, fromUnit, lengthUoMConverter.ConvertToString(toUnit));

        public decimal Convert(decimal value, LengthUnitOfMeasure fromUnit, LengthUnitOfMeasure toUnit) =>
            Convert(value, lengthUoMConverter.ConvertToString(fromUnit), lengthUoMConverter.ConvertToString(toUnit));

        public decimal Convert(decimal value, LengthUnit fromUnit, string toUnit) => Convert(value, fromUnit.GetStringValue(), toUnit);

        public decimal Convert(decimal value, string fromUnit, LengthUnit toUnit) => Convert(value, fromUnit, toUnit.GetStringValue());

        public decimal Convert(decimal value, LengthUnit fromUnit, LengthUnit toUnit) => Convert(value, fromUnit.GetStringValue(), toUnit.GetStringValue());

        public override double Convert(double value, string fromUnit, string toUnit)
        {
            if (fromUnit == toUnit)
                return value;
            return value * decimal.ToDouble(GetDecimalFactor(toUnit)) / decimal.ToDouble(GetDecimalFactor(fromUnit));
        }

        public double Convert(double value, LengthUnit fromUnit, string toUnit) => Convert(value, fromUnit.GetStringValue(), toUnit);

        public double Convert(double value, string fromUnit, LengthUnit toUnit) => Convert(value, fromUnit, toUnit.GetStringValue());

        public double Convert(double value, LengthUnit fromUnit, LengthUnit toUnit) => Convert(value, fromUnit.GetStringValue(), toUnit.GetStringValue());

        /// <summary>
        /// Inches and feet are imperial; a string naming no known unit yields false.
        /// </summary>
        public override bool IsImperial(string unit)
        {
            var lu = unit.ToEnumByStringValue<LengthUnit>();
            return lu == LengthUnit.Inch || lu == LengthUnit.Foot;
        }

        private decimal GetDecimalFactor(string unit)
        {
            switch ((unit ?? string.Empty).ToEnumByStringValue<LengthUnit>())
            {
                case LengthUnit.MiliMeter: return MiliMeter;
                case LengthUnit.CentyMeter: return CentyMeter;
                case LengthUnit.Meter: return Meter;
                case LengthUnit.Inch: return Inch;
                case LengthUnit.Foot: return Foot;
            }
            throw new NotImplementedException();
        }
    }
}
