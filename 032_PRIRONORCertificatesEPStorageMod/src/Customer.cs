/*
 * Holds a customer's identifier, name and address lines, city, postal code, state or province,
 * country and a contact. Names and Addresses start empty and can be replaced only during
 * initialization.
 */
using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class Customer
    {
        public Collection<string> Names { get; init; } = new();

        public Collection<string> Addresses { get; init; } = new ();

        public string CustomerId { get; set; }

        public string City { get; set; }

        public string PostalCode { get; set; }

        public string StateProvince { get; set; }

        public string Country { get; set; }

        public CustomerContact Contact { get; set; }
    }
}
