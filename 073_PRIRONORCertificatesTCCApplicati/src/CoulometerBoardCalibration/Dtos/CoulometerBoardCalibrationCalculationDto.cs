/*
 * Holds the calculated results for one electric current set: the mean, the systematic and random
 * errors with their MPE values and test results, and the expanded uncertainty.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

/// <summary>
/// The mean and the error values are nullable, but both statuses and the expanded uncertainty
/// always hold a value.
/// </summary>
public record CoulometerBoardCalibrationCalculationDto(
    ElectricCurrentSet ElectricCurrentSet,
    Decimal? Mean,
    Decimal? SystematicError,
    Decimal? SystematicErrorMPE,
    TestResult SystematicErrorStatus,
    Decimal? RandomError,
    Decimal? RandomErrorMPE,
    TestResult RandomErrorStatus,
    Decimal ExpandedUncertainty);
