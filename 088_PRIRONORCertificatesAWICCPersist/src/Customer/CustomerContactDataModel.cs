namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Customer
{
    public sealed class CustomerContactDataModel
    {
        public string Name { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string ServiceOrderNo { get; set; }
    }
}
