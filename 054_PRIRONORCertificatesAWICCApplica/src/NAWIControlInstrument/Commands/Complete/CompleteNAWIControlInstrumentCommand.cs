using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.Complete
{
    /// <summary>
    /// Command to complete the NAWI control instrument pre-test
    /// </summary>
    public record CompleteNAWIControlInstrumentCommand() : IRequest<Result<Unit, IValidationState>>;
}
