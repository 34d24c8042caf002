/*
 * Custom exception with the usual three constructors; the message and inner-exception overloads
 * pass straight to the base Exception constructors.
 */
using System;

namespace NorreRo.TCC.Exceptions
{
    public class ResumeCertificateException : Exception
    {
        public ResumeCertificateException()
        {
        }

        public ResumeCertificateException(string message) : base(message)
        {
        }

        public ResumeCertificateException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
