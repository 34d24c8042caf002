/*
 * Bundles three calculation results into one immutable record with value equality.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;

/// <summary>
/// Three named properties rather than a collection give each result a fixed slot.
/// </summary>
public record BuretteCalibrationCalculationsDto(BuretteCalibrationCalculationDto WeightAt10,
                                                BuretteCalibrationCalculationDto WeightAt50,
                                                BuretteCalibrationCalculationDto WeightAt100);
