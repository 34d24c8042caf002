using System;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;

/// <summary>
/// BuretteCalibrationInfoCandidate
/// </summary>
public record BuretteCalibrationInfoCandidate
{
    /// <summary>
    /// Represents the burette SerialNumber
    /// </summary>
    public required string SerialNumber { get; init; }

    /// <summary>
    /// Represents the burette AsFoundCertificationDate
    /// </summary>
    public required DateTimeOffset AsFoundCertificationDate { get; init; }

    /// <summary>
    /// Represents the burette AsLeftCertificationDate
    /// </summary>
    public required DateTimeOffset AsLeftCertificationDate { get; init; }
}
