using System;
using System.Runtime.Serialization;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Exceptions
{
    /// <summary>
    /// This exception type is intended to indicate that the value and/or arguments provided to the
    /// instance do not satisfy the criteria to construct the instance.
    /// </summary>
    [Serializable]
    public class DomainValidationException
        : DomainModelException
    {
        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        public DomainValidationException(string message)
            : base(message)
        {
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="inner">The inner exception that caused this exception.</param>
        public DomainValidationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>This constructor provides support for serialization.</summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected DomainValidationException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>The class constructor.</summary>
        /// <param name="errors">
        /// Provides the validation errors that cause the exception.
        /// </param>
        public DomainValidationException(ValidationErrorCollection errors)
            : base(errors)
        {
        }

        /// <summary>The class constructor.</summary>
        /// <param name="errors">
        /// Provides the validation errors that cause the exception.
        /// </param>
        public DomainValidationException(ValidationError[] errors)
            : base(errors)
        {
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="errors">
        /// Provides the validation errors that cause the exception.
        /// </param>
        public DomainValidationException(string message, ValidationError[] errors)
            : base(message, errors)
        {
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="inner">The inner exception that caused this exception.</param>
        /// <param name="errors">
        /// Provides the validation errors that cause the exception.
        /// </param>
        public DomainValidationException(
            string message,
            Exception inner,
            ValidationError[] errors)
            : base(message, inner, errors)
        {
        }

        /// <summary>This constructor exists for testing only.</summary>
        protected DomainValidationException()
        {
        }
    }
}
