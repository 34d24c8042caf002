/*
 * Serializable customer record with name and address lines kept as ordered string collections,
 * plus optional city, postal code, region, country and contact.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Customer
{
    using System;
    using System.Collections.ObjectModel;

    [Serializable]
    public class CustomerStorage
    {
        /// <summary>
        /// Starts empty and can only be replaced in an object initializer, so callers normally add
        /// lines to it.
        /// </summary>
        public Collection<string> Names { get; init; } = new Collection<string>();

        public Collection<string> Addresses { get; init; } = new Collection<string>();

        public string? CustomerId { get; set; }

        public string? City { get; set; }

        public string? PostalCode { get; set; }

        public string? StateProvince { get; set; }

        public string? Country { get; set; }

        public CustomerContactStorage? Contact { get; set; }
    }
}
