/*
 * Describes an SSTR device that takes its settings from specification data.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.SSTR.Models.Specification;

namespace PRIRONOR.Certificates.SSTR.Models
{
    public interface ISSTRDevice : ICertificateDevice
    {
        void ApplySpecification(ISSTRSpecificationData specification);
    }
}
