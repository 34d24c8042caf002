/*
 * Factory methods for validation errors that carry no property name. Each pairs a fixed message
 * with a public code constant, so callers can match an error by its code rather than its text. The
 * messages are built fresh on every call.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment;

public static class TestEquipmentErrors
{
    public const string EquipmentTypeIsNotSupportedCode = "EquipmentTypeIsNotSupported";
    public const string BalanceIsRequiredCode = "BalanceIsRequired";
    public const string ReferenceBuretteIsRequiredCode = "ReferenceBuretteIsRequired";

    /// <summary>
    /// The message interpolates the rejected equipment type, while the code stays the same for
    /// every type.
    /// </summary>
    public static ValidationError EquipmentTypeIsNotSupported(EquipmentType eqType) => ValidationError.Error(propertyName: null, errorMessage: $"Equipment {eqType} is not supported", errorCode: EquipmentTypeIsNotSupportedCode);

    public static ValidationError BalanceIsRequired() => ValidationError.Error(propertyName: null, errorMessage: "Balance is required", errorCode: BalanceIsRequiredCode);

    public static ValidationError ReferenceBuretteIsRequired() => ValidationError.Error(propertyName: null, errorMessage: "Reference burette is required", errorCode: ReferenceBuretteIsRequiredCode);
}
