/*
 * Exposes customer contact validation as a specification by delegating to
 * CustomerContactObject.Validate, so it applies the same rules Create checks before building.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Customer.Specifications;

public class CustomerContactSpecification : ISpecification<CustomerContactCandidate>
{
    public Result<Unit, IValidationState> IsSatisfiedBy(CustomerContactCandidate candidate)
    {
        return CustomerContactObject.Validate(candidate);
    }
}
