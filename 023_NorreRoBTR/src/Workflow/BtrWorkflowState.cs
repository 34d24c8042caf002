/*
 * Holds the data for one certificate workflow: the certificate id passed to the base state, the
 * device id, a resumed flag and a memo.
 */
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.BTR.Workflow
{
    public class BtrWorkflowState : CertificateWorkflowState, IDeviceWorkflowState
    {
        public BtrWorkflowState(string certificateId, DeviceId deviceId)
            : base(certificateId)
        {
            DeviceId = deviceId;
        }

        public bool IsResumed { get; set; }

        public string Memo { get; set; }
        public DeviceId DeviceId { get; set; }
    }
}
