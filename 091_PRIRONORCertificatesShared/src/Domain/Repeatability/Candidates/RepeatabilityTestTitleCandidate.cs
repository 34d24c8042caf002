/*
 * Gives repeatability tests their own title candidate type without extra members.
 */
namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Common.Candidates;

public record RepeatabilityTestTitleCandidate : TestTitleCandidate;
