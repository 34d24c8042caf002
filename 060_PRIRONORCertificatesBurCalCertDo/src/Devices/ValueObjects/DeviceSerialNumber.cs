/*
 * Wraps a device serial number string that has passed validation; Create returns an instance only
 * when Validate succeeds, and Validate is public so input can be checked without building one.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

public sealed class DeviceSerialNumber : ValueObject
{
    public string Value { get; }

    private DeviceSerialNumber(string serialNumber)
    {
        Value = serialNumber;
    }

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return Value;
    }

    public override string ToString() => Value;

    public static Result<DeviceSerialNumber, IValidationState> Create(string serialNumber) =>
        Validate(serialNumber)
            .Map(
                () => new DeviceSerialNumber(serialNumber));

    /// <summary>
    /// The string must be non-null and 1 to 40 characters long: an empty string fails
    /// LongerThan(0), and a 41-character one fails NotLongerThan(40).
    /// </summary>
    public static Result<Unit, IValidationState> Validate(string serialNumber) =>
        ValidationStateBuilder.Pure()
            .AppendErrors(
                serialNumber.AutoRequireArgument(nameof(serialNumber))
                    .NotNull()
                    .LongerThan(0)
                    .NotLongerThan(40)
                    .Errors);
}
