/*
 * Rounds and sums decimals under a chosen rounding mode, including rounding a value's fraction
 * part to a multiple of a readability step.
 */
namespace NorreRo.Common.Domain.Services
{
    using System;
    using static PRIRONOR.Certificates.Common.Utils.RoundingMath;
    using PRIRONOR.Certificates.Shared;

    public class DecimalService : IDecimalService, IMathService<decimal>
    {

        /// <summary>
        /// AwayFromZero pushes midpoints outward and Significant rounds them to even, e.g. 2.345 to
        /// two digits gives 2.35 and 2.34; Scientific throws and an unlisted mode returns the value
        /// unrounded.
        /// </summary>
        public decimal Round(decimal value, int digits, RoundingMode mode = RoundingMode.Significant)
        {
            switch (mode)
            {
                case RoundingMode.AwayFromZero:
                    return Math.Round(value, digits, MidpointRounding.AwayFromZero);
                case RoundingMode.Significant:
                    return Math.Round(value, digits, MidpointRounding.ToEven);
                case RoundingMode.Scientific:
                    throw new NotImplementedException();
                default:
                    return value;
            }
        }

        /// <summary>
        /// The step is readability.GetFractionPart(); when it is zero the value is rounded to zero
        /// digits in the same mode, which also keeps the division below from dividing by zero.
        /// </summary>
        public decimal RoundToReadability(decimal value, decimal readability, RoundingMode mode = RoundingMode.Significant)
        {
            var fractionReadability = readability.GetFractionPart();
            if (fractionReadability == decimal.Zero)
            {
                return Round(value, 0, mode);
            }

            // For example, with fraction parts 0.27 and 0.05 the ratio is 5.4.
            var ratio = value.GetFractionPart() / fractionReadability;
            decimal roundedRatio;

            switch (mode)
            {
                case RoundingMode.AwayFromZero:
                    roundedRatio = Math.Round(ratio, MidpointRounding.AwayFromZero);
                    break;
                case RoundingMode.Significant:
                    roundedRatio = Math.Round(ratio, MidpointRounding.ToEven);
                    break;
                case RoundingMode.Scientific:
                    throw new NotImplementedException();
                default:
                    // Math.Round without a mode rounds midpoints to even, so an unlisted mode acts
                    // like Significant here although Round leaves such values as they are.
                    roundedRatio = Math.Round(ratio);
                    break;
            }

            // With whole number 3 and the ratio 5.4 rounded to 5, the result is 3 + 0.05 × 5 =
            // 3.25.
            return value.GetWholeNumber() + fractionReadability * roundedRatio;
        }

        /// <summary>
        /// Adds first and rounds once, so 1.005 + 1.000 to two digits gives 2.00 under Significant.
        /// </summary>
        public decimal Sum(decimal value1, decimal value2, int digits, RoundingMode mode = RoundingMode.Significant) => Round(value1 + value2, digits, mode);
    }
}
