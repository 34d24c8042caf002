/*
 * Bundles the measurement sets, grouped by electric current, with one calculations object into a
 * single immutable calibration record.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public sealed record CoulometerBoardCalibrationDataDto(
    IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSetDto> Measurements,
    CoulometerBoardCalibrationCalculationsDto Calculations
);
