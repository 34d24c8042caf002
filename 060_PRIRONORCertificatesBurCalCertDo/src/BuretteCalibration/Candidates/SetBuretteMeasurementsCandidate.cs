/*
 * Positional records carry the input for setting burette measurements: an uncertainty triple, a
 * certified-volume triple, a category, a type and a read-only collection of measurement
 * candidates.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
public record SetBuretteMeasurementsCandidate(
    UncertaintyValuePerVolume UncertaintyValuePerVolume,
    CertifiedVolumes CertifiedVolumes,
    BuretteCalibrationCategory WeightAt,
    BuretteCalibrationType Type,
    IReadOnlyCollection<BuretteMeasurementCandidate> Measurements);

/// <summary>
/// Records compare by value across all three decimals, and nothing here checks their range or sign.
/// </summary>
public record UncertaintyValuePerVolume(
    decimal UncertaintyAt10,
    decimal UncertaintyAt50,
    decimal UncertaintyAt100);
public record CertifiedVolumes(
    decimal CertifiedVolumeAt10,
    decimal CertifiedVolumeAt50,
    decimal CertifiedVolumeAt100);
