/*
 * Wraps BuretteDriveMeasurementDto items as a plain IEnumerable named Data, not a collection.
 */
namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

public record BuretteDriveMeasurementsDto(IEnumerable<BuretteDriveMeasurementDto> Data);
