/*
 * One rounding rule that turns a decimal into a RangedNumeric result.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding
{
    public interface IRoundingRule
    {
        RangedNumeric RoundValue(decimal value);
    }
}
