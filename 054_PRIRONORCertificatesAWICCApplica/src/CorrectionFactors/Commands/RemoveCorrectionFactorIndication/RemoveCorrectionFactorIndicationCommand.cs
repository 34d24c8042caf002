using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.RemoveCorrectionFactorIndication
{
    /// <summary>
    /// Commando om een <see cref="Domain.Context.CorrectionFactors.CorrectionFactorEntity"/> te verwijderen met aanduiding <see cref="Shared.Context.CorrectionFactors.CorrectionFactorIndications"/>
    /// </summary>
    /// <param name="LaneNumber">Baannummer</param>
    /// <param name="ConveyorNumber">Weegnummer</param>
    /// <param name="Id">Het id van de <see cref="Shared.Context.CorrectionFactors.CorrectionFactorIndications"/> aanduiding</param>
    public record RemoveCorrectionFactorIndicationCommand(int LaneNumber, int ConveyorNumber, Guid Id) : IRequest<Result<Unit, IValidationState>>;
}
