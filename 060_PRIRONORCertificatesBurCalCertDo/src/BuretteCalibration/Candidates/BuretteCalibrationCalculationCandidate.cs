/*
 * Bundles the inputs of one calibration calculation as a positional record: two decimal values,
 * the device volume, a reference and a series measurements group, and a calibration category.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;

public record BuretteCalibrationCalculationCandidate(
    decimal ReferenceBuretteUncertaintyAt,
    decimal CertifiedVolumeAt,
    BuretteVolume DeviceVolume,
    BuretteMeasurementsGroup ReferenceBurette,
    BuretteMeasurementsGroup SeriesBurette,
    BuretteCalibrationCategory WeightAt);
