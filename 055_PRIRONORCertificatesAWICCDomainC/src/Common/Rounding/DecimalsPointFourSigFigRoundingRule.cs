/*
 * Rounds a decimal by RoundTo(4) then DecTruncate(4), keeping the unrounded input beside that
 * result in a Numeric wrapped as a RangedNumeric.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding;

using System;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

public sealed class DecimalsPointFourSigFigRoundingRule : IRoundingRule
{
    public RangedNumeric RoundValue(decimal value)
    {
        decimal significantPart = value.RoundTo(4).DecTruncate(4);
        // The digit-position argument is floored at 1, so a result with no significant fraction is
        // still given 1.
        return RangedNumeric.Create(
            new Numeric(value, significantPart, Math.Max(significantPart.GetLastSignificantNonZeroFractionalDigitPosition(), 1)));
    }
}
