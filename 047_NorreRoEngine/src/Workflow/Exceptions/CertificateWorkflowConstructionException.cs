using System;
using System.Runtime.Serialization;

namespace NorreRo.Engine.Workflow.Exceptions
{
    /// <summary>
    /// Represents an error in the <see cref="ICertificateWorkflow">workflow map</see>
    /// such that it fails verification.  This exception type is used to signal a problem at development time.
    /// </summary>
    [Serializable]
    public class CertificateWorkflowConstructionException : Exception
    {
        public CertificateWorkflowConstructionException() { }
        public CertificateWorkflowConstructionException(string message)
            : base(message) { }
        public CertificateWorkflowConstructionException(string message, Exception inner)
            : base(message, inner) { }
        /// <summary>
        /// Required by the Serializable pattern so the exception can be rebuilt when deserialized,
        /// for example across an AppDomain boundary.
        /// </summary>
        protected CertificateWorkflowConstructionException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }
    }
}
