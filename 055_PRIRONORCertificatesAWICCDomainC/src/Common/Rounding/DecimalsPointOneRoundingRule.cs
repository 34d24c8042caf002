/*
 * Rounds the input to the nearest multiple of 0.1 through RoundToNearest and wraps it in a
 * RangedNumeric, passing no delta steps.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding;

using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

public sealed class DecimalsPointOneRoundingRule : IRoundingRule
{
    public RangedNumeric RoundValue(decimal value)
    {
        return RangedNumeric.Create(Numeric.Create(value.RoundToNearest(0.1M)));
    }
}
