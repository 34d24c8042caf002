/*
 * Exception for file service failures; it carries a message and an optional inner exception, and
 * one overload also records the file resource involved in a private field.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Common.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class InfrastructureFileServiceException : Exception
    {
        /// <summary>
        /// Stays empty unless the three-argument constructor supplies a resource.
        /// </summary>
        private readonly string _fileResource = string.Empty;

        public InfrastructureFileServiceException(string message) : base(message) { }
        public InfrastructureFileServiceException(string message, Exception inner) : base(message, inner) { }
        public InfrastructureFileServiceException(string message, Exception inner, string fileResource) : this(message, inner) { _fileResource = fileResource; }

        public InfrastructureFileServiceException() { }
        protected InfrastructureFileServiceException(SerializationInfo serializationInfo, StreamingContext streamingContext) : this() { }
    }
}
