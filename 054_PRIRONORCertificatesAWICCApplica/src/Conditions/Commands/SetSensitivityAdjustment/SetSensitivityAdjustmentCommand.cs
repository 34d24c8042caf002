/*
 * MediatR request carrying a SensitivityAdjustingDto; its handler replies with a Result holding
 * Unit on success or an IValidationState describing why it failed.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.SetSensitivityAdjustment
{
    public record SetSensitivityAdjustmentCommand(SensitivityAdjustingDto Adjustment) :
        IRequest<Result<Unit, IValidationState>>;

}
