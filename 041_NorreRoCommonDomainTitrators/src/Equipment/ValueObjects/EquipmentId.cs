/*
 * Identifier value object for equipment over a positive long, built through Create, compared and
 * ordered by its value and printed in invariant culture.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.Generic;
using System.Globalization;

namespace NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;

public class EquipmentId : ValueObject, System.IComparable<EquipmentId> {
    public long Value { get; }


    /// <summary>
    /// Protected, so only Create or a subclass can build an id, and a subclass constructor skips
    /// the positive check.
    /// </summary>
    protected EquipmentId(long id) {
        Value = id;
    }

    public override string ToString() {
        return Value.ToString(CultureInfo.InvariantCulture);
    }

    public static Result<EquipmentId, IValidationState> Create(long id) {
        // Check runs Validate and turns its errors into a failed result, so Create(0) or
        // Create(-5) fails while Create(1) yields an id.
        return ValidationStateBuilder.Pure(id)
            .Check(Validate)
            .Map(_ => new EquipmentId(id));
    }

    public static Result<Unit, IValidationState> Validate(long id) {
        if (id <= 0) {
            return ValidationStateBuilder.Zero()
                .AppendError(ValidationError.Error(
                    propertyName: null, errorMessage: "Equipment id must be positive")
                );
        }

        return ValidationStateBuilder.Pure();
    }

    /// <summary>
    /// A null other sorts before this id.
    /// </summary>
    public int CompareTo(EquipmentId other) => other is null ? 1 : Value.CompareTo(other.Value);

    protected override IEnumerable<object> GetEqualityComponents() {
        yield return Value;
    }
}
