/*
 * A request with no fields, whose handler replies with Unit on success or a validation state
 * otherwise.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment
{

    public record PrepareWeightSetsEquipmentCommand : IRequest<Result<Unit, IValidationState>>
    {
    }

}
