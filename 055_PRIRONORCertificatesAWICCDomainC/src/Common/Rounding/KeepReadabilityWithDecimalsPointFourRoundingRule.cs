/*
 * Leaves the value unrounded and wraps it in a RangedNumeric whose increment and decrement steps
 * are both 0.0001.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding
{
    using System;
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Types;

    /// <summary>Defines the <see cref="KeepReadabilityWithDecimalsPointFourRoundingRule" />.</summary>
    internal sealed class KeepReadabilityWithDecimalsPointFourRoundingRule : IRoundingRule
    {
        public RangedNumeric RoundValue(decimal value)
        {
            // Math.Max keeps the digit position at 1 or more, so a whole value is never passed a
            // position below 1.
            return RangedNumeric.Create(
                new Numeric(value, Math.Max(value.GetLastSignificantNonZeroFractionalDigitPosition(), 1)),
                incrementDeltaStep: 0.0001M,
                decrementDeltaStep: 0.0001M);
        }
    }

}
