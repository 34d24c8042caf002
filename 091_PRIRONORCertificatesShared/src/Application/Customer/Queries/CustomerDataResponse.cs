/*
 * Holds customer data returned by GetCustomerDataQuery: an identifier, name and address lines as
 * read-only collections, and single-string locality fields. Record equality compares Names and
 * Addresses by reference, not element by element.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Queries
{
    #region Using Directives

    #endregion

    public record CustomerDataResponse
    {
        #region Properties

        public string CustomerId { get; init; }

        public IReadOnlyCollection<string> Names { get; init; }

        public IReadOnlyCollection<string> Addresses { get; init; }

        public string City { get; init; }

        public string PostalCode { get; init; }

        public string StateProvince { get; init; }

        public string Country { get; init; }

        #endregion
    }
}
