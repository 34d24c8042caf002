namespace PRIRONOR.Certificates.XrSc.Models.Contracts
{
    /// <summary>
    /// The X-ray certificate customer contract.
    /// </summary>
    public interface IXrScCustomer
    {
        /// <summary>
        /// Gets or sets the name of the facility.
        /// </summary>
        /// <value>
        /// The name of the facility.
        /// </value>
        string NameOfFacility { get; set; }

        /// <summary>
        /// Gets or sets the contact person.
        /// </summary>
        /// <value>
        /// The contact person.
        /// </value>
        string ContactPerson { get; set; }

        /// <summary>
        /// Gets or sets the phone number.
        /// </summary>
        /// <value>
        /// The phone number.
        /// </value>
        string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the fax number.
        /// </summary>
        /// <value>
        /// The fax number.
        /// </value>
        string FaxNumber { get; set; }
    }
}
