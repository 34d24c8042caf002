/*
 * Rounds a decimal with a rounding rule chosen by type, creating a fresh rule instance for each
 * call, and wraps the rounded value as a Numeric.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Extensions
{
    using Shared.Domain.Services.Rounding;
    using Shared.Types;

    public static class DecimalExtensions
    {
        public static Numeric ToNumeric<T>(this decimal self) where T : IRoundingRule, new()
        {
            var rule = new T();
            var roundedValue = rule.RoundValue(self);

            return Numeric.Create(roundedValue);
        }
    }
}
