/*
 * The repeatability form of the shared restarting-state query, adding no members.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Queries;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Queries
{
    public record GetRepeatabilityTestRestartingStateQuery : GetTestRestartingStateQuery;
}
