/*
 * Holds per-certificate workflow data: the certificate id (kept by the base class), the device
 * fixed at construction, an optional memo, and whether the state was built for a resumed
 * certificate.
 */
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.BurCalCert.Workflow
{
    public class BurCalCertWorkflowState : CertificateWorkflowState, IWorkflowWithDevice
    {
        public bool IsResumed { get; set; }

        public string? Memo { get; set; }

        public DeviceDto Device { get; }
        public BurCalCertWorkflowState(
            string certificateId, DeviceDto device)
            : base(certificateId)
        {
            Device = device;
        }


    }
}
