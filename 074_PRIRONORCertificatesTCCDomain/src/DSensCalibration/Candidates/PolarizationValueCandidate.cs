/*
 * Wraps a single decimal polarization value in its own record type.
 */
namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;

public record PolarizationValueCandidate(decimal Value);
