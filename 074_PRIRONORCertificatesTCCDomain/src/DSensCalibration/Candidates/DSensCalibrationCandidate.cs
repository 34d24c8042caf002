/*
 * Groups the measurements and test setup candidates into one value-compared record.
 */
namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;

public record DSensCalibrationCandidate(
    DSensMeasurementsCandidate Measurements,
    DSensTestSetupCandidate TestSetup
);
