/*
 * A parameterless MediatR request answered directly with MIDOptionsDefaults, without a Result
 * wrapper.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptionsDefaults
{
    public record GetMIDOptionsDefaultsQuery : IRequest<MIDOptionsDefaults>;
}
