/*
 * Immutable input for one test of a component at a stage, with run options and, through Maybe,
 * optional resume data.
 */
using CSharpFunctionalExtensions;
using global::NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using global::NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

public record CreateTestCandidate(
    ComponentId ComponentId,
    ComponentType ComponentType,
    TestStage Stage,
    TestRunOptions RunOptions,
    Maybe<ResumeTestDataCandidate> ResumeDataCandidate)
{
}
