/*
 * Describes one validation failure as a value object that can only be built through its static
 * factories, which fix the severity and, except for the full Create, leave the attempted value
 * null. Equality, which collections use to drop duplicates, rests on property name, code, severity
 * and attempted value, so the message and attributes never tell two errors apart.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation
{
    public class ValidationError : ValueObject
    {
        public IReadOnlyCollection<object> Attributes { get; }

        public string PropertyName { get; }

        public string ErrorCode { get; }

        public string ErrorMessage { get; }

        public object? AttemptedValue { get; }

        public ErrorSeverity Severity { get; }

        /// <summary>
        /// Message and attributes are left out, so two Critical errors for property "Name" with
        /// code "E1" and null attempted values are equal even when their wording differs.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return PropertyName;
            yield return ErrorCode;
            yield return Severity;
            yield return AttemptedValue;
        }

        /// <summary>
        /// Attributes holds the passed params array itself as its read-only collection.
        /// </summary>
        private ValidationError(
            string propertyName,
            string errorMessage,
            string errorCode,
            object? attemptedValue,
            ErrorSeverity severity = ErrorSeverity.Critical,
            params object[] attributes
        )
        {
            PropertyName = propertyName;
            ErrorMessage = errorMessage;
            ErrorCode = errorCode;
            AttemptedValue = attemptedValue;
            Severity = severity;
            Attributes = attributes;
        }

        /// <summary>
        /// This is the only factory that sets an attempted value; severity defaults to Critical and
        /// attributes to an empty array when none are passed.
        /// </summary>
        public static ValidationError Create(
            string propertyName,
            string errorMessage,
            string errorCode,
            object? attemptedValue,
            ErrorSeverity severity = ErrorSeverity.Critical,
            params object[] attributes
        )
        {
            return new ValidationError(
                propertyName,
                errorMessage,
                errorCode,
                attemptedValue,
                severity,
                attributes
            );
        }

        /// <summary>
        /// Critical severity with no attempted value (the same as Error).
        /// </summary>
        public static ValidationError Create(string propertyName, string errorMessage, string errorCode)
        {
            return Error(propertyName, errorMessage, errorCode);
        }

        /// <summary>
        /// Critical severity with a null attempted value; the code may be omitted and then stays
        /// null.
        /// </summary>
        public static ValidationError Error(
            string propertyName,
            string errorMessage,
            string errorCode = null,
            params object[] attributes
        )
        {
            return new ValidationError(
                propertyName,
                errorMessage,
                errorCode,
                null,
                ErrorSeverity.Critical,
                attributes
            );
        }

        /// <summary>
        /// Unlike Error, Warning and Info require a code argument.
        /// </summary>
        public static ValidationError Warning(
            string propertyName,
            string errorMessage,
            string errorCode,
            params object[] attributes
        )
        {
            return new ValidationError(
                propertyName,
                errorMessage,
                errorCode,
                null,
                ErrorSeverity.Warning,
                attributes
            );
        }

        public static ValidationError Info(
            string propertyName,
            string errorMessage,
            string errorCode,
            params object[] attributes
        )
        {
            return new ValidationError(
                propertyName,
                errorMessage,
                errorCode,
                null,
                ErrorSeverity.Info,
                attributes
            );
        }
    }
}
