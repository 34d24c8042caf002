/*
 * Describes an SSTR customer whose contact fields match SSTRSpecDataCustomer, so stored
 * specification values can be copied onto it.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.SSTR.Models.Specification;

namespace PRIRONOR.Certificates.SSTR.Models
{
    public interface ISSTRCustomer : ICertificateCustomer
    {
        string CustomerContactName { get; set; }

        string CustomerTitle { get; set; }

        string CustomerEmail { get; set; }

        string CustomerPhone { get; set; }

        string Procedure { get; set; }

        /// <summary>
        /// Copies values from the given specification data onto this customer.
        /// </summary>
        void ApplySpecification(ISSTRSpecificationData specification);
    }
}
