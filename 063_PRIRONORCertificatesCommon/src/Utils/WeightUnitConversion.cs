/*
 * Converts masses between units using factors that say how many of a unit make one gram, so the
 * result is the value times the target factor divided by the source factor. Overloads taking
 * WeightUnit turn it into a string with GetStringValue, and those taking MassUnitOfMeasure turn it
 * into a string through the held converter, so every call ends in one of the two string overloads.
 * The double overloads use the same decimal factors converted to double. A unit string that
 * matches no handled member makes the factor lookup throw NotImplementedException, unless both
 * strings are equal.
 */
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using System;

namespace PRIRONOR.Certificates.Common.Utils
{
    [Serializable]
    public class WeightUnitConversion : UnitConversion, IWeightUnitConversion, IDenominatorConverter
    {
        /// <summary>
        /// Used only by the MassUnitOfMeasure overloads to get the unit string; each instance
        /// creates its own.
        /// </summary>
        private readonly MassUnitOfMeasureConverter massUoMConverter = new MassUnitOfMeasureConverter();
        /// <summary>
        /// Factors are units per gram: one gram is about 0.0022 pounds, 1000 milligrams or 0.001
        /// kilograms.
        /// </summary>
        public const decimal Pound = 1m / 453.59237m;
        public const decimal Gram = 1.0m;
        public const decimal MicroGram = 1000000m;
        public const decimal NanoGram = 1000000000m;
        public const decimal Ounce = 1m / 28.349523125m;
        public const decimal Carat = 5m;
        public const decimal MilliGram = 1000m;
        public const decimal Ton = 0.000001m;
        public const decimal KilloGram = 0.001m;
        public const decimal ShortTon = 0.00000110231131m;
        public const decimal LongTon = 0.000000984206528m;

        public override decimal Convert(decimal value, string fromUnit, string toUnit)
        {
            // Identical strings return the value untouched without any factor lookup, so even
            // unknown units pass here; the comparison is ordinal and case-sensitive. Example:
            // milligrams to kilograms gives 2500 * 0.001 / 1000 = 0.0025.
            if (fromUnit == toUnit)
                return value;
            else
                return value * GetDecimalFactor(toUnit) / GetDecimalFactor(fromUnit);
        }
        /// <summary>
        /// The MassUnitOfMeasure is turned into its string, and the call resolves to the
        /// WeightUnit/string overload, which converts the other side too.
        /// </summary>
        public decimal Convert(decimal value, WeightUnit fromUnit, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure toUnit)
        {
            return Convert(value, fromUnit, this.massUoMConverter.ConvertToString(toUnit));
        }

        public decimal Convert(decimal value, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure fromUnit, WeightUnit toUnit)
        {
            return Convert(value, this.massUoMConverter.ConvertToString(fromUnit), toUnit);
        }

        public decimal Convert(decimal value, string fromUnit, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure toUnit)
        {
            return Convert(value, fromUnit, this.massUoMConverter.ConvertToString(toUnit));
        }

        public decimal Convert(decimal value, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure fromUnit, string toUnit)
        {
            return Convert(value, this.massUoMConverter.ConvertToString(fromUnit), toUnit);
        }

        public decimal Convert(decimal value, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure fromUnit, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure toUnit)
        {
            return Convert(value, this.massUoMConverter.ConvertToString(fromUnit), this.massUoMConverter.ConvertToString(toUnit));
        }

        public decimal Convert(decimal value, string fromUnit, WeightUnit toUnit)
        {
            return Convert(value, fromUnit, toUnit.GetStringValue());
        }

        public decimal Convert(decimal value, WeightUnit fromUnit, WeightUnit toUnit)
        {
            return Convert(value, fromUnit.GetStringValue(), toUnit.GetStringValue());
        }
        
        public decimal Convert(decimal value, WeightUnit fromUnit, string toUnit)
        {
            return Convert(value, fromUnit.GetStringValue(), toUnit);
        }

        public override double Convert(double value, string fromUnit, string toUnit)
        {
            // Same short-circuit and formula as the decimal version, but the factors lose
            // precision when converted to double, so results can differ slightly from the decimal
            // path.
            if (fromUnit == toUnit)
                return value;
            else
                return value * GetFactor(toUnit) / GetFactor(fromUnit);
        }


        public double Convert(double value, string fromUnit, WeightUnit toUnit)
        {
            return Convert(value, fromUnit, toUnit.GetStringValue());
        }

        public double Convert(double value, WeightUnit fromUnit, WeightUnit toUnit)
        {
            return Convert(value, fromUnit.GetStringValue(), toUnit.GetStringValue());
        }

        public double Convert(double value, WeightUnit fromUnit, string toUnit)
        {
            return Convert(value, fromUnit.GetStringValue(), toUnit);
        }

        public override bool IsImperial(string unit)
        {
            var wu = unit.ToEnumByStringValue<WeightUnit>();
            // && binds tighter than ||, so each null check pairs with its own comparison; only
            // Pound, Carat and Ounce give true, and an unresolved string gives false.
            if (wu != null && (WeightUnit)wu == WeightUnit.Pound ||
                wu != null && (WeightUnit)wu == WeightUnit.Carat ||
                wu != null && (WeightUnit)wu == WeightUnit.Ounce)
                return true;
            return false;
        }
        public bool IsImperial(WeightUnit unit)
        {
            // This overload lists the metric members and returns true for any other member, so the
            // tsh and tlg tons count as imperial here but not in the string version.
            if (unit == WeightUnit.Gram ||
                unit == WeightUnit.KilloGram ||
                unit == WeightUnit.MicroGram ||
                unit == WeightUnit.MilliGram ||
                unit == WeightUnit.NanoGram ||
                unit == WeightUnit.Ton)
                return false;
            return true;
        }
        private double GetFactor(string unit)
        {
            return decimal.ToDouble(this.GetDecimalFactor(unit));
        }

        private decimal GetDecimalFactor(string unit)
        {
            // A null unit is replaced by an empty string before parsing, and the resolved member
            // picks its constant.
            var wu = (unit ?? string.Empty).ToEnumByStringValue<WeightUnit>();
            if (wu != null)
            {
                switch ((WeightUnit)wu)
                {
                    case WeightUnit.Pound:
                        return Pound;
                    case WeightUnit.MicroGram:
                        return MicroGram;
                    case WeightUnit.Ounce:
                        return Ounce;
                    case WeightUnit.Carat:
                        return Carat;
                    case WeightUnit.MilliGram:
                        return MilliGram;
                    case WeightUnit.Ton:
                        return Ton;
                    case WeightUnit.KilloGram:
                        return KilloGram;
                    case WeightUnit.NanoGram:
                        return NanoGram;
                    case WeightUnit.Gram:
                        return Gram;
                    case WeightUnit.tsh:
                        return ShortTon;
                    case WeightUnit.tlg:
                        return LongTon;
                }
            }
            // Reached when the string resolves to no member, or to a member that no case handles.
            throw new NotImplementedException();
        }
    }
}
