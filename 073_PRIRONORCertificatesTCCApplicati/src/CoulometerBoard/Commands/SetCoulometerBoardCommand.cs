/*
 * MediatR request carrying two boolean flags, answered with Unit on success or an IValidationState
 * on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Commands
{
    public record SetCoulometerBoardCommand(bool GeneratorInterfaceCalibration, bool SkipAsFound): IRequest<Result<Unit, IValidationState>>;
}
