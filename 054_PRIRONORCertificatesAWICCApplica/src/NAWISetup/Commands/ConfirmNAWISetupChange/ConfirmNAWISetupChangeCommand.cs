using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.ConfirmNAWISetupChange
{
    /// <summary>
    /// Confirms (or refuses) the change of the setup that is in use.
    /// </summary>
    public sealed record ConfirmNAWISetupChangeCommand(bool Confirmed) : IRequest<Result<Unit, IValidationState>>;
}
