/*
 * Immutable input holding a customer contact's name, email and phone with a service order number,
 * all as unchecked strings.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

public record CustomerContactCandidate
{
    public string Name { get; init; }
    public string Email { get; init; }
    public string Phone { get; init; }
    public string ServiceOrderNo { get; init; }
}
