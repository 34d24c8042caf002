/*
 * Turns measurement candidates into a fixed set of ten repetitions, numbered 1 to 10. A repetition
 * without a candidate or a value is kept with a null value. Present values are rounded by the
 * rounding service, using the context's rounding configuration. IsPartial is derived once, in the
 * constructor, and marks any set that lacks a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Extensions;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;

public sealed class DSensMeasurements : ValueObject
{
    private DSensMeasurements(
        IReadOnlyCollection<DSensMeasurement> measurements,
        DSensCalibrationContext context)
    {
        Measurements = measurements.ThrowIfNull(nameof(measurements));
        Context = context.ThrowIfNull(nameof(context));
        // Computed once from the finished list; because the properties are init-only, it stays in
        // step with Measurements.
        IsPartial = !HasMeasurements(measurements);
    }

    internal DSensCalibrationContext Context { get; init; }

    public IReadOnlyCollection<DSensMeasurement> Measurements { get; init; }
    
    internal  bool IsPartial { get; init; }

    internal static Result<DSensMeasurements, IValidationState> Create(
        IReadOnlyCollection<DSensMeasurementCandidate> candidates,
        IDSensRoundingService dSensRoundingService,
        DSensCalibrationContext context)
    {
        candidates.ThrowIfNull(nameof(candidates));
        dSensRoundingService.ThrowIfNull(nameof(dSensRoundingService));

        return ValidationStateBuilder
            .Pure()
            .Bind(_ => CreateMeasurements(context, candidates, dSensRoundingService))
            .Map(measurements => new DSensMeasurements(measurements.ToList(), context));
    }

    /// <summary>
    /// Only indexes 1 to 10 are looked up, so candidates with other indexes are dropped. For
    /// example, candidates at 1, 2 and 5 give ten measurements, seven of them with null values, and
    /// the set is partial. If any repetition fails to build, Aggregate fails the whole set.
    /// </summary>
    private static Result<IReadOnlyCollection<DSensMeasurement>, IValidationState> CreateMeasurements(
        DSensCalibrationContext context,
        IReadOnlyCollection<DSensMeasurementCandidate> candidates,
        IDSensRoundingService dSensRoundingService) =>
        Enumerable
            .Range(1, 10)
            .Select(
                repetitionIndex =>
                {
                    // With duplicate indexes the first candidate wins.
                    var candidate = candidates.FirstOrDefault(c => c.RepetitionIndex == repetitionIndex);

                    // A missing candidate gets the current time as Created. Rounding is applied
                    // only when a value exists.
                    return DSensMeasurement.Create(
                        repetitionIndex,
                        candidate?.Value is { } value
                            ? dSensRoundingService.RoundMeasurementValue(value, context.ToRoundingConfig())
                            : null,
                        candidate?.Created ?? DateTimeOffset.Now);
                })
            .Aggregate()
            .Map(collection => collection.AsReadOnlyCollection());

    /// <summary>
    /// Equality compares the measurements one by one in order; the context is not part of it.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        foreach (var measurement in Measurements)
        {
            yield return measurement;
        }
    }

    private static bool HasMeasurements(IReadOnlyCollection<DSensMeasurement> measurements)
    {
        // Create always supplies ten measurements, so in practice the result depends on every
        // value being present.
        return measurements.Count == 10 && measurements.All(m => m.HasValue);
    }
}
