using System;
using System.Linq;
using System.Runtime.Serialization;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Exceptions
{
    /// <summary>Indicates a semantic validation failure, optionally naming the offending argument.</summary>
    [Serializable]
    public class SemanticValidationException
        : DomainModelException
    {
        /// <summary>The argument name.</summary>
        public string ArgumentName { get; }

        /// <summary>This constructor exists for testing only.</summary>
        protected SemanticValidationException()
        {
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="argumentName">The argument name.</param>
        public SemanticValidationException(string message, string argumentName)
            : base(message)
        {
            // The name is stored unchecked, so null or empty values pass through to ArgumentName.
            ArgumentName = argumentName;
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="argumentName">The argument name.</param>
        /// <param name="inner">The inner exception.</param>
        public SemanticValidationException(string message, string argumentName, Exception inner)
            : base(message, inner)
        {
            // The name is stored unchecked, as in the message-only overload. The inner exception
            // does not affect it.
            ArgumentName = argumentName;
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="argumentName">The argument name.</param>
        /// <param name="errors">The validation errors.</param>
        public SemanticValidationException(string message, string argumentName, ValidationError[] errors)
            : base(message, errors)
        {
            // The explicit argumentName is stored as given, even when it differs from the
            // PropertyName of any supplied error. Nothing is derived from the errors here.
            ArgumentName = argumentName;
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="argumentName">The argument name.</param>
        /// <param name="inner">The inner exception.</param>
        /// <param name="errors">The validation errors.</param>
        public SemanticValidationException(string message, string argumentName, Exception inner,
            ValidationError[] errors)
            : base(message, inner, errors)
        {
            // As with the overload without an inner exception, the given name wins over the
            // errors' property names. A null argumentName stays null.
            ArgumentName = argumentName;
        }

        /// <summary>This constructor provides support for serialization.</summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected SemanticValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        public SemanticValidationException(string message)
            : base(message)
        {
        }

        /// <summary>The class constructor.</summary>
        /// <param name="errors">The validation errors.</param>
        public SemanticValidationException(ValidationError[] errors)
            : base(errors)
        {
            // The argument name comes from the first error's PropertyName. It is null when errors
            // is null or empty, or when the first element is null. The two constructors below that
            // also take errors leave ArgumentName null instead of deriving it.
            ArgumentName = errors?.FirstOrDefault()?.PropertyName;
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="errors">The validation errors.</param>
        public SemanticValidationException(string message, ValidationError[] errors)
            : base(message, errors)
        {
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="inner">The inner exception that caused this exception.</param>
        /// <param name="errors">The validation errors.</param>
        public SemanticValidationException(string message, Exception inner, ValidationError[] errors)
            : base(message, inner, errors)
        {
        }

        /// <summary>The class constructor.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception that caused this exception.</param>
        public SemanticValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
