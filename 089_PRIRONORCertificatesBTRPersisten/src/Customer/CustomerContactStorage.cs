/*
 * Serializable holder for a customer contact's name, email and phone, all optional.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Customer
{
    using System;

    [Serializable]
    public class CustomerContactStorage
    {
        public string? Name { get; set; }

        public string? Email { get; set; }

        public string? Phone { get; set; }
    }
}
