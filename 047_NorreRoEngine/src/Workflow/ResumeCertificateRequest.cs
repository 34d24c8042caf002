using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Engine.Workflow
{
    /// <summary>
    /// Certification workflow continue request model that represents the common parameters for all certificate workflows
    /// </summary>
    public class ResumeCertificateRequest
    {
        /// <summary>
        /// Arm device from which the workflow started
        /// </summary>
        public Device ArmDevice { get; init; }
        
        /// <summary>
        /// Identifies the saved workflow whose state is restored by ResumeState.
        /// </summary>
        public string CertificateId { get; init; }

        public string CertificateCode { get; init; }

        public string CertificatePath { get; init; }

        public string ServiceProvider { get; init; }
        
        public string ServiceOrder { get; init; }

        public string AssignmentContactData { get; init; }
    }
}
