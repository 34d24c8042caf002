/*
 * Request with no data for the control-instrument setup, answered with the DTO or a validation
 * state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetup
{
    public record GetNAWIControlInstrumentSetupQuery : IRequest<Result<NAWIControlInstrumentSetupDto, IValidationState>>;
}
