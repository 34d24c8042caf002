using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages
{
    /// <summary>
    /// Contains validation errors that are specific to the indication.
    /// </summary>
    internal static class IndicationErrors
    {
        /// <summary>
        /// Error code for case when indication to test load is off by 5% beyond pattern
        /// acceptable tolerance.
        /// </summary>
        public const string NotWithin5PercentTestLoadValueErrorCode =
            "IndicationNotWithin5PercentTestLoadValue";

        /// <summary>
        /// Error code used to indicate that device's maximum capacity was exceeded.
        /// </summary>
        public const string DeviceMaxCapacityExceededErrorCode =
            "IndicationDeviceMaxCapacityExceeded";

        /// <summary>
        /// Indication specific hint attribute..
        /// </summary>
        public const string HintAttribute = "Type.Hint";

        /// <summary>
        /// Error code of an indication below the allowed minimum (zero).
        /// </summary>
        public const string IndicationMinimumValue = nameof(IndicationMinimumValue);

        /// <summary>
        /// Applies extra attributed associated with current indication.
        /// Those attributes are intended to be used to indicate which indication
        /// associated with a validation error.
        /// </summary>
        /// <param name="errors">
        /// The current collection of validation errors.
        /// </param>
        /// <returns>The collection of validation errors with indication specific hints.
        /// </returns>
        public static IEnumerable<ValidationError> WithIdAttribute(
            this IEnumerable<ValidationError> errors, Guid indicationId)
            => errors.Select(x => ValidationError.Create(
                                x.PropertyName,
                                x.ErrorMessage,
                                x.ErrorCode,
                                default,
                                x.Severity,
                                new object[] { indicationId }
                                .Concat(x.Attributes)
                                .ToArray()
                               ));

        /// <summary>
        /// The error returned when difference between submitted indication and test load value exceeds 5%
        /// </summary>
        public static ValidationError NotWithin5PercentTestLoadValue(string propertyName, Guid indicationId) =>
            ValidationError.Create(
                propertyName, string.Empty,
                NotWithin5PercentTestLoadValueErrorCode,
                default,
                ErrorSeverity.Info,
                indicationId, HintAttribute);

        /// <summary>
        /// The error returned when indication exceeds device's max capacity.
        /// </summary>
        /// <returns>The <see cref="ValidationError"/>.</returns>
        public static ValidationError DeviceMaxCapacityExceeded(
            string propertyName, Guid indicationId) =>
            ValidationError.Create(
                propertyName,
                string.Empty,
                DeviceMaxCapacityExceededErrorCode,
                default,
                ErrorSeverity.Warning,
                indicationId, HintAttribute);
    }
}
