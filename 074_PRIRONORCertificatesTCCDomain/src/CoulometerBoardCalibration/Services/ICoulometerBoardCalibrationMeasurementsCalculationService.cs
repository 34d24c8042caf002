using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Services
{
    /// <summary>The statistics of a coulometer board calibration's readings at one current.</summary>
    public interface ICoulometerBoardCalibrationMeasurementsCalculationService
    {
        Numeric CalculateMean(ElectricCurrentSet electricCurrent, IReadOnlyCollection<CoulometerBoardCalibrationMeasurementValue> measurements);

        Numeric CalculateRandomError(ElectricCurrentSet electricCurrent, IReadOnlyCollection<CoulometerBoardCalibrationMeasurementValue> measurements);

        Numeric CalculateSystematicError(Numeric mean, ElectricCurrentSet electricCurrent);
    }
}
