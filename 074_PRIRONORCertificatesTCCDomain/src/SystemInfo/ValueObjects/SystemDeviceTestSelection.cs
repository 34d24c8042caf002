using System.Collections.Generic;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;

/// <summary>
/// Test options chosen for a system. Equality compares all four flags, so two selections with the
/// same flags are equal.
/// </summary>
public sealed class SystemDeviceTestSelection : ValueObject
{
    private SystemDeviceTestSelection() { }

    /// <summary>
    ///     Skip as found tests for titration canned tests?
    /// </summary>
    public bool SkipAsFound { get; init; }

    /// <summary>
    ///     Use 40 ml drive syringe test point (only if updated PRIRONOR.PLM.Service supports this).
    /// </summary>
    public bool UseStrokeLength40 { get; init; }

    /// <summary>
    ///     Use 65cc test point for 40cc and 50cc drive syringes (only if updated PRIRONOR.PLM.Service supports this).
    /// </summary>
    public bool UseStrokeLength65 { get; init; }

    /// <summary>
    ///     Perform Zero and Span check for Digital PS calibration.
    /// </summary>
    public bool DigitalPolarizedSensorCalibration { get; init; }

    /// <summary>
    /// Always succeeds for a non-null candidate; a null candidate throws instead of returning a
    /// validation error.
    /// </summary>
    internal static Result<SystemDeviceTestSelection, IValidationState> Create(SetTestSelectionCandidate candidate)
    {
        candidate.ThrowIfNull( nameof(candidate) );

        return new SystemDeviceTestSelection
        {
            SkipAsFound = candidate.SkipAsFound,
            UseStrokeLength40 = candidate.UseStrokeLength40,
            UseStrokeLength65 = candidate.UseStrokeLength65,
            DigitalPolarizedSensorCalibration = candidate.DigitalPolarizedSensorCalibration
        };
    }

    /// <summary>
    /// Defaults: as-found tests run, the 40 ml point is off, and the 65cc point and the digital PS
    /// check are on.
    /// </summary>
    internal static SetTestSelectionCandidate DefaultCandidate =>
        new SetTestSelectionCandidate(
            SkipAsFound: false,
            UseStrokeLength40: false,
            UseStrokeLength65: true,
            DigitalPolarizedSensorCalibration: true
        );

    /// <summary>
    /// A new flag must also be yielded here, or selections differing only in that flag compare
    /// equal.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return SkipAsFound;
        yield return UseStrokeLength40;
        yield return UseStrokeLength65;
        yield return DigitalPolarizedSensorCalibration;
    }
}
