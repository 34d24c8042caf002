/*
 * Pairs the calibration data with flags saying whether it is read-only and whether calibration is
 * completed.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public sealed record CoulometerBoardCalibrationDto(
    CoulometerBoardCalibrationDataDto Data,
    Boolean IsReadOnly,
    Boolean IsCalibrationCompleted);
