/*
 * Immutable customer input: an id, name and address lines as read-only collections, plus city,
 * postal code, state or province and country strings; nothing here validates them.
 */
using System.Collections.ObjectModel;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

public record CustomerCandidate
{
    public string CustomerId { get; init; }
    public ReadOnlyCollection<string> Names { get; init; }
    public ReadOnlyCollection<string> Addresses { get; init; }
    public string City { get; init; }
    public string PostalCode { get; init; }
    public string StateProvince { get; init; }
    public string Country { get; init; }
}
