/*
 * Holds the EP workflow's state: the certificate and device ids kept by the base class, plus flags
 * for resumption and weight-set storage and a memo. Clone copies the ids, IsResumed and Memo.
 */
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.EP.Workflow
{
    public class EpWorkflowState : CertificateDeviceWorkflowState
    {
        public EpWorkflowState(string certificateId, DeviceId deviceId) : base(certificateId, deviceId)
        {
        }

        public EpWorkflowState Clone()
        {
            return new EpWorkflowState(CertificateId, DeviceId) { IsResumed = IsResumed, Memo = Memo };
        }

        public bool StoreWeightSetsForNextCertificate { get; set; }
        public bool IsResumed { get; set; }
        public string Memo { get; set; }
    }
}
