using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

/// <summary>
/// Representing the parameters required to create a certificate for an Burette Drive Calibration.
/// </summary>
/// <param name="TestId">Specific device test with <see cref="BuretteDriveCalibrationData"/>.</param>
public record CreateBuretteDriveCalibrationCandidate(DeviceTestId TestId);
