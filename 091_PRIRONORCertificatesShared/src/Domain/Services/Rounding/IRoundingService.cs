/*
 * Rounds a decimal by the name of the rule to apply, optionally passing that rule a typed context
 * value.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding
{
    public interface IRoundingService
    {
        RangedNumeric RoundValue(decimal value, string ruleName);
        RangedNumeric RoundValue<T>(decimal value, T ctxParam, string ruleName);
    }
}
