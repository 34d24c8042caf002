namespace PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Candidates;

/// <summary>
/// Command candidate for a SystemDeviceCalibrationDetails operation
/// </summary>
public sealed record SystemDeviceCalibrationDetailsCandidate(
    Guid ComponentId,
    string SoftwareVersion);
