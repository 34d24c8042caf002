/*
 * Numeric helpers: wrapping Numeric values as RangedNumeric tied to a weighing range, sample
 * standard deviation, and tolerance-based comparisons for double and decimal. Decimal helpers
 * inspect digits and scale and truncate values. The double comparison overloads all funnel into
 * the three-argument forms with ComparingEpsilon. Several decimal helpers read the scale stored in
 * the decimal's bits, so trailing zeros count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared
{
	public static class NumberExtensions
	{
		/// <summary>
		/// Caps the fractional digits used by FractionalTruncate and sets the default decimal
		/// AlmostEqual tolerance of 1e-12.
		/// </summary>
		public const int MaxNumberOfFractionalPlaces = 12; // For the .NET Framework 4, the range of the Decimal type is approximately ±1.0 × 10e-28 to ±7.9 × 10e28, with 28 significant digits.
		public const double ComparingEpsilon = 1E-12;

		public static RangedNumeric WithRange(this Numeric value, WeighingRangeId rangeId = null)
		{
			return RangedNumeric.Create(value, rangeId: rangeId);
		}

		public static RangedNumeric WithRange(this RangedNumeric? value, WeighingRangeId rangeId = null)
		{
			// A null input yields a zero RangedNumeric for the range instead of throwing.
			return value != null ? WithRange(value.Value, rangeId) : new RangedNumeric(0, 0, true, rangeId);
		}

		/// <summary>
		/// Copies every value and bound, replacing only the range id.
		/// </summary>
		public static RangedNumeric WithRange(this RangedNumeric value, WeighingRangeId rangeId = null)
		{
			return new RangedNumeric(value.OriginalValue, value.RoundedValue, value.Precision, value.Format, value.IsEmpty, rangeId)
			{
				Minimum = value.Minimum,
				Maximum = value.Maximum,
				IncrementDeltaStep = value.IncrementDeltaStep,
				DecrementDeltaStep = value.DecrementDeltaStep,
			};
		}

		public static decimal StandardDeviation(this IEnumerable<decimal> values)
		{
			return StandardDeviation(values?.Cast<decimal?>());
		}

		/// <summary>
		/// Sample standard deviation, divided by n − 1. Fewer than two non-null values gives 0.
		/// Example: 1, 2, 3 has mean 2 and squared deviations summing to 2; 2 / 2 = 1, and the
		/// square root is 1. The root is taken in double.
		/// </summary>
		public static decimal StandardDeviation(this IEnumerable<decimal?> values)
		{
			if (values == null)
			{
				return decimal.Zero;
			}

			var ret = 0m;
			var valuesList = values.Where(value => value.HasValue).ToList();
			if (valuesList.Count <= 1)
			{
				return decimal.Zero;
			}

			// Null entries are left out of both the sum and the count.
			var mean = valuesList.Sum() / valuesList.Count;
			var sum = valuesList.Where(value => value != null)
				.Select(value => (value - mean) * (value - mean))
				.Sum();
			if (sum != null)
			{
				ret = sum.Value / (valuesList.Count - 1);
			}

			return (decimal)Math.Sqrt((double)ret);
		}

		/// <summary>
		/// Two nulls are equal; exactly one null is not.
		/// </summary>
		public static bool AlmostEqual(this double? left, double? right)
		{
			if (!left.HasValue && !right.HasValue)
			{
				return true;
			}

			if (!left.HasValue || !right.HasValue)
			{
				return false;
			}

			return AlmostEqual(left.Value, right.Value);
		}

		public static bool AlmostEqual(this decimal left, decimal right, decimal? epsilon = null)
		{
			// The default tolerance is 1e-12 (the scale is MaxNumberOfFractionalPlaces). The bound
			// is inclusive here, while the double version uses a strict comparison.
			return Math.Abs(left - right) <= (epsilon ?? new decimal(1, 0, 0, false, MaxNumberOfFractionalPlaces));
		}

		public static bool AlmostEqual(this double left, double? right)
		{
			// A null right side is compared as 0.
			return AlmostEqual(left, right.GetValueOrDefault());
		}

		public static bool AlmostEqual(this double left, double right)
		{
			return AlmostEqual(left, right, ComparingEpsilon);
		}

		public static bool AlmostEqual(this double left, double right, double epsilon)
		{
			return Math.Abs(left - right) < epsilon;
		}

		/// <summary>
		/// Unlike the nullable AlmostEqual, a single null side is treated as 0 here, so null
		/// compared with 0 returns true.
		/// </summary>
		public static bool GreaterThanOrAlmostEqual(this double? left, double? right)
		{
			if (!left.HasValue && !right.HasValue)
			{
				return true;
			}

			return GreaterThanOrAlmostEqual(left.GetValueOrDefault(), right.GetValueOrDefault());
		}

		public static bool GreaterThanOrAlmostEqual(this double left, double? right)
		{
			return GreaterThanOrAlmostEqual(left, right.GetValueOrDefault());
		}

		public static bool GreaterThanOrAlmostEqual(this double left, double right)
		{
			return GreaterThanOrAlmostEqual(left, right, ComparingEpsilon);
		}

		public static bool GreaterThanOrAlmostEqual(this double left, double right, double epsilon)
		{
			return AlmostEqual(left, right, epsilon) || left > right;
		}

		public static bool LessThanOrAlmostEqual(this double? left, double? right)
		{
			if (!left.HasValue && !right.HasValue)
			{
				return true;
			}

			return LessThanOrAlmostEqual(left.GetValueOrDefault(), right.GetValueOrDefault());
		}

		public static bool LessThanOrAlmostEqual(this double left, double? right)
		{
			return LessThanOrAlmostEqual(left, right.GetValueOrDefault());
		}

		public static bool LessThanOrAlmostEqual(this double left, double right)
		{
			return LessThanOrAlmostEqual(left, right, ComparingEpsilon);
		}

		public static bool LessThanOrAlmostEqual(this double left, double right, double epsilon)
		{
			return AlmostEqual(left, right, epsilon) || left < right;
		}

		/// <summary>
		/// Counts integer digits; values below 1 give 0. For 123.4, log10 is about 2.09, so the
		/// result is 3.
		/// </summary>
		public static int GetDigitCountBeforeSeparator(this decimal value)
		{
			var valueAbs = Math.Abs(value);
			return (valueAbs < 1) ? 0 : (int)(Math.Log10(decimal.ToDouble(valueAbs)) + 1);
		}

		/// <summary>
		/// Returns the position of the first non-zero fractional digit. For 0.05 the fraction is
		/// scaled by 10 to 0.5 and again to 5, giving 2. A whole number gives 0.
		/// </summary>
		public static int GetFirstSignificantFractionalDigitPosition(this decimal value)
		{
			value = Math.Abs(value);
			var valueFractionalPart = value - decimal.Truncate(value);
			if (valueFractionalPart == 0)
			{
				return 0;
			}

			var result = 0;
			while (valueFractionalPart < 1)
			{
				valueFractionalPart *= 10;
				++result;
			}

			return result;
		}

		public static int GetMaxLastSignificantFractionalDigitPosition(this decimal value, int maxPosition = MaxNumberOfFractionalPlaces)
		{
			return Math.Min(maxPosition, value.GetLastSignificantFractionalDigitPosition());
		}

		public static int GetLastSignificantFractionalDigitPosition(this decimal value)
		{
			// Bits 16–23 of the fourth element hold the decimal's scale (0–28), so 1.50m gives 2
			// and 1.5m gives 1.
			return (decimal.GetBits(value)[3] >> 16) & 0xFF;
		}

		/// <summary>
		/// Ignores trailing zeros: 1.500m has scale 3 and digits 5, 0, 0, so the result is 1.
		/// </summary>
		public static int GetLastSignificantNonZeroFractionalDigitPosition(this decimal value)
		{
			var valueFractionalPart = GetFractionPart(value);
			var numberOfFractionalDigits = valueFractionalPart.GetLastSignificantFractionalDigitPosition();
			var result = 0;
			for (var i = 0; i < numberOfFractionalDigits; ++i)
			{
				valueFractionalPart *= 10;
				if (decimal.Truncate(valueFractionalPart) != 0)
				{
					result = i + 1;
				}

				valueFractionalPart = GetFractionPart(valueFractionalPart);
			}

			return result;
		}

		public static int GetWholeNumber(this decimal value)
		{
			// Truncates toward zero and throws OverflowException outside the int range.
			return (int)value;
		}

		public static decimal GetFractionPart(this decimal value)
		{
			return value - Math.Truncate(value);
		}

		public static decimal FractionalTruncateInsignificantDigits(this decimal value)
		{
			// Truncates to the stored scale, capped at 12 fractional digits by FractionalTruncate.
			return value.FractionalTruncate(value.GetLastSignificantFractionalDigitPosition());
		}

		public static decimal FractionalTruncateToMaxPrecision(this decimal value, int fractionalDigits = MaxNumberOfFractionalPlaces)
		{
			return value.FractionalTruncate(fractionalDigits);
		}		
		
		/// <summary>
		/// Zero or negative digits truncate to a whole number; otherwise the count is capped at 12.
		/// For 1.23456m with 2 digits: 123.456 is truncated to 123, which divided by 100 gives
		/// 1.23. Throws OverflowException if value × 10^digits leaves the decimal range.
		/// </summary>
		public static decimal FractionalTruncate(this decimal value, int fractionalDigits = 0)
		{
			if (fractionalDigits <= 0)
			{
				return decimal.Truncate(value);
			}

			fractionalDigits = Math.Min(MaxNumberOfFractionalPlaces, fractionalDigits);
			var p = (decimal)Math.Pow(10, fractionalDigits);
			return decimal.Truncate(value * p) / p;
		}

		public static string CreateFullFormatString(this decimal value, int minFractionalDigits = 0)
		{
			// Uses the larger of the minimum and the stored scale, so 2.500m with minimum 1 gives
			// "F3".
			return $"F{Math.Max(Math.Max(0, minFractionalDigits), value.GetLastSignificantFractionalDigitPosition())}";
		}

		public static string CreateFormatString(this decimal a, int fractionalDigits)
		{
			// Negative digit counts clamp to "F0".
			return $"F{Math.Max(0, fractionalDigits)}";
		}
	}
}
