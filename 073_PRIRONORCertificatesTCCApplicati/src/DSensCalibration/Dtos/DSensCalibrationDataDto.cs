/*
 * Positional record pairing polarization data with read-only and calibration-completed flags.
 */
namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;

public record DSensCalibrationDataDto(DSensPolarizationsDto Polarizations, bool IsReadOnly, bool IsCalibrationCompleted);
