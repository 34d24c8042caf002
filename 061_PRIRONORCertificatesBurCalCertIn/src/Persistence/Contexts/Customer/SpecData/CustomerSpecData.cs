/*
 * Serializable name, email and phone of a customer contact, kept in the specification data.
 */
namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Customer.SpecData
{
    using System;

    [Serializable]
    public class CustomerSpecData
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
