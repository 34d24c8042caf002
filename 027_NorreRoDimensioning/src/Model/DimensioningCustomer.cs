/*
 * A certificate customer that adds an email address, taken from the customer's proposed change
 * when present, and that can take contact, phone and email from stored specification data.
 */
using System;
using NorreRo.Dimensioning.Model.Specification;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dimensioning.Model
{
    [Serializable]
    public class DimensioningCustomer : CertificateCustomer
    {
        public DimensioningCustomer(Customer customer, Device device)
            : base(customer, device)
        {
            // A proposed change with no email falls back to the customer's current email.
            Email = customer.ProposedChange?.Email ?? customer.Email;
        }

        private DimensioningCustomer()
        {
        }

        public string Email { get; set; }

        public void ApplySpecification(CustomerSpecificationData specification)
        {
            // A null specification leaves every field unchanged; otherwise all three values are
            // overwritten, nulls included.
            if (specification == null)
                return;

            Contact = specification.ContactName;
            PhoneNumber = specification.Phone;
            Email = specification.Email;
        }
    }
}
