/*
 * Carries the equipment type to remove as a MediatR request. The result is Unit on success or a
 * validation state on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Application.Titrators.Equipment.Commands;

public record RemoveEquipmentCommand : IRequest<Result<Unit, IValidationState>>
{
    public RemoveEquipmentCommand(EquipmentType EquipmentType)
    {
        this.EquipmentType = EquipmentType;
    }

    /// <summary>
    /// The property is init-only, so a with expression can produce a copy that targets another
    /// type.
    /// </summary>
    public EquipmentType EquipmentType { get; init; }

    public void Deconstruct(out EquipmentType EquipmentType)
    {
        EquipmentType = this.EquipmentType;
    }
}
