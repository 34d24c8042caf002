/*
 * Pairs board identification details with its measurement sets, grouped by electric current, in
 * one record.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public record CoulometerBoardCalibrationLarsDto(
    CoulometerBoardComponentInfo Info,
    IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSetDto> ElectricCurrentSets
);
