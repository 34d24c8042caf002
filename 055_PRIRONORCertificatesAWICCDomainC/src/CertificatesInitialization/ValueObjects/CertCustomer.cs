using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// Where the customer is.
    /// </summary>
    public sealed class CustomerLocation : ValueObject
    {
        private CustomerLocation() { }

        internal CustomerLocation(string city, string stateProvince, string postalCode, string country)
        {
            City = city;
            StateProvince = stateProvince;
            PostalCode = postalCode;
            Country = country;
        }

        public string City { get; private set; }
        public string StateProvince { get; private set; }
        public string PostalCode { get; private set; }
        public string Country { get; private set; }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return City;
            yield return StateProvince;
            yield return PostalCode;
            yield return Country;
        }
    }

    /// <summary>
    /// The customer the certificate is made out to, with the name and address lines the registry
    /// has (empty lines dropped) and its contact.
    /// </summary>
    public sealed class CertCustomer : ValueObject
    {
        private CertCustomer() { }

        private CertCustomer(string id, IReadOnlyList<string> names, IReadOnlyList<string> addresses,
            CustomerLocation location, CustomerContact contact)
        {
            Id = id;
            Names = names;
            Addresses = addresses;
            Location = location;
            Contact = contact;
        }

        public string Id { get; private set; }
        public IReadOnlyList<string> Names { get; private set; }
        public IReadOnlyList<string> Addresses { get; private set; }
        public CustomerLocation Location { get; private set; }
        public CustomerContact Contact { get; private set; }

        public static CertCustomer Create(CustomerCandidate candidate, CustomerContact contact)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            static IReadOnlyList<string> Lines(IEnumerable<string> lines) =>
                (lines ?? Enumerable.Empty<string>()).Where(l => !string.IsNullOrWhiteSpace(l)).ToList().AsReadOnly();
            return new CertCustomer(candidate.CustomerId, Lines(candidate.Names), Lines(candidate.Addresses),
                new CustomerLocation(candidate.City, candidate.StateProvince, candidate.PostalCode, candidate.Country), contact);
        }

        internal CertCustomer WithContact(CustomerContact contact) => new(Id, Names, Addresses, Location, contact);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Id;
            foreach (var name in Names ?? Array.Empty<string>()) yield return name;
            foreach (var address in Addresses ?? Array.Empty<string>()) yield return address;
            yield return Location;
            yield return Contact;
        }
    }
}
