/*
 * Finish command for repeatability tests that binds the shared FinishTestCommand to
 * FinishRepeatabilityTestCandidate. The record adds no members of its own.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

public record FinishRepeatabilityTestCommand : FinishTestCommand<FinishRepeatabilityTestCandidate>
{ }
