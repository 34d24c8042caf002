/*
 * Rounds to a whole number via RoundTo(0) and gives the RangedNumeric increment and decrement
 * steps of 1.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding;

using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

public sealed class WholeNumberRoundingRule : IRoundingRule
{
    public RangedNumeric RoundValue(decimal value)
    {
        return RangedNumeric.Create(Numeric.Create(value.RoundTo(0)), incrementDeltaStep: 1M, decrementDeltaStep: 1M);
    }
}
