/*
 * Record holding an indexed, possibly absent intermediate value beside a required nominal value.
 */
namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

public record BuretteDriveIntermediateValueCandidate(
    long Index,
    decimal? Value,
    decimal NominalValue);
