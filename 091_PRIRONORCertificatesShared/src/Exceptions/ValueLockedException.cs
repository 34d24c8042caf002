/*
 * Domain validation error raised when a value is locked. It offers the standard exception
 * constructors, each passing through to the base class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;

namespace PRIRONOR.Certificates.Shared.Exceptions
{
    [Serializable]
    public class ValueLockedException : DomainValidationException
    {
        public ValueLockedException()
        {
        }

        public ValueLockedException(string message) : base(message)
        {
        }

        public ValueLockedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected ValueLockedException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
