/*
 * One repetition of a DSens reading; a null Value marks a reading not yet taken, and Create
 * rejects repetition indexes below 1.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.Extensions;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;

public sealed class DSensMeasurement : ValueObject
{
    private DSensMeasurement() { }

    public long RepetitionIndex { get; init; }

    public Numeric? Value { get; init; }

    /// <summary>Whether the reading has been taken.</summary>
    public bool HasValue => Value != null;

    public DateTimeOffset Created { get; init; }

    internal static Result<DSensMeasurement, IValidationState> Create(
        long repetitionIndex,
        Numeric? value,
        DateTimeOffset created)
    {
        // For example, an index of 0 yields the RepetitionIndexCannotBeLessThanOne error and no
        // measurement.
        return ValidationStateBuilder
            .Pure()
            .Ensure(_ => repetitionIndex >= 1, DSensCalibrationErrors.RepetitionIndexCannotBeLessThanOne())
            .Map(_ => new DSensMeasurement
            {
                RepetitionIndex = repetitionIndex,
                Value = value,
                Created = created
            });
    }

    /// <summary>
    /// Created is left out of equality, so two readings that differ only in timestamp compare
    /// equal.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return Value;
        yield return RepetitionIndex;
    }
}
