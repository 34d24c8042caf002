using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateGlobalCorrectionFactorAsLeft
{
    /// <summary>
    /// Command represents intent to update the global as left correction factor.
    /// </summary>
    /// <param name="LaneNumber">The lane number.</param>
    /// <param name="ConveyorNumber">The conveyor number.</param>
    /// <param name="GlobalCorrectionFactor">The global as left correction factor.</param>
    public record UpdateGlobalCorrectionFactorAsLeftCommand(int LaneNumber, int ConveyorNumber, decimal? GlobalCorrectionFactor) :
        IRequest<Result<Unit, IValidationState>>;
}
