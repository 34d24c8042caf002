/*
 * Holds the state of a device-test workflow: the certificate id, kept by the base class, and the
 * device under test.
 */
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.BTR.Workflow.Tests
{
    public class DeviceTestWorkflowState : CertificateWorkflowState
    {
        /// <summary>
        /// Set only in the constructor and never changed afterwards. It can be null if the caller
        /// passes null.
        /// </summary>
        public DeviceId DeviceId { get; }

        public DeviceTestWorkflowState(string certificateId, DeviceId deviceId) : base(certificateId)
        {
            this.DeviceId = deviceId;
        }
    }
}
