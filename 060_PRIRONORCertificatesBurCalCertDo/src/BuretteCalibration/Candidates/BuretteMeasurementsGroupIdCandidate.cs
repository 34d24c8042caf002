/*
 * Positional record pairing a calibration type with a category, compared by value on both.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
public sealed record BuretteMeasurementsGroupIdCandidate(
    BuretteCalibrationType Type,
    BuretteCalibrationCategory WeightAt);
