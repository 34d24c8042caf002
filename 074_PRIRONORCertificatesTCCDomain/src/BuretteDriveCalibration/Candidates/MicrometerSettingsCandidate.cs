namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

/// <summary>
/// The candidate settings with which a burette's calibration data point was calibrated
/// </summary>
/// <param name="SpanOfError">The span of error of the measuring tool, i.e the accuracy with which the measuring tool measures</param>
/// <param name="Repeatability">The repeatability of the measurements</param>
/// <param name="Resolution">The measuring tool resolution</param>
public record MicrometerSettingsCandidate(decimal SpanOfError, decimal Repeatability, decimal Resolution);
