/*
 * Immutable mass reading that pairs a decimal amount with an optional numeric format string and a
 * unit, and renders them as text. ToString formats the amount with the stored format, or with the
 * provider's default when that format is empty, then either appends the unit symbol or substitutes
 * both into the "{value}" and "{unit}" placeholders of a caller's template. Equality and hashing
 * use all three fields, so equal amounts with different formats are not equal.
 */
using System;
using System.Text;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.CommonUi
{
	public readonly struct MassValue : IFormattable, IEquatable<MassValue>
	{
		public decimal Value { get; }
		public string ValueFormat { get; }
		public MassUnitOfMeasure UnitOfMeasure { get; }

		public MassValue(decimal value, string valueFormat, MassUnitOfMeasure unitOfMeasure)
		{
			Value = value;
			ValueFormat = valueFormat;
			UnitOfMeasure = unitOfMeasure;
		}

		public MassValue(decimal value, MassUnitOfMeasure unitOfMeasure)
		{
			Value = value;
			ValueFormat = string.Empty;
			UnitOfMeasure = unitOfMeasure;
		}

		/// <summary>
		/// Takes the Numeric's rounded value and its format, so the displayed digits follow that
		/// rounding.
		/// </summary>
		public static MassValue Create(Numeric numeric, MassUnitOfMeasure massUnitOfMeasure)
		{
			return new MassValue(numeric.RoundedValue, numeric.Format, massUnitOfMeasure);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			var formattedValue = string.IsNullOrEmpty(ValueFormat)
				? Value.ToString(formatProvider)
				: Value.ToString(ValueFormat, formatProvider);

			var formattedUnit = UnitOfMeasureSymbol(UnitOfMeasure);

			// With no template, the number and symbol are joined without a space; for example,
			// 12.5 in Kilogram with an invariant provider gives "12.5kg".
			if(string.IsNullOrEmpty(format))
				return formattedValue + formattedUnit;

			var result = new StringBuilder(format);
			result.Replace("{value}", formattedValue);
			result.Replace("{unit}", formattedUnit);

			return result.ToString();
		}

		/// <summary>
		/// Maps each supported unit to its symbol; any other enum value throws
		/// NotSupportedException, which then escapes from ToString.
		/// </summary>
		private static string UnitOfMeasureSymbol(MassUnitOfMeasure unit)
		{
			switch (unit)
			{
				case MassUnitOfMeasure.Gram:
					return "g";
				case MassUnitOfMeasure.Kilogram:
					return "kg";
				case MassUnitOfMeasure.Pound:
					return "lb";
				case MassUnitOfMeasure.Microgram:
					return "μg";
				case MassUnitOfMeasure.Ounce:
					return "oz";
				case MassUnitOfMeasure.Carat:
					return "ct";
				case MassUnitOfMeasure.Milligram:
					return "mg";
				case MassUnitOfMeasure.Tonne:
					return "t";
				default:
					throw new NotSupportedException($"Unsupported unit {unit}");
			}
		}

		public override bool Equals(object obj)
		{
			if(!(obj is MassValue))
				return false;

			var other = (MassValue) obj;
			return Equals(other);
		}

		public bool Equals(MassValue other)
		{
			// No unit conversion is done, so 1000 g and 1 kg are not equal.
			return Value == other.Value && ValueFormat == other.ValueFormat && UnitOfMeasure == other.UnitOfMeasure;
		}

		public override int GetHashCode()
		{
			return HashCodeHelper.GetHashCode(Value, ValueFormat, UnitOfMeasure);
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
