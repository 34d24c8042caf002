/*
 * Serializable copy of a dimensioning customer's contact details for the certificate
 * specification; the static factory renames Contact and PhoneNumber to ContactName and Phone.
 */
using System;

namespace PRIRONOR.Certificates.DIM.Models.Specification
{
    [Serializable]
    public class CustomerSpecificationData
    {
        public CustomerSpecificationData()
        {
        }

        public string ContactName { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public static CustomerSpecificationData CreateCustomerSpecificationData(DimensioningCustomer customer)
        {
            // A null customer gives an instance whose three fields are all null, not a null
            // reference.
            if (customer == null) return new CustomerSpecificationData();
            return new CustomerSpecificationData
            {
                ContactName = customer.Contact,
                Email = customer.Email,
                Phone = customer.PhoneNumber
            };
        }
    }
}
