/*
 * Parameterless MediatR query answered with a CoulometerBoardResponse on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Queries.GetCoulometerBoard
{
    public record GetCoulometerBoardQuery: IRequest<Result<CoulometerBoardResponse, IValidationState>>;
}
