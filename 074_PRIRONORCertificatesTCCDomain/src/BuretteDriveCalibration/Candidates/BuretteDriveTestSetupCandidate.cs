/*
 * Record of stroke length, relative stroke, random and systematic error limits, plus micrometer
 * settings.
 */
namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

public record BuretteDriveTestSetupCandidate(
    decimal StrokeLength,
    decimal RelativeStroke,
    decimal MaxRandomError,
    decimal MaxSystematicError,
    MicrometerSettingsCandidate MicrometerSettings);
