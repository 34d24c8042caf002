/*
 * Rounds decimals to a number of digits or to a readability step, with the same rules as
 * DecimalService but without Sum.
 */
namespace NorreRo.Common.Domain.Services.Impl
{
    using System;
    using static PRIRONOR.Certificates.Common.Utils.RoundingMath;
    using PRIRONOR.Certificates.Shared;

    public class DecimalRoundMathService : IRoundMathService<decimal>
    {
        /// <summary>
        /// 0.125 to two digits gives 0.13 with AwayFromZero and 0.12 with Significant; Scientific
        /// throws NotImplementedException and any unlisted mode returns value unrounded.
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
        /// When readability's fraction part is zero, this falls back to Round with zero digits in
        /// the same mode.
        /// </summary>
        public decimal RoundToReadability(decimal value, decimal readability, RoundingMode mode = RoundingMode.Significant)
        {
            var fractionReadability = readability.GetFractionPart();
            if (fractionReadability == decimal.Zero)
            {
                return Round(value, 0, mode);
            }

            // ratio is the number of steps that fit into value's fraction part; with fraction
            // parts 0.33 and 0.25 it is 1.32.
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
                    // A plain Math.Round rounds midpoints to even, so unlisted modes round here
                    // even though Round would return them unchanged.
                    roundedRatio = Math.Round(ratio);
                    break;
            }

            // With whole number 7 and the ratio 1.32 rounded to 1, the result is 7 + 0.25 = 7.25.
            return value.GetWholeNumber() + fractionReadability * roundedRatio;
        }
    }
}
