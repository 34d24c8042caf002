/*
 * Exception carrying a read-only collection of ValidationError items. ValidationBehavior and
 * ValidationPreprocessor throw it with the combined validator errors, and MediatorRequestCourier
 * catches it and returns those errors as a failed result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Application.Exceptions
{
    [Serializable]
    public class CommandValidationException : Exception
    {
        /// <summary>
        /// Constructors that do not set Errors, such as the message-only and serialization ones,
        /// leave this empty array.
        /// </summary>
        public IReadOnlyCollection<ValidationError> Errors { get; } = Array.Empty<ValidationError>();

        protected CommandValidationException() { }
        public CommandValidationException(string message) : base(message) { }
        public CommandValidationException(ValidationErrorCollection errors)
        {
            Errors = errors;
        }
        public CommandValidationException(ValidationError[] errors)
        {
            Errors = errors;
        }
        public CommandValidationException(string message, ValidationError[] errors) : base(message)
        {
            Errors = errors;
        }
        public CommandValidationException(string message, System.Exception inner, ValidationError[] errors) : base(message, inner)
        {
            Errors = errors;
        }
        /// <summary>
        /// Errors is not read from info, so after deserialization it keeps the empty default.
        /// </summary>
        protected CommandValidationException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
        protected CommandValidationException(string message, System.Exception innerException) :
                   base(message, innerException)
        { }
    }
}
