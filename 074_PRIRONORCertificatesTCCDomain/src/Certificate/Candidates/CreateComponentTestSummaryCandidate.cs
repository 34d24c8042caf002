/*
 * Bundles one component's identifier and type with its device test entities in a single positional
 * record.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;

public record CreateComponentTestSummaryCandidate(ComponentId ComponentId, ComponentType ComponentType, IReadOnlyCollection<DeviceTestEntity> DeviceTests);
