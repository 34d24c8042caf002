/*
 * Rounding rule for the current DMM reading: it keeps the raw value and always passes the fixed
 * argument 7.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings
{
    class DSensCurrentDmmValueRoundingRule : IRoundingRule
    {
        public RangedNumeric RoundValue(decimal value) => new RangedNumeric(value, 7);
    }
}
