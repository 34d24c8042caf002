/*
 * One measurement, where Value may be null but NominalValue is non-nullable.
 */
namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

public record BuretteDriveLarsMeasurementDto(long Index, decimal? Value, decimal NominalValue, DateTimeOffset Created);
