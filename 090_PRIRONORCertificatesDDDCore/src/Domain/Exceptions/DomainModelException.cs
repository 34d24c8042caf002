/*
 * Carries domain validation failures as an exception: constructors that take validation errors
 * store them in Errors and, unless a message is given, use the first error's ErrorMessage as the
 * exception message.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Exceptions
{
    [Serializable]
    public class DomainModelException : Exception
    {
        /// <summary>
        /// Starts as ValidationErrorCollection.Empty, so constructors that take only a message or
        /// an inner exception leave a non-null collection.
        /// </summary>
        public ValidationErrorCollection Errors { get; } = ValidationErrorCollection.Empty;

        protected DomainModelException()
        { }

        public DomainModelException(string message)
        : base(message)
        { }

        public DomainModelException(string message, Exception inner)
        : base(message, inner)
        { }

        /// <summary>
        /// A null or empty collection gives the base constructor a null message through the
        /// null-conditional chain.
        /// </summary>
        public DomainModelException(ValidationErrorCollection errors) : base(errors?.FirstOrDefault()?.ErrorMessage)
        {
            Errors = errors;
        }

        public DomainModelException(ValidationError[] errors) : base(errors?.FirstOrDefault()?.ErrorMessage)
        {
            Errors = errors;
        }

        public DomainModelException(string message, ValidationError[] errors) : base(message)
        {
            Errors = errors;
        }

        public DomainModelException(string message, Exception inner, ValidationError[] errors) : base(message, inner)
        {
            Errors = errors;
        }

        protected DomainModelException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
