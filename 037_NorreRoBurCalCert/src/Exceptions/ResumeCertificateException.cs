/*
 * Exception type that adds nothing to Exception; its three constructors pass any message and inner
 * exception straight to the base.
 */
using System;

namespace NorreRo.BurCalCert.Exceptions
{
    public class ResumeCertificateException : Exception
    {
        public ResumeCertificateException() : base() { }
        public ResumeCertificateException(string message) : base(message) { }
        public ResumeCertificateException(string message, Exception innerException) : base(message, innerException) { }
    }
}
