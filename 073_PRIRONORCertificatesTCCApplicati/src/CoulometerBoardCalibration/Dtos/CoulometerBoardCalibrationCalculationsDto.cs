/*
 * Gathers the per-current-set calculation records for a calibration into one read-only collection.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public record CoulometerBoardCalibrationCalculationsDto(
    IReadOnlyCollection<CoulometerBoardCalibrationCalculationDto> ElectricCurrentCalculations);
