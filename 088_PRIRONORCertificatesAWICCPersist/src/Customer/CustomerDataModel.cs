namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Customer
{
    /// <summary>
    /// The customer, with its names and address lines in fixed columns.
    /// </summary>
    public sealed class CustomerDataModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Name2 { get; set; }

        public string Name3 { get; set; }

        public string Name4 { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public string Address4 { get; set; }

        public string Address5 { get; set; }

        public CustomerLocationDataModel Location { get; set; }

        public CustomerContactDataModel Contact { get; set; }
    }
}
