/*
 * Value is nullable, so an indexed measurement can exist without a reading.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;

public record BuretteCalibrationMeasurementDto(long Index, decimal? Value);
