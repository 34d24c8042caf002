namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Customer
{
    public sealed class CustomerLocationDataModel
    {
        public string City { get; set; }

        public string StateProvince { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }
    }
}
