namespace PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Candidates;

/// <summary>
/// Command candidate for a TitratorCalibrationDetails operation
/// </summary>
public sealed record TitratorCalibrationDetailsCandidate(
    Guid ComponentId,
    string SoftwareVersion);
