/*
 * Rounds decimals with Math.Round by mapping each RoundingMode to a MidpointRounding value.
 * RoundToReadability reuses Round for whole-number steps. For other steps it rounds the value's
 * fraction part to a count of fractional steps.
 */
namespace NorreRo.Engine.Services.Impl
{
    using static PRIRONOR.Certificates.Common.Utils.RoundingMath;
    using PRIRONOR.Certificates.Shared;

    using System;

    public class DecimalRoundMathService : IRoundMathService<decimal>
    {
        public decimal Round(decimal value, int digits, RoundingMode mode = RoundingMode.ToEven) =>
            mode switch
            {
                RoundingMode.AwayFromZero => Math.Round(value, digits, MidpointRounding.AwayFromZero),
                RoundingMode.ToEven => Math.Round(value, digits, MidpointRounding.ToEven),
                RoundingMode.Floor => throw new NotImplementedException(),
                _ => value
            };

        public decimal RoundToReadability(
            decimal value,
            decimal readability,
            RoundingMode mode = RoundingMode.ToEven)
        {
            var readabilityFraction = readability.GetFractionPart();
            // A readability with no fraction part rounds to a whole multiple of the step size.
            if (readabilityFraction == 0M)
            {
                // Whole number readability.
                return readability == 0M
                    ? this.Round(value, 0, mode)
                    : this.Round(value / readability, 0, mode) * readability;
            }

            // Fraction number readability.
            var valueFraction = value.GetFractionPart();
            // Counts how many steps of the readability's fraction part fit into the value's
            // fraction part. The value's whole part is added back at the return.
            var curValue = valueFraction / readabilityFraction;
            // Rounding to zero decimals picks the nearest whole step count. A midpoint of 2.5
            // steps becomes 2 under ToEven and 3 under AwayFromZero.
            var result = mode switch
                {
                    RoundingMode.AwayFromZero => Math.Round(curValue, MidpointRounding.AwayFromZero),
                    RoundingMode.ToEven => Math.Round(curValue, MidpointRounding.ToEven),
                    RoundingMode.Floor => throw new NotImplementedException(),
                    _ => Math.Round(curValue)
                };

            // Rebuilds the number as the whole part plus the step count times the step, so a
            // rounded fraction can reach a full 1.
            return value.GetWholeNumber() + readabilityFraction * result;
        }
    }
}
