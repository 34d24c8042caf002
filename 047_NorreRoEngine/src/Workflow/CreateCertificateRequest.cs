using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Engine.Workflow
{
    /// <summary>
    /// Certification workflow create request model that represents the common parameters for all certificate workflows
    /// </summary>
    public class CreateCertificateRequest
    {
        /// <summary>
        /// init-only properties: set at creation and fixed afterwards; none are checked for null.
        /// </summary>
        public Device ArmDevice { get; init; }
        
        public string CertificateCode { get; init; }

        public string ServiceProvider { get; init; }
        
        public string ServiceOrder { get; init; }
        
        public string AssignmentContactData { get; init; }
    }
}
