/*
 * Pairs an equipment descriptor with an optional equipment entity, and equality needs both to
 * match.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;

namespace NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;

public sealed class EquipmentValue : ValueObject {
    private EquipmentValue() {
    }

    public EquipmentDescriptor Descriptor { get; init; }
    public EquipmentEntity Value { get; init; }

    protected override IEnumerable<object> GetEqualityComponents() {
        yield return Descriptor;
        yield return Value;
    }

    public static Result<EquipmentValue, IValidationState> Create(EquipmentDescriptor descriptor, EquipmentEntity value = null) {
        // A null descriptor throws instead of returning a failed result, while a null value is
        // allowed and means no entity.
        if (descriptor == null) throw new ArgumentNullException(nameof(descriptor));

        // The object converts implicitly to a successful result, so this path never fails.
        return new EquipmentValue {
            Descriptor = descriptor,
            Value = value
        };
    }
}
