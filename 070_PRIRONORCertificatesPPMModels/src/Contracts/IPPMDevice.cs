/*
 * Device contract that adds only ApplySpecification, the same method the customer contract has.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Specification;

namespace PRIRONOR.Certificates.PPM.Models.Contracts
{
    public interface IPPMDevice : ICertificateDevice
    {
        void ApplySpecification(IPPMSpecificationData specification);
    }
}
