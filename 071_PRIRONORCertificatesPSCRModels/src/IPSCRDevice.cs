/*
 * Extends the shared device contract so stored PSCR specification data can be applied to the
 * device.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PSCR.Models.Specification;

namespace PRIRONOR.Certificates.PSCR.Models
{
    public interface IPSCRDevice : ICertificateDevice
    {
        void ApplySpecification(IPSCRSpecificationData specification);
    }
}
