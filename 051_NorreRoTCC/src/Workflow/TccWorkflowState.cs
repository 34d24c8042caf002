/*
 * Extends the certificate workflow state, built from a certificate id, with a resume flag, a memo
 * text and a device id.
 */
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.TCC.Workflow
{
    public class TccWorkflowState : CertificateWorkflowState
    {
        public bool IsResumed { get; set; }
        public string Memo { get; set; }

        public DeviceId DeviceId { get; set; }

        public TccWorkflowState(string certificateId) : base(certificateId)
        {
        }
    }
}
