/*
 * A parameterless MediatR request whose handler answers with MID options or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptions
{
    public record GetMIDOptionsQuery : IRequest<Result<MIDOptionsDto, IValidationState>>;
}
