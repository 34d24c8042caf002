/*
 * Repeatability load candidate inheriting every tared load member and adding none.
 */
namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Common.Candidates;

public record RepeatabilityTestLoadCandidate : TaredTestLoadCandidate;
