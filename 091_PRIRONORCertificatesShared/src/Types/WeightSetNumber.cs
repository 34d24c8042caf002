namespace PRIRONOR.Certificates.Shared.Types;

using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

/// <summary>
/// The number (a text) of a weight set; compared ordinally. A string converts to it implicitly,
/// so a lookup by the plain number works.
/// </summary>
public class WeightSetNumber : ValueObject, IComparable<WeightSetNumber>
{
    public string Value { get; }

    private WeightSetNumber(string value)
    {
        this.Value = value;
    }

    public override string ToString() => this.Value;

    public static Result<WeightSetNumber, IValidationState> Create(string weightSetNumber)
    {
        return Validate(weightSetNumber)
            .Map(() => new WeightSetNumber(weightSetNumber));
    }

    public static Result<Unit, IValidationState> Validate(string weightSetNumber)
    {
        return ValidationStateBuilder.Pure()
            .AppendErrors(weightSetNumber.AutoRequireArgument(nameof(weightSetNumber)).NotNullOrEmpty().Errors);
    }

    public static implicit operator WeightSetNumber(string weightSetNumber)
        => weightSetNumber == null ? null : new WeightSetNumber(weightSetNumber);

    public int CompareTo(WeightSetNumber other)
        => other is null ? 1 : string.CompareOrdinal(this.Value, other.Value);

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return this.Value;
    }
}
