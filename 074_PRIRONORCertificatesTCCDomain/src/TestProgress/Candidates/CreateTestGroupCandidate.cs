/*
 * Immutable input for one test group: a component and stage, the test candidates to create in it,
 * and optional group-level resume data.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using global::NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using global::NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

public record CreateTestGroupCandidate(
    ComponentId ComponentId,
    ComponentType ComponentType,
    TestStage Stage,
    IReadOnlyCollection<CreateTestCandidate> TestCandidates,
    Maybe<ResumeTestGroupDataCandidate> ResumeDataCandidate)
{
}
