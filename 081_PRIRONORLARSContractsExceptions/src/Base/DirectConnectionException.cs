/*
 * Abstract serializable exception base whose subclasses each supply a numeric ErrorCode; its
 * constructors only pass their arguments to Exception.
 */
using System;

namespace PRIRONOR.LARS.Contracts.Exceptions.Base
{
    [Serializable()]
    public abstract class DirectConnectionException : Exception
    {
        public abstract int ErrorCode { get; }

        public DirectConnectionException() : base() { }
        public DirectConnectionException(System.String message) : base(message) { }
        /// <summary>
        /// Deserialization constructor; ErrorCode is not read from info here, since it comes from
        /// the subclass override.
        /// </summary>
        public DirectConnectionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
