using static PRIRONOR.Certificates.Common.Utils.RoundingMath;
using System;

namespace NorreRo.Core
{
    public static class TemporaryExtensions
    {
        /// <summary>
        /// This function only works in decimal value.
        /// </summary>
        /// <param name="value">The decimal number</param>
        /// <returns>The fractional part of the decimal number</returns>
        public static decimal GetFractionPart(this decimal value) => value - (int)value;
        /// <summary>
        /// This function only works in decimal value.
        /// </summary>
        /// <param name="value">The decimal number</param>
        /// <returns>The integer part of the decimal number</returns>
        public static int GetWholeNumber(this decimal value) => (int)value;
        /// <summary>
        /// Round a decimal number to specific digits after `.`.
        /// </summary>
        /// <param name="value">The decimal to be rounded</param>
        /// <param name="digits">The number of decimal places in the return value</param>
        /// <param name="mode">The rounding mode</param>
        /// <returns>rounded value</returns>
        public static decimal Round(this decimal value, int digits, RoundingMode mode = RoundingMode.StatisticalManual)
        {
            switch (mode)
            {
                // Away from zero
                case RoundingMode.FiveRoundUp:
                    return Math.Round(value, digits, MidpointRounding.AwayFromZero);
                // To Even
                case RoundingMode.StatisticalManual:
                    return Math.Round(value, digits, MidpointRounding.ToEven);
                case RoundingMode.StatisticalRandom:
                    throw new NotImplementedException();
            }

            // Any mode not handled above returns the value unrounded.
            return value;
        }
        /// <summary>
        /// The value will be rounded to readability, not like Round.
        /// </summary>
        /// <param name="value">the decimal to be rounded.</param>
        /// <param name="readability">The number of decimal places is defined in readability.</param>
        /// <param name="mode">The rounding mode</param>
        /// <returns>rounded value</returns>
        public static decimal RoundToReadability(this decimal value, decimal readability, RoundingMode mode = RoundingMode.StatisticalManual)
        {
            decimal readabilityFraction = readability.GetFractionPart();

            // readability is whole number
            if (readabilityFraction == decimal.Zero)
            {
                // Any whole readability, such as 1 or 10, rounds to units.
                return value.Round(0, mode);
            }

            // Only the fractional part of readability is used, so 2.5 steps like 0.5. For example,
            // with value 2.37 and readability 0.05: 0.37 / 0.05 = 7.4, which rounds to 7, giving 2
            // + 0.35 = 2.35. Negative values keep a negative fraction, so they round the same way
            // toward the whole part.
            decimal valueFractionDevide = value.GetFractionPart() / readabilityFraction;
            decimal fractionPart;

            switch (mode)
            {
                // Away from zero
                case RoundingMode.FiveRoundUp:
                    // At a midpoint, 2.325 with 0.05 gives 6.5, so this returns 7 and the result
                    // is 2.35.
                    fractionPart = Math.Round(valueFractionDevide, MidpointRounding.AwayFromZero);
                    break;
                // To Even
                case RoundingMode.StatisticalManual:
                    // The same 6.5 rounds to even 6 here, so the result is 2.30.
                    fractionPart = Math.Round(valueFractionDevide, MidpointRounding.ToEven);
                    break;
                case RoundingMode.StatisticalRandom:
                    throw new NotImplementedException();
                default:
                    // Math.Round without a mode rounds to even.
                    fractionPart = Math.Round(valueFractionDevide);
                    break;
            }

            return value.GetWholeNumber() + (readabilityFraction * fractionPart);
        }
    }
}
