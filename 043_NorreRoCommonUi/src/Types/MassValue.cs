/*
 * Holds an immutable mass as a decimal, an optional numeric format string and a unit, and turns it
 * into display text. Create copies the rounded value and format from a Numeric. ToString formats
 * the value, then appends or substitutes the unit symbol. Equality compares all three fields, so
 * equal amounts with different formats or units are unequal.
 */
using System;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.CommonUi.Types
{
    public readonly struct MassValue : IFormattable, IEquatable<MassValue>
    {
        public decimal Value { get; }

        /// <summary>
        /// Format to show the mass. For example, "F4" for 4 decimal places.
        /// </summary>
        public string ValueFormat { get; }

        public MassUnitOfMeasure UnitOfMeasure { get; }

        public MassValue(decimal value, string valueFormat, MassUnitOfMeasure unitOfMeasure)
        {
            Value = value;
            ValueFormat = valueFormat;
            UnitOfMeasure = unitOfMeasure;
        }

        /// <summary>
        /// Sets ValueFormat to empty, so ToString uses the default decimal formatting.
        /// </summary>
        public MassValue(decimal value, MassUnitOfMeasure unitOfMeasure)
        {
            Value = value;
            ValueFormat = string.Empty;
            UnitOfMeasure = unitOfMeasure;
        }

        public static MassValue Create(
            PRIRONOR.Certificates.Shared.Types.Numeric numeric,
            MassUnitOfMeasure massUnitOfMeasure)
        {
            return new(
                value: numeric.RoundedValue,
                valueFormat: numeric.Format,
                unitOfMeasure: massUnitOfMeasure);
        }

        /// <summary>
        /// Return the formatted string like 0.12345g or, with custom formatting
        /// like ValueCell: {value} Unit: {unit}, with {value} replaced with the formatted Value and {unit} with the unit symbol.
        /// </summary>
        /// <param name="format">Custom formatting</param>
        /// <param name="formatProvider">Format provider</param>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // A null or empty ValueFormat uses decimal's general formatting. For example, 0.12345
            // with "F2" gives "0.12" under an invariant culture.
            string valueString = string.IsNullOrEmpty(this.ValueFormat) ?
                this.Value.ToString(formatProvider) : // format with default format
                this.Value.ToString(this.ValueFormat, formatProvider); // format with value format

            string unitString = UnitOfMeasureSymbol(this.UnitOfMeasure);

            // Without a custom format, the symbol is appended with no space, so 12.5 grams gives
            // "12.5g".
            if (string.IsNullOrEmpty(format))
            {
                // use default format
                return valueString + unitString;
            }

            // format with custom formatting
            System.Text.StringBuilder sb = new(format);
            // Placeholders are plain text replacements: every occurrence is replaced and other
            // text is kept. For example, "Mass: {value} {unit}" with 2 kilograms gives "Mass: 2
            // kg".
            sb.Replace("{value}", valueString);
            sb.Replace("{unit}", unitString);
            return sb.ToString();
        }

        /// <summary>
        /// Any unit not listed, such as an undefined enum value, throws NotSupportedException, and
        /// that exception passes out of ToString.
        /// </summary>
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
                MassUnitOfMeasure.Ton => "t",
                _ => throw new NotSupportedException($"Unsupported unit {unit}"),
            };
        }

        public override bool Equals(object obj)
        {
            return obj is MassValue value && Equals(value);
        }

        public bool Equals(MassValue other)
        {
            // Decimal equality ignores trailing zeros, so 1.0 equals 1.00. The ValueFormat strings
            // are compared ordinally, so a null format and an empty format are unequal.
            return Value == other.Value &&
                   ValueFormat == other.ValueFormat &&
                   UnitOfMeasure == other.UnitOfMeasure;
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.GetHashCode<decimal, string, MassUnitOfMeasure>(Value, ValueFormat, UnitOfMeasure);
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
