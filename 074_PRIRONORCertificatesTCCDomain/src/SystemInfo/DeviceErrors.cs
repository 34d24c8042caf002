/*
 * Builds the validation errors and error codes used when checking system devices. Each factory
 * wraps a fixed message and code in ValidationError.Error with a null first argument. The string
 * constants let specifications report the same codes without building the error objects
 * themselves.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo;

public static class DeviceErrors
{
    /// <summary>
    /// SystemSpecifications passes this code to its In check, while the InvalidComponentType method
    /// below reports its own name as the code.
    /// </summary>
    public const string InvalidComponentTypeCode = "ComponentTypeIsInvalid";
    /// <summary>
    /// Shared by AtLeastOneDeviceIsRequired and SystemSpecifications, so both report the same code.
    /// </summary>
    public const string AtLeastOneDeviceIsRequiredCode = nameof( AtLeastOneDeviceIsRequired );

    public static ValidationError InvalidComponentType(ComponentType componentType)
    {
        return ValidationError.Error(null,
            errorMessage: $"Component type {componentType} is invalid",
            errorCode: nameof( InvalidComponentType )
        );
    }

    public static ValidationError ModelNameIsInvalid(string modelName)
    {
        return ValidationError.Error(null,
            errorMessage: $"Model name {modelName} is invalid",
            errorCode: nameof( ModelNameIsInvalid )
        );
    }

    public static ValidationError CouldNotLoadCustomerDevices()
    {
        return ValidationError.Error(null,
            errorMessage: "Could not load customer devices",
            errorCode: nameof( CouldNotLoadCustomerDevices )
        );
    }

    /// <summary>
    /// A null id is shown as 0, so DeviceNotFound(null) gives "Could not find device with id: '0'".
    /// </summary>
    public static ValidationError DeviceNotFound(long? deviceId)
    {
        return ValidationError.Error(null,
            errorMessage: $"Could not find device with id: '{deviceId ?? 0}'",
            errorCode: nameof( DeviceNotFound )
        );
    }

    /// <summary>
    /// Like DeviceNotFound, a null id appears as 0 in the message.
    /// </summary>
    public static ValidationError DeviceAlreadyAdded(long? deviceId)
    {
        return ValidationError.Error(null,
            errorMessage: $"Device '{deviceId ?? 0}' is already added",
            errorCode: nameof( DeviceAlreadyAdded )
        );
    }

    public static ValidationError AtLeastOneDeviceIsRequired()
    {
        return ValidationError.Error(null,
            errorMessage: "At least one device is required",
            errorCode: AtLeastOneDeviceIsRequiredCode
        );
    }

    /// <summary>
    /// Codes that SystemSpecifications attaches to its per-type element-limit checks.
    /// </summary>
    public const string BuretteDriveLimitCode = "BuretteDriveLimit";
    public const string DSensLimitCode = "DSensLimit";
}
