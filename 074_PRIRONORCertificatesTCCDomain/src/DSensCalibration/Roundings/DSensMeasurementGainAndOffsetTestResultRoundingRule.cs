/*
 * Rounding rule for measurement gain and offset test results: it keeps the raw value and always
 * passes the fixed argument 4.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings
{ 
    class DSensMeasurementGainAndOffsetTestResultRoundingRule : IRoundingRule
    {
       public RangedNumeric RoundValue(decimal value) => new RangedNumeric(value, 4);
        
    }
}
