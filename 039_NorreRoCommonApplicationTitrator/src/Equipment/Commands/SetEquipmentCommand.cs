/*
 * Wraps one EquipmentDto in a MediatR request. The result is Unit on success or a validation state
 * on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

namespace NorreRo.Common.Application.Titrators.Equipment.Commands;

public record SetEquipmentCommand : IRequest<Result<Unit, IValidationState>>
{
    public SetEquipmentCommand(EquipmentDto Equipment)
    {
        this.Equipment = Equipment;
    }

    public EquipmentDto Equipment { get; init; }

    /// <summary>
    /// Deconstruct hands back the same reference that the property holds.
    /// </summary>
    public void Deconstruct(out EquipmentDto Equipment)
    {
        Equipment = this.Equipment;
    }
}
