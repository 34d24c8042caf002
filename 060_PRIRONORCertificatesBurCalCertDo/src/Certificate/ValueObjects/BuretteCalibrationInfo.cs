using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using System;
using System.Collections.Generic;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;

/// <summary>
/// Represents the calibration details of a burette device.
/// </summary>
public sealed class BuretteCalibrationInfo : ValueObject
{
    /// <summary>
    /// Private constructor to prevent direct instantiation.
    /// </summary>
    private BuretteCalibrationInfo()
    {
    }

    /// <summary>
    /// Gets the serial number of the burette.
    /// </summary>
    public required string SerialNumber { get; init; }

    /// <summary>
    /// Gets the certification date before any calibration adjustments.
    /// </summary>
    public required DateTimeOffset AsFoundCertificationDate { get; init; }

    /// <summary>
    /// Gets the certification date after calibration adjustments.
    /// </summary>
    public required DateTimeOffset AsLeftCertificationDate { get; init; }

    /// <summary>
    /// Creates a validated instance of the BuretteCalibrationInfo.
    /// </summary>
    /// <param name="candidate">The candidate containing values for the burette's calibration information.</param>
    /// <returns>A result containing either the validated instance or validation errors.</returns>
    internal static Result<BuretteCalibrationInfo, IValidationState> Create(BuretteCalibrationInfoCandidate candidate)
    {
        // A null candidate throws instead of producing a validation error.
        candidate.ThrowIfNull(nameof(candidate));
        // The instance is built only after validation passes, so every created instance has a
        // non-empty serial number and two non-default dates.
        return Validate(candidate)
            .Map(_ => new BuretteCalibrationInfo
            {
                SerialNumber = candidate.SerialNumber,
                AsFoundCertificationDate = candidate.AsFoundCertificationDate,
                AsLeftCertificationDate = candidate.AsLeftCertificationDate
            });
    }

    /// <summary>
    /// Validates the given candidate to ensure it meets the required constraints.
    /// </summary>
    /// <param name="candidate">The candidate object containing the calibration information.</param>
    /// <returns>A result containing either the validated data or validation errors.</returns>
    private static Result<Unit, IValidationState> Validate(BuretteCalibrationInfoCandidate candidate)
    {
        candidate.ThrowIfNull(nameof(candidate));
        // All three checks always run, so one result can report every failing field together.
        return ValidationStateBuilder.Pure()
            .AppendErrors(candidate.SerialNumber.AutoRequireArgument().NotNullOrEmpty().Errors)
            .AppendErrors(candidate.AsFoundCertificationDate.AutoRequireArgument().NotDefault().Errors)
            .AppendErrors(candidate.AsLeftCertificationDate.AutoRequireArgument().NotDefault().Errors);
    }

    /// <inheritdoc />
    protected override IEnumerable<object> GetEqualityComponents()
    {
        // Equality covers the serial number and both dates, so two instances with the same values
        // are interchangeable.
        yield return SerialNumber;
        yield return AsFoundCertificationDate;
        yield return AsLeftCertificationDate;
    }
}
