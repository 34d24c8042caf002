/*
 * Pairs a polarization value with its unit of measure. The only way to get an instance is Create,
 * which accepts only the polarizations 2000, 0 and -2000. Two contexts are equal when both fields
 * match.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;

public sealed class DSensCalibrationContext : ValueObject
{
    /// <summary>
    /// The allowed values, matching the three polarizations the aggregate builds.
    /// </summary>
    private static readonly decimal[] _availablePolarizations = { 2000, 0, -2000 };

    private DSensCalibrationContext() { }

    public decimal PolarizationValue { get; init; }

    public DSensUnitOfMeasure UnitOfMeasure { get; init; }

    internal static Result<DSensCalibrationContext, IValidationState> Create(
        DSensCalibrationContextCandidate candidate)
    {
        candidate.ThrowIfNull(nameof(candidate));

        return Validate(candidate)
            .Map(_ => new DSensCalibrationContext
            {
                PolarizationValue = candidate.PolarizationValue,
                UnitOfMeasure = candidate.UnitOfMeasure
            });
    }

    /// <summary>
    /// Only PolarizationValue is checked; UnitOfMeasure is accepted as given. For example, 1000
    /// fails with InvalidPolarizationValue(1000).
    /// </summary>
    private static Result<Unit, IValidationState> Validate(DSensCalibrationContextCandidate candidate) =>
        ValidationStateBuilder
            .Pure()
            .AppendErrors(
                candidate.PolarizationValue
                    .AutoRequireArgument()
                    .In(_availablePolarizations, DSensCalibrationErrors.InvalidPolarizationValue(candidate.PolarizationValue))
                    .Errors);

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return PolarizationValue;
        yield return UnitOfMeasure;
    }
}
