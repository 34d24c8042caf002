using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.AddOrUpdateCorrectionFactorIndication
{
    /// <summary>
    /// A comand to Add or update a Correction Factor Indication
    /// </summary>
    /// <param name="LaneNumber">The number of the Lane where the Correction Factor Indication will be Added or updated</param>
    /// <param name="ConveyorNumber">The number of the Conveyor where the Correction Factor Indication will be Added or updated</param>
    /// <param name="CorrectionFactorIndication">The Correction Factor Indication to Add or udate</param>
    public record AddOrUpdateCorrectionFactorIndicationCommand(int LaneNumber, int ConveyorNumber, CorrectionFactorIndicationDto CorrectionFactorIndication)
        : IRequest<Result<Guid, IValidationState>>;
}
