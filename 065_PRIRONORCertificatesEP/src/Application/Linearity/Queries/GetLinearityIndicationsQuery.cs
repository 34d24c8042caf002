/*
 * Request for the readings of one linearity test, identified by TestId, answered with a read-only
 * collection of linearity reading DTOs.
 */
using System.Collections.Generic;
using MediatR;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries
{
    public class GetLinearityIndicationsQuery:IRequest<IReadOnlyCollection<LinearityTestReadingDto>>
    {
        public TestId Id { get; init; }
    }
}
