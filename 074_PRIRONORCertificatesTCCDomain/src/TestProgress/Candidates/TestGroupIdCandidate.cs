/*
 * Keys a test group by component id, component type and stage, the same first three values
 * CreateTestGroupCandidate carries.
 */
using global::NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using global::NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

public record TestGroupIdCandidate(
    ComponentId ComponentId,
    ComponentType ComponentType,
    TestStage TestStage)
{
}
