/*
 * Bundles component info, measurement items and calculation settings into one immutable record.
 */
namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

public record BuretteDriveLarsDto(BuretteDriveComponentInfoDto Info, BuretteDriveLarsMeasurementsDto Measurements, BuretteDriveLarsCalculationSettingsDto CalculationSettings);
