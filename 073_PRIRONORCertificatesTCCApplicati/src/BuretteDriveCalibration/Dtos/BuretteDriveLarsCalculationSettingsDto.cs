/*
 * Holds stroke length and relative stroke, both decimal, as calculation settings.
 */
namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

public record BuretteDriveLarsCalculationSettingsDto(decimal StrokeLength, decimal RelativeStroke);
