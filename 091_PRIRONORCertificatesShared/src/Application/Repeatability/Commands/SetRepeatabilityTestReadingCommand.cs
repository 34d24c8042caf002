/*
 * Reading command for repeatability tests; all members come from SetReadingCommand, and TCandidate
 * must be a constructible TestReadingCandidate.
 */
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands
{
    public record SetRepeatabilityTestReadingCommand<TCandidate> : SetReadingCommand<TCandidate> where TCandidate : TestReadingCandidate, new();
}
