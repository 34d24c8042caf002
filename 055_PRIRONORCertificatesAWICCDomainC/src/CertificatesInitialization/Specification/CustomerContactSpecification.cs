/*
 * Checks a customer contact candidate by handing it to CustomerContact.Validate and reducing the
 * outcome to Unit, so callers learn only whether it passed or which validation errors were
 * collected.
 */
using System;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;

using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Specification
{
    public class CustomerContactSpecification : ISpecification<CustomerContactCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(CustomerContactCandidate candidate)
        {
            // A null candidate is a programming error and throws, rather than coming back as a
            // validation failure.
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.AsUnit(CustomerContact.Validate(candidate));
        }
    }
}
