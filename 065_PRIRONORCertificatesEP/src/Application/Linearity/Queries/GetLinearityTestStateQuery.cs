/*
 * Request for the current TestState of the test identified by TestId.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries
{
    public class GetLinearityTestStateQuery:IRequest<TestState>
    {
        public TestId TestId { get; init; }
    }
}
