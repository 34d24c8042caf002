/*
 * Computes the burette drive results for the 10, 50 and 100 nominal strokes from the measurements
 * and test setup. Create first checks that both inputs are non-null. It then asks
 * BuretteDriveStrokeCalculations for each stroke, all using the same rounding service, and joins
 * the three outcomes into one value object or one failure.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects;

public sealed class BuretteDriveCalculations : ValueObject
{
    /// <summary>
    /// The constructor is private and the properties are init-only, so instances come only from
    /// Create.
    /// </summary>
    private BuretteDriveCalculations(){ }
    public BuretteDriveStrokeCalculations Stroke10 { get; init; }

    public BuretteDriveStrokeCalculations Stroke50 { get; init; }

    public BuretteDriveStrokeCalculations Stroke100 { get; init; }

    /// <summary>
    /// Equality compares the three stroke results in order: 10, 50, 100.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return Stroke10;
        yield return Stroke50;
        yield return Stroke100;
    }

    internal static Result<BuretteDriveCalculations, IValidationState> Create(
        BuretteDriveMeasurements measurements,
        BuretteDriveTestSetup testSetup,
        IBuretteDriveRoundingService roundingService)
    {
        // Bind runs the stroke calculations only if Validate succeeds, so a null input stops here
        // with its errors.
        return Validate(measurements, testSetup)
            .Bind(_ =>
                {
                    // All three strokes are computed before they are combined, so errors from
                    // every failing stroke are collected, not just the first.
                    var stroke10Result = BuretteDriveStrokeCalculations.Create(NominalStroke.For10, measurements, testSetup, roundingService);
                    var stroke50Result = BuretteDriveStrokeCalculations.Create(NominalStroke.For50, measurements, testSetup, roundingService);
                    var stroke100Result = BuretteDriveStrokeCalculations.Create(NominalStroke.For100, measurements, testSetup, roundingService);

                    // Flatten merges the error states when more than one result fails; Map builds
                    // the object only if all three succeed.
                    return stroke10Result.Combine(stroke50Result, Flatten)
                        .Combine(stroke100Result, Flatten)
                        .Map((stroke10, stroke50, stroke100) => new BuretteDriveCalculations { Stroke10 = stroke10, Stroke50 = stroke50, Stroke100 = stroke100 });
                }
            );
    }

    private static Result<Unit, IValidationState> Validate(BuretteDriveMeasurements measurements, BuretteDriveTestSetup testSetup)
    {
        // Each NotNull check appends to one shared state, so two null inputs are reported
        // together.
        return Pure()
            .AppendErrors(measurements.AutoRequireArgument().NotNull().Errors)
            .AppendErrors(testSetup.AutoRequireArgument().NotNull().Errors);
    }
}
