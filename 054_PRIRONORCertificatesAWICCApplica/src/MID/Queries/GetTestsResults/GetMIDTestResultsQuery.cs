/*
 * Parameterless MediatR request whose handler returns a read-only collection of MID test item
 * DTOs.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetTestsResults
{
    public record GetMIDTestResultsQuery() : IRequest<IReadOnlyCollection<MIDTestItemDto>>;
}
