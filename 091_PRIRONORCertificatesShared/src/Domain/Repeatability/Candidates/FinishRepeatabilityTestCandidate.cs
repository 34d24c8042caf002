/*
 * Reuses the shared finish-test candidate as a repeatability-specific record, adding no members.
 */
namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Common.Candidates;

public record FinishRepeatabilityTestCandidate : FinishTestCandidate;
