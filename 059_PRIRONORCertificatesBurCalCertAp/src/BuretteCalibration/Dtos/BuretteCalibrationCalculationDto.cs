/*
 * Carries the computed results for one burette calibration point as an immutable record, with the
 * systematic and random errors as nested error records.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;

/// <summary>
/// Positional record: its properties are init-only, and equality compares every component,
/// including both nested error records by value.
/// </summary>
public record BuretteCalibrationCalculationDto(
  BuretteCalibrationCategory WeightAt,
  Numeric VolumeTested,
  Numeric DispensedVolume,
  Numeric MeanNormalized,
  BuretteCalibrationCalculationErrorDto SystematicError,
  BuretteCalibrationCalculationErrorDto RandomError,
  Numeric Uncertainty
);
