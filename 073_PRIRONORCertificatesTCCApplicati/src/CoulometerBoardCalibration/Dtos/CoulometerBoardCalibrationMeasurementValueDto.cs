/*
 * One indexed, timestamped reading, whose nullable Value may hold no number.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public record CoulometerBoardCalibrationMeasurementValueDto(
    long Index,
    decimal? Value,
    DateTimeOffset Created
);
