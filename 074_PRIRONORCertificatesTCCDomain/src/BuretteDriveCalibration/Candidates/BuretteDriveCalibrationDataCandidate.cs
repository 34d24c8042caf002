namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

/// <summary>
/// Representing the data of a Burette Drive Calibration candidate.
/// </summary>
/// <param name="Measurements">Measurements that were taken while performing a Burette Drive Calibration.</param>
/// <param name="TestSetup">General setup of the Burette Drive Calibration test.</param>
public record BuretteDriveCalibrationDataCandidate(BuretteDriveMeasurementsCandidate Measurements,
                                                   BuretteDriveTestSetupCandidate TestSetup);
