namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;

/// <summary>
/// Change TestSelection Candidate
/// </summary>
public record SetTestSelectionCandidate(bool SkipAsFound, bool UseStrokeLength40, bool UseStrokeLength65, bool DigitalPolarizedSensorCalibration);
