/*
 * Groups two TestCancellationStateResponse values, one for abandoning and one for restarting a
 * test.
 */
namespace PRIRONOR.Certificates.Shared.Application.Common.Queries;

public record TestCancellationStateOverviewResponse
{
    public TestCancellationStateResponse Abandoning { get; init; }

    public TestCancellationStateResponse Restarting { get; init; }
}
