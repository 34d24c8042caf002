/*
 * Wraps measurement records in a read-only collection exposed as Items.
 */
namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

public record BuretteDriveLarsMeasurementsDto(IReadOnlyCollection<BuretteDriveLarsMeasurementDto> Items);
