/*
 * Groups the measured values taken at one domain ElectricCurrentSet into an immutable record,
 * which both the calibration data and its LARS record hold.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public record CoulometerBoardCalibrationElectricCurrentSetDto(
    ElectricCurrentSet ElectricCurrent,
    IReadOnlyCollection<CoulometerBoardCalibrationMeasurementValueDto> Values
);
