/*
 * Defines an exception with no members of its own; its constructors pass the message, inner
 * exception or serialization data straight to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.Certificates.DDD.Core.Application.Exceptions;

[Serializable]
public class MissingCertificateIdException : Exception
{
    public MissingCertificateIdException() : base() { }
    public MissingCertificateIdException(string message) : base(message) { }
    public MissingCertificateIdException(string message, Exception inner) : base(message, inner) { }
    /// <summary>
    /// Rebuilds the exception from serialized data, pairing with the Serializable attribute on the
    /// class.
    /// </summary>
    protected MissingCertificateIdException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
