using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateVerificationCode
{
    /// <summary>
    /// Represents a command to update the verification code of a correction factor.
    /// </summary>
    /// <param name="ConveyorNumber">The conveyor number.</param>
    /// <param name="LaneNumber">The lane number.</param>
    /// <param name="VerificationCode">The verification code.</param>
    public record UpdateCorrectionFactorVerificationCodeCommand(int ConveyorNumber, int LaneNumber, int? VerificationCode)
        : IRequest<Result<Unit, IValidationState>>;
}
