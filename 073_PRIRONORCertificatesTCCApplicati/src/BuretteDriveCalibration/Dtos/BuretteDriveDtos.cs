/*
 * Immutable records for burette drive measurements: each stroke percentage holds its repetition
 * readings and an optional result, and a response wraps the measurements with read-only and
 * completion flags.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

/// <summary>
/// TestResult defaults to null, so a measurement can be built before any result exists.
/// </summary>
public record BuretteDriveMeasurementDto(
    long StrokePercentageValue,
    decimal? NominalValue,
    IReadOnlyCollection<BuretteDriveStrokeRepetitionDto> StrokeRepetitions,
    BuretteDriveTestResultDto? TestResult = null);

public record BuretteDriveStrokeRepetitionDto(
    long StrokeRepetitionIndex,
    decimal? MeasuredValue);

public record BuretteDriveTestResultDto(
  decimal? Mean,
  decimal? RandomError,
  decimal? SystematicError,
  decimal? ExpandedUncertainty,
  TestResult RandomErrorResult,
  TestResult SystematicErrorResult);

public record BuretteDriveMeasurementsResponse(
    BuretteDriveMeasurementsDto Measurements,
    bool IsReadOnly,
    bool IsCalibrationCompleted);

/// <summary>
/// Both serial numbers are nullable and init-only, so either may be left unset.
/// </summary>
public record MicrometerLarsConfig
{
    public string? SerialNumber { get; init; }
    public string? AdapterSerialNumber { get; init; }
}
