using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Constants;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Enums;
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
