/*
 * Rounding rule for random error values: it keeps the raw value and always passes the fixed
 * argument 3.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings
{
    class DSensRandomErrorValueRoundingRule : IRoundingRule
    {
        public RangedNumeric RoundValue(decimal value) => new RangedNumeric(value, 3);
    }
}
