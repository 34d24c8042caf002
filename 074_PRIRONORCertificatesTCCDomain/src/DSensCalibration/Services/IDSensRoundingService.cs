using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services
{
    /// <summary>Rounds the sensor calibration's values by their rounding contexts.</summary>
    public interface IDSensRoundingService
    {
        RangedNumeric RoundPolarizationGainAndOffsetTestResultValue(decimal value);

        RangedNumeric RoundMeasurementGainAndOffsetTestResultValue(decimal value);

        RangedNumeric RoundMeasurementTestResultValue(decimal value);

        RangedNumeric RoundCombinedUncertaintyValue(decimal value);

        RangedNumeric RoundRandomErrorValue(decimal value);

        RangedNumeric RoundMeanValue(decimal value, DSensRoundingConfig ctx);

        RangedNumeric RoundCurrentDmmValue(decimal value);

        RangedNumeric RoundMeasurementValue(decimal value, DSensRoundingConfig ctx);
    }
}
