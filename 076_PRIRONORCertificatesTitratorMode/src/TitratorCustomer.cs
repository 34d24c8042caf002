/*
 * Extends the common customer with a contact name, phone and email, first taken from the service
 * customer record and then optionally replaced by stored specification data.
 */
using System;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models.Specification;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    public class TitratorCustomer : CertificateCustomer, ITitratorCustomer
    {
        public TitratorCustomer()
        {
            // default for deserialization
        }

        public TitratorCustomer(Customer customer, Device device) : base(customer, device)
        {
            // Contact and PhoneNumber are read after the base constructor has run; ContactEmail
            // starts null.
            ContactName = Contact;
            ContactPhone = PhoneNumber;
        }

        public string ContactName { get; set; }

        public string ContactPhone { get; set; }

        public string ContactEmail { get; set; }

        public void ApplySpecification(TitratorSpecificationData specification)
        {
            // Without a stored customer part nothing changes; otherwise all three fields are
            // replaced, even with null values.
            if (specification == null || specification.TitratorCustomer == null)
            {
                return;
            }

            ContactName = specification.TitratorCustomer.ContactName;
            ContactPhone = specification.TitratorCustomer.ContactPhone;
            ContactEmail = specification.TitratorCustomer.ContactEmail;
        }
    }
}
