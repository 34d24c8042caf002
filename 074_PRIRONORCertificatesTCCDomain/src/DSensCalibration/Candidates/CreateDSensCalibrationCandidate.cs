/*
 * Immutable record holding just a device test identifier, compared by value.
 */
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;

public record CreateDSensCalibrationCandidate(DeviceTestId TestId);
