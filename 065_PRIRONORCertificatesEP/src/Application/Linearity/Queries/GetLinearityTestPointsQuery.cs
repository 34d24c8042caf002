/*
 * Request for every point of one linearity test, identified by TestId, answered with a read-only
 * collection of point DTOs.
 */
using System.Collections.Generic;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries
{
    public class GetLinearityTestPointsQuery:IRequest<IReadOnlyCollection<LinearityTestPointDto>>
    {
        public TestId Id { get; init; }
    }
}
