/*
 * A parameterless MediatR request; it needs no key because the handler's pre-test repository
 * lookup takes none.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;


namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentPreTest
{
    public record GetNAWIControlInstrumentPreTestQuery
        : IRequest<Result<NAWIControlInstrumentPreTestDto, IValidationState>>;
}
