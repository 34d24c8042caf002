/*
 * Declares a serializable exception whose four constructors only forward their arguments to
 * Exception, adding no fields or behavior of its own.
 */
using System;
using System.Runtime.Serialization;

namespace NorreRo.Engine
{
    [Serializable]
    public class IncorrectDeviceException : Exception
    {
        public IncorrectDeviceException()
        {
        }

        public IncorrectDeviceException(string message) : base(message)
        {
        }

        public IncorrectDeviceException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor, called when a formatter rebuilds the exception from stored
        /// SerializationInfo data.
        /// </summary>
        protected IncorrectDeviceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
