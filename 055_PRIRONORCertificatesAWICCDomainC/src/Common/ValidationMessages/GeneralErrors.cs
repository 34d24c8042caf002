using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages
{
    /// <summary>
    /// Contains validation errors that are not related to any of the bounded contexts
    /// </summary>
    public static class GeneralErrors
    {
        /// <summary>
        /// The invalid stage provided error code
        /// </summary>
        public const string InvalidStageProvidedErrorCode = "InvalidStageProvided";

        /// <summary>
        /// The reason required error code
        /// </summary>
        public const string IndicationChangeReason = "reason.required";

        /// <summary>
        /// The value required error code
        /// </summary>
        public const string ValueRequiredErrorCode = "ValueRequired";

        /// <summary>
        /// The value greater or equal to error code
        /// </summary>
        public const string ValueGreaterOrEqualToErrorCode = "ValueGreaterOrEqualTo";

        /// <summary>
        /// The maximum number of decimal places error code
        /// </summary>
        public const string MaximumNumberOfDecimalPlacesErrorCode = "MaximumNumberOfDecimalPlaces";

        /// <summary>
        /// The range high resolution finer than d error code
        /// </summary>
        public const string RangeHighResolutionFinerThanDErrorCode = "RangeHighResolutionFinerThanDError";

        /// <summary>
        /// The date must not be greater than today error code
        /// </summary>
        public const string DateMustNotBeGreaterThanTodayError = "DateMustNotBeGreaterThanTodayError";

        /// <summary>
        /// The indication USB resolution error code
        /// </summary>
        public const string IndicationUSBResolutionErrorCode = "IndicationUSBResolutionError";

        /// <summary>
        /// The element not found error code
        /// </summary>
        public const string CollectionElementNotFoundErrorCode = "element.does.not.exist.in.collection";

        /// <summary>
        /// The property required error code.
        /// </summary>
        public const string PropertyRequiredErrorCode = "required.property.is.null";

        /// <summary>
        /// The LMDC file corrupted error code
        /// </summary>
        public const string LMDCFileCorruptedCode = "LMDCFileCorruptedError";

        /// <summary>
        /// The USB file corrupted error code
        /// </summary>
        public const string USBFileCorruptedCode = "USBFileCorruptedError";

        /// <summary>
        /// Indicates that user did not use allowed number of decimal places
        /// </summary>
        /// <param name="decimalPlaces">
        /// The number of decimal places allowed
        /// </param>
        /// <returns>
        /// The <see cref="ValidationError"/>.
        /// </returns>
        public static ValidationError MaxiumumAllowedDecimalPlaces(
            int decimalPlaces, string propertyName) =>
            ValidationError
                .Create(
                    propertyName,
                    $"Maximum allowed number of decimal places is {decimalPlaces}",
                    MaximumNumberOfDecimalPlacesErrorCode,
                    default,
                    ErrorSeverity.Critical);

        /// <summary>
        /// Returns an error that indicates that the element of the collection
        /// with a given id doesn't exist.
        /// </summary>
        /// <param name="elementId">
        /// The id used to lookup the element of the collection.
        /// </param>
        /// <returns>
        /// The <see cref="ValidationError"/>.
        /// </returns>
        public static ValidationError ElementNotFound<T>(
            T elementId, string propertyName) =>
            ValidationError
                .Create(
                    propertyName,
                    $"Element with identity {elementId} does not exist",
                    "element.does.not.exists",
                    default,
                    ErrorSeverity.Critical);

        /// <summary>
        /// Like ElementNotFound, but the message names the collection and the item type. It also
        /// uses the CollectionElementNotFoundErrorCode constant instead of a literal code.
        /// </summary>
        public static ValidationError CollectionElementNotFound<T, TCollectionItem>(
                    T elementId, string propertyName, string collectionName) =>
                    ValidationError
                        .Create(
                            propertyName,
                            $"Element with identity {elementId} does not exist in a {collectionName} collection of {typeof(TCollectionItem)}",
                            CollectionElementNotFoundErrorCode,
                            default,
                            ErrorSeverity.Critical);

        /// <summary>
        /// The property value is never read; only its static type T appears in the message. A null
        /// argument therefore still gives a meaningful error.
        /// </summary>
        public static ValidationError PropertyRequired<T>(T? property, string propertyName)
            => ValidationError.Create(
                propertyName,
                $"Property of type {typeof(T)} is required",
                PropertyRequiredErrorCode,
                default,
                ErrorSeverity.Critical);

        /// <summary>
        /// No message text is set, so the error code is the only thing that identifies the failure.
        /// Any text shown to the user must come from that code.
        /// </summary>
        public static ValidationError LMDCFileCorruptedError(string propertyName = null)
            => ValidationError.Create(
                propertyName,
                null,
                LMDCFileCorruptedCode,
                default,
                ErrorSeverity.Critical);

        /// <summary>
        /// Same shape as LMDCFileCorruptedError. The two errors differ only in their code.
        /// </summary>
        public static ValidationError USBFileCorruptedError(string propertyName)
            => ValidationError.Create(
                propertyName,
                null,
                USBFileCorruptedCode,
                default,
                ErrorSeverity.Critical);

        /// <summary>
        /// No message text is set; callers recognise this error by
        /// IndicationUSBResolutionErrorCode.
        /// </summary>
        public static ValidationError IndicationUSBResolutionError(string propertyName)
            => ValidationError.Create(
                propertyName,
                null,
                IndicationUSBResolutionErrorCode,
                default,
                ErrorSeverity.Critical);

        /// <summary>
        /// The property name is fixed to "Reason", whatever property was validated. The code comes
        /// from the IndicationChangeReason constant.
        /// </summary>
        public static ValidationError ReasonRequired() =>
            ValidationError.Create(
                "Reason",
                "Reason cannot be empty",
                IndicationChangeReason,
                default,
                ErrorSeverity.Critical);

        /// <summary>
        /// The rejected value is passed as the error's value argument. The other errors in this
        /// class pass default there.
        /// </summary>
        public static ValidationError RangeHighResolutionFinerThanDError(
            string propertyName, decimal value) =>
            ValidationError
                .Create(
                    propertyName,
                    null,
                    RangeHighResolutionFinerThanDErrorCode,
                    value,
                    ErrorSeverity.Critical);

        /// <summary>
        /// Only the property name varies. The comparison with today is made by the caller.
        /// </summary>
        public static ValidationError DateMustNotBeGreaterThanToday(string propertyName)
            => ValidationError.Create(
                propertyName,
                "The date must not be greater than today",
                DateMustNotBeGreaterThanTodayError,
                default,
                ErrorSeverity.Critical);
    }
}
