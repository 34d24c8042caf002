using System;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Engine.Workflow
{
    /// <summary>
    /// Certificate workflow state that contains the common properties used in all certificate workflows
    /// </summary>
    public class CertificateWorkflowState : ICertificateWorkflowState
    {
        /// <summary>
        /// A certificate identifier that is used to identify a workflow with persistent databases
        /// </summary>
        public string CertificateId { get; }

        /// <param name="certificateId">A certificate identifier that is used to identify a workflow with persistent databases</param>
        public CertificateWorkflowState(string certificateId)
        {
            // Only null is rejected; an empty identifier is accepted.
            if (certificateId == null)
            {
                throw new ArgumentNullException(nameof(certificateId));
            }
            
            // Identifies the workflow in persistent databases, so it never changes after
            // construction.
            CertificateId = certificateId;
        }
    }
    
    /// <summary>
    /// Certification workflow state that contains the <see cref="DeviceId"/> device identifier used in certification workflows
    /// </summary>
    public class CertificateDeviceWorkflowState : CertificateWorkflowState, IDeviceWorkflowState
    {
        public DeviceId DeviceId { get; }

        /// <param name="certificateId"><inheritdoc cref="CertificateWorkflowState"/></param>
        /// <param name="deviceId"><inheritdoc cref="DeviceId"/></param>
        public CertificateDeviceWorkflowState(string certificateId, DeviceId deviceId) : base(certificateId)
        {
            // DeviceId is stored without validation.
            DeviceId = deviceId;
        }
    }
}
