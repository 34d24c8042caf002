/*
 * Exception for failures while importing ACC test data, with the standard constructor set; the
 * protected serialization constructor lets it be rebuilt when it is deserialized, which
 * [Serializable] allows.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.Certificates.EP.Services.AccImport
{
    [Serializable]
    public class AccTestsImportException : Exception
    {
        public AccTestsImportException()
        {
        }

        public AccTestsImportException(string message) : base(message)
        {
        }

        public AccTestsImportException(string message, Exception inner) : base(message, inner)
        {
        }

        protected AccTestsImportException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
