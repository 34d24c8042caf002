using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.CreatePreTest
{
    /// <summary>
    /// Form a command to automatically (Not based on the request body) create a pre-test procedures
    /// </summary>
    public record CreateNAWIControlInstrumentPreTestCommand : IRequest<Result<Unit, IValidationState>>
    {
    }
}
