using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.RestartPreTest
{
    /// <summary>
    /// Represents a command to restart the pre-test with the option of providing additional Reason for resarting.
    /// </summary>
    public record RestartNAWIControlInstrumentPreTestCommand(string? Reason = default) : IRequest<Result<Unit, IValidationState>>
    {
    }
}
