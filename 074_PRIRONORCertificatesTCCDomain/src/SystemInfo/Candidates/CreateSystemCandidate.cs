using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;

/// <summary>
/// Create New System Candidate
/// </summary>
public record CreateSystemCandidate(IReadOnlyCollection<DeviceId> BuretteDrives, IReadOnlyCollection<DeviceId> DSenses);
