/*
 * Title command for repeatability tests, reusing SetTestTitleCommand fixed to the
 * RepeatabilityTestTitleCandidate type.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

public record SetRepeatabilityTestTitleCommand : SetTestTitleCommand<RepeatabilityTestTitleCandidate>;
