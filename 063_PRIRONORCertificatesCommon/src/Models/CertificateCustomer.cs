using System;
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.Common.Models
{
    /// <summary>
    /// The customer of a certificate: the registry customer's data, where a non-empty change
    /// proposed on site replaces the stored value, and the device's location.
    /// </summary>
    [Serializable]
    public class CertificateCustomer : ICertificateCustomer
    {
        //default constructor for serializing
        public CertificateCustomer()
        {
        }

        public CertificateCustomer(Customer customer, Device device)
        {
            if (customer == null) throw new ArgumentNullException(nameof(customer));
            var change = customer.ProposedChange;
            LocationNumber = customer.LocationNumber;
            Name = Proposed(change?.Name, customer.Name);
            Address1 = Proposed(change?.Address, customer.Address1);
            Address2 = Proposed(change?.Address2, customer.Address2);
            City = Proposed(change?.City, customer.City);
            State = Proposed(change?.StateProvince, customer.StateProvince);
            Country = Proposed(change?.Country, customer.Country);
            PostalCode = Proposed(change?.PostalCode, customer.PostalCode);
            PhoneNumber = Proposed(change?.Phone, customer.Phone);
            Contact = Proposed(change?.Contact, customer.Contact);
            Building = device?.Building;
            Floor = device?.Floor;
            Room = device?.Room;
        }

        public string LocationNumber { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
        public string PhoneNumber { get; set; }
        public string Contact { get; set; }
        public string Building { get; set; }
        public string Room { get; set; }
        public string Floor { get; set; }
        public string OrderNumber { get; set; }

        private static string Proposed(string proposed, string current)
        {
            return string.IsNullOrEmpty(proposed) ? current : proposed;
        }
    }
}
