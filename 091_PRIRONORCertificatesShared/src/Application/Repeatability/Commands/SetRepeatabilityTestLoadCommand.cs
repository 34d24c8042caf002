/*
 * Load command for repeatability tests that inherits everything from SetTestLoadCommand,
 * restricting TCandidate to constructible LoadCandidate types.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands
{
    public record SetRepeatabilityTestLoadCommand<TCandidate> : SetTestLoadCommand<TCandidate> where TCandidate : LoadCandidate, new();
}
