namespace PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Candidates;

/// <summary>
/// Command candidate for a CoulometerBoardCalibrationDetails operation
/// </summary>
public sealed record CoulometerBoardCalibrationDetailsCandidate(
    Guid ComponentId,
    string SerialNumber,
    string SoftwareVersion);
