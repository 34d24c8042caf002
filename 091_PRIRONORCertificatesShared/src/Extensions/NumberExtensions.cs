/*
 * Numeric helpers for sample standard deviation, tolerance-based comparisons of double and decimal
 * values, digit positions within decimals, and fixed-point format strings. The comparison
 * overloads chain down to one epsilon check. Several nullable overloads treat a null as zero,
 * while AlmostEqual on two nullable doubles treats a single null as unequal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Extensions
{
    public static class NumberExtensions
    {
        /// <summary>
        /// Also serves as the bit shift to the decimal scale byte in
        /// GetLastSignificantFractionalDigitPosition and as the digit cap in FractionalTruncate.
        /// </summary>
        public const int MaxNumberOfFractionalPlaces = 16;
        public const double ComparingEpsilon = 0.000000000001;

        public static decimal StandardDeviation(this IEnumerable<decimal> values)
        {
            return values.Cast<decimal?>().StandardDeviation();
        }

        /// <summary>
        /// Computes the sample deviation with an n−1 divisor after dropping nulls; a null sequence
        /// or fewer than two values gives 0. Example: 2, 4, 4, 4, 5, 5, 7, 9 has mean 5 and squared
        /// deviations summing to 32, and 32/7 ≈ 4.571 gives about 2.138.
        /// </summary>
        public static decimal StandardDeviation(this IEnumerable<decimal?> values)
        {
            if (values == null)
                return decimal.Zero;

            var array = values.Where(value => value.HasValue).ToList();
            if (array.Count <= 1)
                return decimal.Zero;

            var sum = array.Sum();
            var count = array.Count;
            var mean = sum / count;
            var sumOfSquares =
                array.Where(value => value.HasValue)
                    .Select(value => (value - mean) * (value - mean))
                    .Sum();
            if (sumOfSquares.HasValue)
            {
                sum = sumOfSquares.Value / (array.Count - 1);
                // The square root goes through double, so the result has double precision, not
                // full decimal precision.
                return (decimal)Math.Sqrt((double)sum);
            }

            return decimal.Zero;
        }

        public static bool AlmostEqual(this double? left, double? right)
        {
            if (left == null && right == null)
                return true;
            if (left == null || right == null)
                return false;
            return AlmostEqual(left.Value, right.Value);
        }

        /// <summary>
        /// The default decimal epsilon is 1e-12 and is inclusive (&lt;=), while the double
        /// overloads use a strict &lt;. Example: 1.0000000000005 against 1 differs by 5e-13, so the
        /// result is true.
        /// </summary>
        public static bool AlmostEqual(this decimal left, decimal right, decimal? epsilon = null)
        {
            var absDelta = Math.Abs(left - right);
            return absDelta <= (epsilon ?? 0.000000000001M);
        }

        /// <summary>
        /// A null right is compared as 0, unlike the nullable pair overload, where one null gives
        /// false.
        /// </summary>
        public static bool AlmostEqual(this double left, double? right)
        {
            return AlmostEqual(left, right ?? 0);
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
        /// Two nulls count as equal; a single null is compared as 0, so null against -1 is true.
        /// </summary>
        public static bool GreaterThanOrAlmostEqual(this double? left, double? right)
        {
            if (left == null && right == null)
                return true;
            return GreaterThanOrAlmostEqual(left ?? 0, right ?? 0);
        }

        public static bool GreaterThanOrAlmostEqual(this double left, double? right)
        {
            return GreaterThanOrAlmostEqual(left, right ?? 0);
        }

        public static bool GreaterThanOrAlmostEqual(this double left, double right)
        {
            return GreaterThanOrAlmostEqual(left, right, ComparingEpsilon);
        }

        /// <summary>
        /// A value within epsilon counts as equal even when left is slightly below right.
        /// </summary>
        public static bool GreaterThanOrAlmostEqual(this double left, double right, double epsilon)
        {
            return AlmostEqual(left, right, epsilon) || left > right;
        }

        public static bool LessThanOrAlmostEqual(this double? left, double? right)
        {
            if (left == null && right == null)
                return true;
            return LessThanOrAlmostEqual(left ?? 0, right ?? 0);
        }

        public static bool LessThanOrAlmostEqual(this double left, double? right)
        {
            return LessThanOrAlmostEqual(left, right ?? 0);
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
        /// Counts integer digits with log10: 999 gives log10 ≈ 2.9996, plus 1, truncated to 3; 1000
        /// gives 4. Any absolute value below 1 gives 0.
        /// </summary>
        public static int GetDigitCountBeforeSeparator(this decimal value)
        {
            var absValue = Math.Abs(value);
            if (absValue >= 1)
            {
                return (int)(Math.Log10(decimal.ToDouble(absValue)) + 1);
            }

            return 0;
        }

        /// <summary>
        /// Multiplies the fraction by 10 until it reaches 1. Example: 12.005 leaves .005, then .05,
        /// .5 and 5, giving 3. The sign is ignored, and whole numbers give 0.
        /// </summary>
        public static int GetFirstSignificantFractionalDigitPosition(this decimal value)
        {
            value = Math.Abs(value);
            var fraction = value - decimal.Truncate(value);
            if (fraction == decimal.Zero)
                return 0;
            var position = 0;
            while (fraction < 1)
            {
                fraction *= 10;
                position++;
            }

            return position;
        }

        /// <summary>
        /// Element 3 of decimal.GetBits holds the scale in bits 16 to 23, which is the count of
        /// stored fractional digits including trailing zeros: 1.500m gives 3 and 1.5m gives 1.
        /// </summary>
        public static int GetLastSignificantFractionalDigitPosition(this decimal value)
        {
            const int scaleBitPosition = MaxNumberOfFractionalPlaces;
            var bits = decimal.GetBits(value);
            return (bits[3] >> scaleBitPosition) & 0xFF;
        }

        /// <summary>
        /// Walks the stored fractional digits and keeps the position of the last non-zero one.
        /// Example: 1.500m has fraction 0.500 and scale 3, and its digits 5, 0, 0 give 1.
        /// </summary>
        public static int GetLastSignificantNonZeroFractionalDigitPosition(this decimal value)
        {
            var fraction = GetFractionPart(value);
            var numberOfFractionalDigits = GetLastSignificantFractionalDigitPosition(fraction);
            var lastSignificantPosition = 0;
            for (var digitIndex = 0; digitIndex < numberOfFractionalDigits; digitIndex++)
            {
                fraction *= 10;
                if (decimal.Truncate(fraction) != decimal.Zero)
                {
                    lastSignificantPosition = digitIndex + 1;
                }
                fraction = GetFractionPart(fraction);
            }

            return lastSignificantPosition;
        }

        /// <summary>
        /// The int cast truncates toward zero and throws OverflowException outside the int range.
        /// GetFractionPart below keeps the sign, so -2.75 gives -0.75.
        /// </summary>
        public static int GetWholeNumber(this decimal value)
        {
            return (int)value;
        }

        public static decimal GetFractionPart(this decimal value)
        {
            return value - (int)value;
        }

        /// <summary>
        /// Truncates toward zero at the given number of digits, capped at 16. Example: 1.2399 with
        /// 2 digits becomes 123.99, truncated to 123 and divided by 100, giving 1.23. Zero or
        /// negative digits return the whole part.
        /// </summary>
        public static decimal FractionalTruncate(
            this decimal value,
            int fractionalDigits = 0)
        {
            if (fractionalDigits <= 0)
                return decimal.Truncate(value);

            fractionalDigits = Math.Min(MaxNumberOfFractionalPlaces, fractionalDigits);
            var factor = (decimal)Math.Pow(10, fractionalDigits);
            return decimal.Truncate(value * factor) / factor;
        }

        /// <summary>
        /// Uses the larger of minFractionalDigits (clamped at 0) and the stored scale. Example:
        /// 1.250m with a minimum of 1 gives "F3".
        /// </summary>
        public static string CreateFullFormatString(
            this decimal value,
            int minFractionalDigits = 0)
        {
            return $"F{Math.Max(Math.Max(0, minFractionalDigits), GetLastSignificantFractionalDigitPosition(value))}";
        }

        /// <summary>
        /// Builds the "F" specifier from fractionalDigits alone, clamping negatives to 0, so 2
        /// gives "F2".
        /// </summary>
        public static string CreateFormatString(this decimal c, int fractionalDigits)
        {
            return $"F{Math.Max(0, fractionalDigits)}";
        }
    }
}
