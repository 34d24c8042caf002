/*
 * Wraps a collection of device test entities in one positional record.
 */
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;

public record CreateTestProgressSummaryCandidate(IReadOnlyCollection<DeviceTestEntity> DeviceTests);
