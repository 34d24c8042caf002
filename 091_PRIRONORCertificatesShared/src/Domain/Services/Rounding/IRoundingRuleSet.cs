/*
 * Looks up rounding rules by name, either plain ones or ones that take a context parameter of type
 * T.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding
{
    public interface IRoundingRuleSet
    {
        IRoundingRule TryGetRule(string name);
        IRoundingRule<T> TryGetRule<T>(string name);
    }

    public interface IRoundingRule<T>
    {
        RangedNumeric RoundValue(decimal value, T ctxParam);
    }
}
