/*
 * Bundles an error value, its MPE and a TestResult into one immutable record.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;

public record BuretteCalibrationCalculationErrorDto(
  Numeric Error,
  Numeric MPE,
  TestResult Result
);
