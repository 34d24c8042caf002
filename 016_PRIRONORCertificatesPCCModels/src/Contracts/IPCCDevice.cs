using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PCC.Contracts
{
    public interface IPCCDevice : ICertificateDevice
    {
        void ApplySpecification(IPCCSpecificationData specification);
    }
}
