namespace PRIRONOR.Certificates.XrSc.Models
{
    using System;

    using PRIRONOR.Certificates.Common.ArmService;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.XrSc.Models.Contracts;
    using PRIRONOR.CastleWindsor.Extensions;

    /// <summary>
    /// The X-ray certificate customer
    /// </summary>
    [Serializable]
    public class XrScCustomer : CertificateCustomer, IXrScCustomer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XrScCustomer"/> class.
        /// </summary>
        public XrScCustomer()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XrScCustomer"/> class.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <param name="device">The device.</param>
        public XrScCustomer(Customer customer, Device device)
            : base(customer, device)
        {
            // Seeds ContactPerson from the base Contact so both start equal. They can diverge
            // afterwards.
            this.ContactPerson = this.Contact;
        }

        /// <summary>
        /// Gets or sets the name of the facility.
        /// </summary>
        /// <value>
        /// The name of the facility.
        /// </value>
        public string NameOfFacility { get; set; }

        /// <summary>
        /// Gets or sets the contact person.
        /// </summary>
        /// <value>
        /// The contact person.
        /// </value>
        public string ContactPerson { get; set; }

        /// <summary>
        /// Gets or sets the fax number.
        /// </summary>
        /// <value>
        /// The fax number.
        /// </value>
        public string FaxNumber { get; set; }

        /// <summary>
        /// Translates the customer data.
        /// </summary>
        /// <param name="copyFrom">The specification.</param>
        /// <param name="copyTo">The certificate.</param>
        public static void TranslateCustomerData(IXrScCustomer copyFrom, IXrScCustomer copyTo)
        {
            // Copies all four fields, nulls included, so empty source values clear the target.
            // Used in both directions between certificate and specification.
            copyTo.NameOfFacility = copyFrom.NameOfFacility;
            copyTo.ContactPerson = copyFrom.ContactPerson;
            copyTo.PhoneNumber = copyFrom.PhoneNumber;
            copyTo.FaxNumber = copyFrom.FaxNumber;
        }
    }
}
