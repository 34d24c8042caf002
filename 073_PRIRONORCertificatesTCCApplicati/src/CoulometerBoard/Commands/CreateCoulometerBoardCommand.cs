/*
 * Parameterless MediatR request whose handler must answer with Unit on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Commands
{
    public record CreateCoulometerBoardCommand : IRequest<Result<Unit, IValidationState>>;
}
