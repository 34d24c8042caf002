/*
 * An exception raised for dialog failures, built from a message and optionally an inner exception;
 * the two protected constructors can be reached only by derived types or the serialization
 * runtime.
 */
using System;
using System.Runtime.Serialization;

namespace NorreRo.CommonUi.Services.Dialogs
{
    [Serializable]
    public class DialogException : Exception
    {
        public DialogException(string message)
            : base(message)
        {
        }

        public DialogException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DialogException(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
        }

        protected DialogException()
        {
        }
    }
}
