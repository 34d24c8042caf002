/*
 * Defines a MediatR request that asks for a repeatability test's TestState by TestId.
 */
using MediatR;

using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries
{
    public class GetRepeatabilityTestStateQuery : IRequest<TestState>
    {
        public TestId TestId { get; init; }
    }
}
