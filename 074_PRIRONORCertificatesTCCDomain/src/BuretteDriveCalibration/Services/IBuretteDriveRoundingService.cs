using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services
{
    /// <summary>Rounds the burette drive calibration's values by their rounding contexts.</summary>
    public interface IBuretteDriveRoundingService
    {
        RangedNumeric RoundMeasurement(decimal value);

        RangedNumeric RoundNominalValue(decimal value);

        RangedNumeric RoundTestResult(decimal value);

        RangedNumeric RoundUncertainty(decimal value);
    }
}
