namespace PRIRONOR.Certificates.TCC.Persistence.Models.Customer
{
    /// <summary>
    /// This Class represents the information of a Customer data model.
    /// </summary>
    public sealed class CustomerDataModel
    {
        /// <summary>
        /// Identifier kept as a string, not a number.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Arrays with no default, so they are null until set; each may hold several lines.
        /// </summary>
        public string[] Names { get; set; }
        public string[] Addresses { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string StateProvince { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Null until contact details are set.
        /// </summary>
        public CustomerContactDataModel ContactDetails { get; set; }
    }
}
