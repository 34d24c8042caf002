/*
 * Holds a device's editable model, asset number and manufacturer as a value object that can only
 * be obtained through Create. Create runs Validate on the candidate and builds the instance only
 * when that succeeds, copying the three strings unchanged; equality then compares all three fields
 * in order.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

public sealed class DeviceEditableDetails : ValueObject
{
    private DeviceEditableDetails()
    {
    }

    public required string? Model { get; init; }

    public required string? AssetNumber { get; init; }

    public required string? Manufacturer { get; init; }

    internal static Result<DeviceEditableDetails, IValidationState> Create(
        DeviceEditableDetailsCandidate candidate,
        params object[] validationAttributes) =>
        Validate(candidate, validationAttributes)
            .Map(id => new DeviceEditableDetails
            {
                Model = candidate.Model,
                AssetNumber = candidate.AssetNumber,
                Manufacturer = candidate.Manufacturer
            });

    /// <summary>
    /// Errors of all three fields are appended to one builder, so a single call can report several
    /// problems. Only Model and Manufacturer get FieldRequired; the length limits are 40, 40 and
    /// 30, so a 31-character manufacturer fails. validationAttributes is forwarded to every rule.
    /// </summary>
    private static Result<Unit, IValidationState> Validate(
        DeviceEditableDetailsCandidate candidate,
        params object[] validationAttributes)
    {
        // The candidate is passed through ThrowIfNull before any of its fields are read.
        candidate.ThrowIfNull(nameof(candidate));

        return ValidationStateBuilder.Pure()
                    .AppendErrors(candidate.Model.AutoRequireArgument("candidate.Model")
                        .FieldRequired(validationAttributes)
                        .MaxLength(40, validationAttributes)
                        .Errors)
                    .AppendErrors(candidate.AssetNumber.AutoRequireArgument("candidate.AssetNumber")
                        .MaxLength(40, validationAttributes)
                        .Errors)
                    .AppendErrors(candidate.Manufacturer.AutoRequireArgument("candidate.Manufacturer")
                        .FieldRequired(validationAttributes)
                        .MaxLength(30, validationAttributes)
                        .Errors);
    }

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return Model;
        yield return AssetNumber;
        yield return Manufacturer;
    }
}
