/*
 * Wraps a Guid as an identifier value object that can only be built through Create, which runs
 * Validate first and wraps the Guid only when no errors come back. Equality and ordering both use
 * the Guid.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using System;
using System.Collections.Generic;

namespace NorreRo.Common.Domain.Titrators.Common.ValueObjects;

public sealed class ComponentId : ValueObject, IComparable<ComponentId> {
    private ComponentId() {
    }

    public Guid Value { get; init; }


    public static Result<ComponentId, IValidationState> Create(Guid id) {
        return Validate(id)
            .Map(_ => new ComponentId { Value = id });
    }

    public static Result<Unit, IValidationState> Validate(Guid id) {
        return ValidationStateBuilder.Pure()
            .AppendErrors(id.AutoRequireArgument()
                .NotDefault().Errors);
    }

    public override string ToString() {
        return Value.ToString();
    }

    /// <summary>
    /// A null other sorts before this instance.
    /// </summary>
    public int CompareTo(ComponentId other) => other is null ? 1 : Value.CompareTo(other.Value);

    protected override IEnumerable<object> GetEqualityComponents() {
        yield return Value;
    }
}
