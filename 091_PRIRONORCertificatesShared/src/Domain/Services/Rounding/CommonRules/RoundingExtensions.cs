using System;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules
{
    public static class RoundingExtensions
    {
        /// <summary>
        /// Round an amount to the number of digits that factor in repeatability     
        /// </summary>
        public static decimal RoundIncludeLastRepeatabilityDigit(this decimal value, decimal readability) =>
            Math.Round(value / readability, MidpointRounding.AwayFromZero) * readability;
        
        /// <summary>
        /// Round both left and right to their lowest precision and compare if left is less than right
        /// </summary>
        public static bool RoundedLessThan(this decimal l, decimal r)
        {
            // Exactly equal values return false early, before any rounding.
            if (l == r) return false;
            var leftPos = l.GetLastSignificantFractionalDigitPosition();
            var rightPos = r.GetLastSignificantFractionalDigitPosition();
            // Both values are rounded to the smaller of the two positions, that is, the coarser
            // precision. With positions 2 and 1, 1.25 becomes 1.3 and so is not less than 1.3.
            var rounder = Math.Min(leftPos, rightPos);
            var roundedL = l.RoundToPrecision(rounder);
            var roundedR = r.RoundToPrecision(rounder);
            return roundedL < roundedR;
        }
        
        /// <summary>
        /// Round both left and right to the given precision and determine if they're equal
        /// </summary>
        public static bool RoundedAlmostEqualWithPrecision(this decimal l, decimal r, int precision)
        {
            // The precision comes from the caller, not from the digits of either operand.
            if (l == r) return true;
            var roundedL = l.RoundToPrecision(precision);
            var roundedR = r.RoundToPrecision(precision);
            return roundedL == roundedR;
        }
        
        /// <summary>
        /// Round both left and right to their lowest precision and compare if left is less than or equal to right
        /// </summary>
        public static bool RoundedLessThanOrAlmostEqual(this decimal l, decimal r)
        {
            // Exactly equal values return true early.
            if (l == r) return true;
            var leftPos = l.GetLastSignificantFractionalDigitPosition();
            var rightPos = r.GetLastSignificantFractionalDigitPosition();
            var rounder = Math.Min(leftPos, rightPos);
            var roundedL = l.RoundToPrecision(rounder);
            var roundedR = r.RoundToPrecision(rounder);
            return roundedL <= roundedR;
        }
        
        /// <summary>
        /// Round both left and right to their lowest precision and compare if they are equal
        /// </summary>
        public static bool RoundedAlmostEqual(this decimal l, decimal r)
        {
            if (l == r) return true;
            var leftPos = l.GetLastSignificantFractionalDigitPosition();
            var rightPos = r.GetLastSignificantFractionalDigitPosition();
            // The same coarser-precision rounding as RoundedLessThan applies, so 1.25 and 1.3
            // count as equal when their positions are 2 and 1.
            var rounder = Math.Min(leftPos, rightPos);
            var roundedL = l.RoundToPrecision(rounder);
            var roundedR = r.RoundToPrecision(rounder);
            return roundedL == roundedR;
        }

        /// <summary>
        /// Round a decimal to a number of decimal places. Can round to all decimal places if precision is negative for some reason.
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="precision">Places after decimal place to attempt to resolve</param>
        /// <returns>Rounded value</returns>
        public static decimal RoundToPrecision(this decimal value, int precision)
        {
            // The power is computed as a double. A negative precision rounds to tens, hundreds and
            // so on: precision -2 gives 100, so 1234 becomes 1200. A precision above 28 converts
            // to a decimal zero and the division throws.
            decimal rounder = (decimal)Math.Pow(10,-precision);
            // Midpoints round away from zero, so 2.5 becomes 3 and -2.5 becomes -3.
            return Math.Round(value / rounder, MidpointRounding.AwayFromZero) * rounder;                
        }

        /// <summary>
        /// Round a decimal to a number of decimal places
        /// </summary>
        /// <remarks>
        /// This is used to negate the floating point error introduced by performing division. Using a precision of 12
        /// should allow for significant arithmetic operations before a rouding error would affect the outcome
        /// </remarks>
        /// <param name="value">Value to round</param>
        /// <param name="precision">Places after decimal place to attempt to resolve</param>
        /// <returns>Rounded value</returns>
        public static decimal RoundToMaxPrecision(this decimal value, int precision = NumberExtensions.MaxNumberOfFractionalPlaces)
        {
            // Rounding to 12 places by default absorbs the trailing digits left by repeated
            // decimal division.
            return value.RoundToPrecision(precision);
        }
    }
}
