/*
 * Rounding rule for polarization test results: it keeps the raw value and always passes the fixed
 * argument 2.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings
{
    class DSensPolarizationTestResultRoundingRule : IRoundingRule
    {
        public RangedNumeric RoundValue(decimal value) => new RangedNumeric(value, 2);
        
    }
}
