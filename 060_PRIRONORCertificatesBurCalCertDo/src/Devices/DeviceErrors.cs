/*
 * Factory methods that each build a new ValidationError for one device-related failure, so callers
 * get a fixed error code and message per case. Every error here is created with no property name,
 * no attempted value and Critical severity; only the message text and error code differ, and three
 * of them put the given input into the message.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices;

public static class DeviceErrors
{
    /// <summary>
    /// The component type is interpolated by its enum name, so a Burette value gives 'Component
    /// type Burette is invalid'.
    /// </summary>
    public static ValidationError InvalidComponentType(ComponentType componentType) =>
        ValidationError.Create(
            null,
            $"Component type {componentType} is invalid",
            errorCode: "InvalidComponentType",
            attemptedValue: null,
            severity: ErrorSeverity.Critical);

    public static ValidationError CouldNotLoadCustomerDevices() =>
        ValidationError.Create(
            null,
            $"Could not load customer devices",
            errorCode: "CouldNotLoadCustomerDevices",
            attemptedValue: null,
            severity: ErrorSeverity.Critical);

    /// <summary>
    /// A null id is formatted through GetValueOrDefault, so the message reads 'Could not find
    /// device with id: '0'' rather than leaving the quotes empty.
    /// </summary>
    public static ValidationError DeviceNotFound(long? deviceId) =>
        ValidationError.Create(
            null,
            $"Could not find device with id: '{deviceId.GetValueOrDefault()}'",
            errorCode: "DeviceNotFound",
            attemptedValue: null,
            severity: ErrorSeverity.Critical);

    /// <summary>
    /// The serial number is passed through ThrowIfNull before its Value is read for the message.
    /// </summary>
    public static ValidationError SerialNumberNotFound(DeviceSerialNumber serialNumber) =>
        ValidationError.Create(
            null,
            $"Could not find device with serial number: '{serialNumber.ThrowIfNull(nameof(serialNumber)).Value}'",
            errorCode: "SerialNumberNotFound",
            attemptedValue: null,
            severity: ErrorSeverity.Critical);

    public static ValidationError TitratorIsRequired() =>
        ValidationError.Create(
            null,
            $"Titrator is required",
            errorCode: "TitratorIsRequired",
            attemptedValue: null,
            severity: ErrorSeverity.Critical);

    public static ValidationError BuretteDriveIsRequired() =>
        ValidationError.Create(
            null,
            $"Burette drive is required",
            errorCode: "BuretteDriveIsRequired",
            attemptedValue: null,
            severity: ErrorSeverity.Critical);

    public static ValidationError InvalidOperation() =>
        ValidationError.Create(
            null,
            "Invalid operation",
            errorCode: "InvalidOperation",
            attemptedValue: null,
            severity: ErrorSeverity.Critical);

}
