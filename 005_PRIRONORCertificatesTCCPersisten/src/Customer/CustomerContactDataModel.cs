namespace PRIRONOR.Certificates.TCC.Persistence.Models.Customer
{
    /// <summary>
    /// This class represents the information of a customer contact.
    /// </summary>
    public sealed class CustomerContactDataModel
    {
        /// <summary>
        /// Contact details stored as free text without validation.
        /// </summary>
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string ServiceOrderNo { get; set; }
    }
}
