namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;

/// <summary>
/// Represents the burette calibration information candidate
/// </summary>
public record CalibrationInfoCandidate
{
    /// <summary>
    /// Represents the reference burette
    /// </summary>
    public required BuretteCalibrationInfoCandidate ReferenceBurette { get; init; }

    /// <summary>
    /// Represents series burette
    /// </summary>
    public required BuretteCalibrationInfoCandidate SeriesBurette { get; init; }
}
