/*
 * Collects the string codes for device validation errors, along with factories that wrap several
 * of them in ValidationError values, all with Error severity. It also has two extensions that tag
 * the errors of a failed result with a conveyor or range number. Most factories pass a null
 * message and carry the rejected value as the attempted value, so the code is what identifies the
 * problem. The extensions rebuild every error into a fresh state started from Zero, so attribute
 * lists are replaced rather than extended, and the order of tagging matters.
 */
using MediatR;

using CSharpFunctionalExtensions;


using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.Certificates.DDD.Core.Application.Validation;

using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValidationMessages
{
    sealed internal class DeviceErrors
    {
        public const string DeviceInvalidAwiTypeErrorCode = "DeviceInvalidAwiType";

        public const string CertificateAwiTypeCriteriaNotMetErrorCode = "CertificateAwiTypeCriteriaNotMet";

        public const string CertificateDeviceLanesCriteriaNotMetErrorCode = "CertificateDeviceLanesCriteriaNotMet";

        public const string CertificateDeviceConveyorsCriteriaNotMetErrorCode = "CertificateDeviceConveyorsCriteriaNotMet";

        public const string SumScalePhysicalConveyorsInconsistencyErrorCode = "SumScalePhysicalConveyorsInconsistency";

        public const string SumScaleConveyorInvalidPositionErrorCode = "SumScaleConveyorInvalidPosition";

        public const string AllWeighModulesSameTypeErrorCode = "AllWeighModulesSameType";

        public const string AllConveyorsSameNumberOfRangesErrorCode = "AllConveyorsSameNumberOfRanges";

        public const string AllPhysicalConveyorsSameConfigurationErrorCode = "AllPhysicalConveyorsSameConfiguration";

        public const string SumScaleConveyorSameMaxCapErrorCode = "SumScaleConveyorSameMaxCap";

        public const string SumScaleConveyorLengthExceededErrorCode = "SumScaleConveyorLengthExceeded";

        public const string RangeHighResolutionPrecisionErrorCode = "RangeHighResolutionPrecisionError";

        public const string RangeResolutionLastSignificantDigitErrorCode = "RangeResolutionLastSignificantDigitError";
        
        public const string RangeHighResolutionNotNullErrorCode = "RangeHighResolutionNotNullError";

        public const string RangeHighResolutionGreaterThanZeroErrorCode = "RangeHighResolutionGreaterThanZeroError";
        
        public const string HighResolutionForTestAtLeastOneSelectedErrorCode = "HighResolutionForTestAtLeastOneSelectedError";

        /// <summary>
        /// nameof makes the code the constant's own identifier, so renaming the constant also
        /// changes the emitted code string.
        /// </summary>
        public const string MaxiumAllowedCapacityExceeded = nameof(MaxiumAllowedCapacityExceeded);

        /// <summary>
        /// The code string differs from the constant's name; consumers see the string value.
        /// </summary>
        public const string AwiTypeNotAllowedInFSMError = "FSMCheckweigherNotAllowed";

        public const string SpeedTypeCannotBeChangedError = "SpeedTypeCannotBeChanged";

        public const string SumScaleAllConveyorsSameConfigurationErrorCode = "SumScaleAllConveyorsSameConfiguration";

        public const string DGreaterThan0ErrorCode = "DGreaterThan0Error";

        public const string DNotEmptyErrorCode = "DNotEmptyError";

        public const string EGreaterThan0ErrorCode = "EGreaterThan0Error";

        public const string DGreaterThanEErrorCode = "DGreaterThanEError";

        public const string DGreaterThanCapacityErrorCode = "DGreaterThanCapacityError";

        public const string RangeResolutionTooManyNonZeroDigitsErrorCode = "RangeResolutionTooManyNonZeroDigitsError";

#pragma warning disable S1118
        public DeviceErrors() { }
#pragma warning restore S1118

        public static ValidationError RangeHighResolutionPrecisionError(string propertyName, decimal value)
            => ValidationError.Create(propertyName, null, RangeHighResolutionPrecisionErrorCode, value, ErrorSeverity.Error);
        
        public static ValidationError RangeResolutionTooManyNonZeroDigitsError(string propertyName, decimal value)
            => ValidationError.Create(propertyName, null, RangeResolutionTooManyNonZeroDigitsErrorCode, value, ErrorSeverity.Error);

        public static ValidationError RangeResolutionLastSignificantError(string propertyName, decimal value)
            => ValidationError.Create(propertyName, null, RangeResolutionLastSignificantDigitErrorCode, value, ErrorSeverity.Error);

        public static ValidationError RangeHighResolutionNotNullError(string propertyName)
            => ValidationError.Create(propertyName, null, RangeHighResolutionNotNullErrorCode, null, ErrorSeverity.Error);

        public static ValidationError RangeHighResolutionGreaterThanZeroError(string propertyName, decimal value)
            => ValidationError.Create(propertyName, null, RangeHighResolutionGreaterThanZeroErrorCode, value, ErrorSeverity.Error);
        
        public static ValidationError HighResolutionForTestAtLeastOneSelectedError(string propertyName)
            => ValidationError.Create(propertyName, null, HighResolutionForTestAtLeastOneSelectedErrorCode, null, ErrorSeverity.Error);

        /// <summary>
        /// Builds its message inline; for example, maxValue 30 and uom "kg" give "One of the
        /// Conveyors exceeds maximum allowed value (30 kg)". Both values are also passed after the
        /// severity, and no attempted value is recorded.
        /// </summary>
        public static ValidationError MaxiumAllowedCapacityExceededError(string propertyName, decimal maxValue, string uom)
            => ValidationError.Create(
                propertyName,
                $"One of the Conveyors exceeds maximum allowed value ({maxValue} {uom})",
                MaxiumAllowedCapacityExceeded,
                null,
                ErrorSeverity.Error,
                maxValue, uom);

        /// <summary>
        /// Uses an empty rather than null message and passes the weighing type after the severity.
        /// </summary>
        public static ValidationError AutomaticWeighingDeviceNotAllowedInFsm(string propertyName, string weighingType)
            => ValidationError.Create(propertyName, string.Empty, AwiTypeNotAllowedInFSMError, null, severity: ErrorSeverity.Error, weighingType);
        
        /// <summary>
        /// Unlike the other factories, this one fixes the property name and message itself and sets
        /// no error code.
        /// </summary>
        public static ValidationError CorrectionFactorTypeNotAvailable()
            => ValidationError.Create("CorrectionFactorType", "Selected correction factor type is not available for this type of the device", null, null, ErrorSeverity.Error);

        /// <summary>
        /// Being an expression-bodied property, it creates a new ValidationError on each access;
        /// the property name comes from DeviceReadModel via nameof.
        /// </summary>
        public static ValidationError SpeedTypeCannotBeChanged
            => ValidationError.Create(nameof(ReadModels.DeviceReadModel.ConfiguredSpeedNotInSpeedUnits), null, SpeedTypeCannotBeChangedError, null, ErrorSeverity.Error);
    }

    static class DeviceErrorsExtensions
    {
        /// <summary>
        /// A success passes through untouched. On failure, each error is recreated with
        /// conveyorNumber followed by only its first existing attribute, or null when it has none.
        /// For example, an error tagged by range 1 ([1]) becomes [3, 1] for conveyor 3.
        /// </summary>
        public static Result<T, IValidationState> WithConveyorAttribute<T>(this Result<T, IValidationState> result, int conveyorNumber)
            => result.MapError(err => ValidationStateBuilder.AppendErrors(
                    ValidationStateBuilder.Zero(),
                    err.ToErrors().Select(x => ValidationError.Create(x.PropertyName, x.ErrorMessage, x.ErrorCode, x.AttemptedValue, x.Severity, conveyorNumber, x.Attributes.FirstOrDefault())))
                .Error);

        /// <summary>
        /// Replaces all existing attributes with rangeNumber alone. Tagging [3, 1] with range 2
        /// gives [2] and loses the conveyor number, so the range tag must be applied before the
        /// conveyor tag.
        /// </summary>
        public static Result<T, IValidationState> WithRangeAttribute<T>(this Result<T, IValidationState> result, int rangeNumber)
            => result.MapError(err => ValidationStateBuilder.AppendErrors(
                    ValidationStateBuilder.Zero(),
                    err.ToErrors().Select(x => ValidationError.Create(x.PropertyName, x.ErrorMessage, x.ErrorCode, x.AttemptedValue, x.Severity, rangeNumber)))
                .Error);
    }
}
