/*
 * Customer contract for PPM certificates that adds contact details and a procedure to
 * ICertificateCustomer, plus ApplySpecification, which takes the same IPPMSpecificationData as the
 * device contract.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Specification;

namespace PRIRONOR.Certificates.PPM.Models.Contracts
{
    public interface IPPMCustomer : ICertificateCustomer
    {
        string CustomerContactName { get; set; }
        string CustomerTitle { get; set; }
        string CustomerEmail { get; set; }
        string CustomerPhone { get; set; }
        string Procedure { get; set; }

        void ApplySpecification(IPPMSpecificationData specification);
    }
}
