/*
 * Exception that marks a failed weight set import, with the standard constructor set; the
 * protected serialization constructor lets it be rebuilt when it is deserialized, which
 * [Serializable] allows.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets
{
    [Serializable]
    public class WeightSetImportException : Exception
    {
        public WeightSetImportException()
        {
        }

        public WeightSetImportException(string message) : base(message)
        {
        }

        public WeightSetImportException(string message, Exception inner) : base(message, inner)
        {
        }

        protected WeightSetImportException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
