/*
 * Immutable mass amount that pairs a decimal with an optional numeric format string and a mass
 * unit. Formatting renders the value followed directly by the unit symbol, or fills the {value}
 * and {unit} placeholders in a caller's pattern. Equality and hashing use all three fields, so the
 * same number with different format strings counts as unequal.
 */
using System;
using System.Text;

using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.Common.Application
{
    public readonly struct MassValue : IFormattable, IEquatable<MassValue>
    {
        public decimal Value { get; }

        public string ValueFormat { get; }

        public MassUnitOfMeasure UnitOfMeasure { get; }

        public MassValue(decimal value, string valueFormat, MassUnitOfMeasure unitOfMeasure)
        {
            this.Value = value;
            this.ValueFormat = valueFormat;
            this.UnitOfMeasure = unitOfMeasure;
        }

        public MassValue(decimal value, MassUnitOfMeasure unitOfMeasure)
        {
            this.Value = value;
            // An empty format makes ToString fall back to the provider's default decimal
            // formatting.
            this.ValueFormat = string.Empty;
            this.UnitOfMeasure = unitOfMeasure;
        }

        public static MassValue Create(Numeric numeric, MassUnitOfMeasure massUnitOfMeasure)
        {
            // Takes the Numeric's rounded value together with its format string, not an unrounded
            // value.
            return new MassValue(numeric.RoundedValue, numeric.Format, massUnitOfMeasure);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            var localValue = string.IsNullOrEmpty(this.ValueFormat)
                                 ? this.Value.ToString(formatProvider)
                                 : this.Value.ToString(this.ValueFormat, formatProvider);

            // Resolved before the pattern is checked, so an unsupported unit throws
            // NotSupportedException on both paths.
            var localUnitOfMeasureSymbol = UnitOfMeasureSymbol(this.UnitOfMeasure);

            if (string.IsNullOrEmpty(format))
            {
                // No separator is added: 1.5 with Kilogram gives "1.5kg".
                return localValue + localUnitOfMeasureSymbol;
            }

            // Every occurrence of each placeholder is replaced and other text is kept, so "{value}
            // {unit}" yields "1.5 kg".
            var stringBuilder = new StringBuilder(format);
            stringBuilder.Replace("{value}", localValue);
            stringBuilder.Replace("{unit}", localUnitOfMeasureSymbol);

            return stringBuilder.ToString();
        }

        private static string UnitOfMeasureSymbol(MassUnitOfMeasure unit)
        {
            return unit switch
            {
                MassUnitOfMeasure.Gram => "g",
                MassUnitOfMeasure.Kilogram => "kg",
                MassUnitOfMeasure.Pound => "lb",
                MassUnitOfMeasure.Microgram => "μg",
                MassUnitOfMeasure.Ounce => "oz",
                MassUnitOfMeasure.Carat => "ct",
                MassUnitOfMeasure.Milligram => "mg",
                MassUnitOfMeasure.MetricTon => "t",
                _ => throw new NotSupportedException($"Unsupported unit {unit}")
            };
        }

        public override bool Equals(object obj)
        {
            if (obj is MassValue other)
            {
                return Equals(other);
            }

            return false;
        }

        public bool Equals(MassValue other)
        {
            // Decimal equality ignores trailing zeros, so 1.0 and 1.00 match, but differing format
            // strings still make values unequal.
            return this.Value == other.Value && this.ValueFormat == other.ValueFormat && this.UnitOfMeasure == other.UnitOfMeasure;
        }

        public override int GetHashCode()
        {
            // Hashes the same three fields Equals compares, so equal values hash alike.
            return HashCodeHelper.GetHashCode(this.Value, this.ValueFormat, this.UnitOfMeasure);
        }

        public static bool operator ==(MassValue left, MassValue right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(MassValue left, MassValue right)
        {
            return !(left == right);
        }
    }
}
