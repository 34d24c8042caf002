using System;
using System.Runtime.Serialization;

namespace NorreRo.Engine.Workflow.Exceptions
{
    /// <summary>
    /// Represents an exception condition that should result in the workflow causing a restart.
    /// This exception type is used to signal a developer error.
    /// </summary>
    [Serializable]
    public class WorkflowRestartException : Exception
    {
        public WorkflowRestartException() { }
        public WorkflowRestartException(string message) :
            base(message)
        { }
        public WorkflowRestartException(string message, Exception innerException) :
            base(message, innerException)
        { }
        /// <summary>
        /// Lets a formatter rebuild this exception from serialized data; without it this
        /// Serializable exception type cannot be deserialized.
        /// </summary>
        protected WorkflowRestartException(SerializationInfo serializationInfo, StreamingContext streamingContext) :
            base(serializationInfo, streamingContext)
        { }
    }
}
