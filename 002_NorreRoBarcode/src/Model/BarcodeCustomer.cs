/*
 * Extends the certificate customer with an email and lets a stored customer specification
 * overwrite the contact details.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using System;
using NorreRo.Barcode.Model.Specification;

namespace NorreRo.Barcode.Model
{
    [Serializable]
    public class BarcodeCustomer : CertificateCustomer
    {
        public BarcodeCustomer(Customer customer, Device device)
            : base(customer, device)
        {
            // The proposed change's email is used when the change exists and its email is
            // non-null; otherwise the customer's own email is used.
            Email = customer.ProposedChange?.Email ?? customer.Email;
        }

        private BarcodeCustomer()
        {

        }

        public string Email { get; set; }

        /// <summary>
        /// A null specification changes nothing; otherwise contact, phone and email are all
        /// replaced, null values included.
        /// </summary>
        public void ApplySpecification(CustomerSpecificationData specification)
        {
            if (specification == null)
                return;
            Contact = specification.ContactName;
            PhoneNumber = specification.Phone;
            Email = specification.Email;
        }
    }
}
