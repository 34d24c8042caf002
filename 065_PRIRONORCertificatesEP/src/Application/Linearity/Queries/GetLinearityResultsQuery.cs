/*
 * Defines a request for one test's linearity results and the per-point response. The response
 * gives each point's id, its deviation, its tolerance and the resulting TestResult.
 */
using System.Collections.Generic;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries
{
    public class GetLinearityResultsQuery:IRequest<IReadOnlyCollection<LinearityResultsResponse>>
    {
        public TestId Id { get; init; }
    }

    public class LinearityResultsResponse
    {
        public TestPointId PointId { get; init; }
        public Numeric Deviation { get; init; }
        public Numeric Tolerance { get; init; }
        public TestResult Result { get; init; }
    }
}
