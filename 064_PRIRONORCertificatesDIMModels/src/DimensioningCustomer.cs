/*
 * Extends the shared certificate customer with an e-mail address. The address is taken from the
 * customer record at construction and can later be overwritten by stored customer specification
 * data.
 */
using System;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;

namespace PRIRONOR.Certificates.DIM.Models
{
    [Serializable]
    public class DimensioningCustomer : CertificateCustomer
    {
        public DimensioningCustomer()
        {
        }

        public DimensioningCustomer(Customer customer, Device device)
            : base(customer, device)
        {
            if (customer == null || device == null) return;
            // A pending proposed e-mail wins over the current one. If either argument is null,
            // Email stays null.
            this.Email = customer.ProposedChange?.Email ?? customer.Email;
        }

        public string Email { get; set; }

        public void ApplySpecification(CustomerSpecificationData specification)
        {
            if (specification == null)
            {
                return;
            }
            // Overwrites contact, phone and e-mail with the specification's values, even null
            // ones.
            this.Contact = specification.ContactName;
            this.PhoneNumber = specification.Phone;
            this.Email = specification.Email;
        }
    }
}
