/*
 * Customer section of an XrPv certificate: the common customer data plus three contact fields. The
 * mapping constructor seeds ContactPerson from the base Contact value and leaves email and phone
 * null. TranslateCustomerData copies the three fields between any two IXrPvCustomer objects, which
 * is how they move to and from stored specification data.
 */
using System;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace PRIRONOR.Certificates.XrPv.XrPvModels
{
    [Serializable]
    public class XrPvCustomer : CertificateCustomer, IXrPvCustomer
    {
        public XrPvCustomer()
        {
        }

        public XrPvCustomer(Customer customer, Device device) : base(customer, device)
        {
            ContactPerson = Contact;
        }

        public string ContactPerson { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }

        public static void TranslateCustomerData(IXrPvCustomer copyFrom, IXrPvCustomer copyTo)
        {
            copyTo.ContactPerson = copyFrom.ContactPerson;
            copyTo.ContactEmail = copyFrom.ContactEmail;
            copyTo.ContactPhone = copyFrom.ContactPhone;
        }
    }
}
