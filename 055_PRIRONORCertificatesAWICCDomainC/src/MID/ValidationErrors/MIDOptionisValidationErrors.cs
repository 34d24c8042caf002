/*
 * Defines the validation errors and codes for MID options. Both errors are tied to the TareValue
 * field with error severity.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValidationErrors
{
    using PRIRONOR.Certificates.DDD.Core.Application.Validation;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    public static class MIDOptionisValidationErrors
    {
        public const string ValueGreaterThenMaxDeviceCapacityErrorCode = "ValueGreaterThenMaxDeviceCapacity";
        /// <summary>
        /// The maximum capacity and unit of measure are passed to ValidationError.Create as extra
        /// arguments after the error severity.
        /// </summary>
        public static ValidationError ValueGreaterThenMaxDeviceCapacityError(decimal maxCap, string uom) => ValidationError.Create(
            "TareValue",
            string.Empty,
            ValueGreaterThenMaxDeviceCapacityErrorCode,
            null,
            ErrorSeverity.Error,
            maxCap, uom);

        /// <summary>
        /// This is an expression-bodied property, so each read builds a new ValidationError.
        /// </summary>
        public static ValidationError TareValueInUseError => ValidationError.Create(
            "TareValue",
            string.Empty,
            TareValueInUseErrorCode,
            null,
            ErrorSeverity.Error);

        public const string TareValueInUseErrorCode = "TareValueInUse";
    }

}
