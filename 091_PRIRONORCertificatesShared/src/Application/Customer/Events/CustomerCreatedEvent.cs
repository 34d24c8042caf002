/*
 * An application event announcing a newly created customer, with its identifier, names, addresses
 * and optional location fields.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Events
{
    public record CustomerCreatedEvent : IApplicationEvent
    {
        public string Id { get; init; }

        /// <summary>
        /// Names and addresses are collections, so one customer can carry several of each; the
        /// nullable City through Country may be absent.
        /// </summary>
        public IReadOnlyCollection<string> Names { get; init; }
        public IReadOnlyCollection<string> Addresses { get; init; }
        public string? City { get; init; }
        public string? PostalCode { get; init; }
        public string? StateProvince { get; init; }
        public string? Country { get; init; }
    }
}
