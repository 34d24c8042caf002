using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.InitializeCorrectionFactors
{
    /// <summary>
    /// Commando om de default correctie factoren aan te maken en op te slaan
    /// </summary>
    public record InitializeCorrectionFactorsCommand() : IRequest<Result<Unit, IValidationState>>;
}
