/*
 * Holds at most one equipment entity, built from a candidate by the injected mapper, together with
 * an availability flag that starts true. Availability and the held item change independently:
 * ChangeAvailability never clears the item, and RemoveEquipment never changes availability.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;

namespace NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;

public class EquipmentHolder<TEquipmentCandidate, TEquipment> where TEquipment : EquipmentEntity {
    private readonly ITypeMapper<TEquipmentCandidate, Result<TEquipment, IValidationState>> _mapper;

    public EquipmentHolder(ITypeMapper<TEquipmentCandidate, Result<TEquipment, IValidationState>> mapper) {
        _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        IsAvailable = true;
    }

    protected TEquipment Item { get; set; }
    public bool IsAvailable { get; private set; }

    public bool HasItem => Item != null;

    /// <summary>
    /// Tap stores the entity only on success. On failure the earlier item stays and the mapper's
    /// errors are returned.
    /// </summary>
    public virtual Result<Unit, IValidationState> SetEquipment(TEquipmentCandidate candidate)
        => _mapper.Map(candidate)
            .Tap(entity => Item = entity)
            .AsUnit();


    public virtual Result<Unit, IValidationState> RemoveEquipment() {
        Item = null;
        return ValidationStateBuilder.Pure();
    }

    public virtual Result<Unit, IValidationState> ChangeAvailability(bool isAvailable) {
        IsAvailable = isAvailable;

        return ValidationStateBuilder.Pure();
    }

    /// <summary>
    /// Succeeds even when nothing is held, carrying null, so check HasItem first.
    /// </summary>
    public virtual Result<TEquipment, IValidationState> GetEquipment() => ValidationStateBuilder.Pure(Item);
}
