/*
 * Extends the shared customer contract with PSCR contact and procedure fields. Stored
 * specification data can be applied onto the customer.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PSCR.Models.Specification;

namespace PRIRONOR.Certificates.PSCR.Models
{
    public interface IPSCRCustomer:ICertificateCustomer
    {
        string CustomerContactName { get; set; }
        string CustomerTitle { get; set; }
        string CustomerEmail { get; set; }
        string CustomerPhone { get; set; }
        string Procedure { get; set; }

        /// <summary>
        /// Copies the values held in the given specification data onto this customer.
        /// </summary>
        void ApplySpecification(IPSCRSpecificationData specification);
    }
}
