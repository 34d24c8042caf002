/*
 * Validates a contact candidate by running every field rule and collecting all failures into one
 * validation state, so a caller sees each bad field at once rather than only the first.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.EP.Domain.CustomerData.Specification;
/// <inheritdoc/>
public class CustomerContactSpecification : ISpecification<CustomerContactCandidate>
{
    /// <inheritdoc/>
    public Result<Unit, IValidationState> IsSatisfiedBy(CustomerContactCandidate candidate)
    {
        // A null candidate is a programming error and throws, unlike field problems, which come
        // back as errors.
        if (candidate is null)
        {
            throw new ArgumentNullException(nameof(candidate));
        }

        // Limits are 50 for name and email, 30 for phone and 20 for service order number; the
        // email must also be a valid address.
        return ValidationStateBuilder.Pure()
            .AppendErrors(candidate.Name.AutoRequireArgument().NotLongerThan(50, "ContactNameToLong").Errors)
            .AppendErrors(candidate.Email.AutoRequireArgument().NotLongerThan(50, "EmailToLong").IsEmailAddress("EmailInvalid").Errors)
            .AppendErrors(candidate.Phone.AutoRequireArgument().NotLongerThan(30, "PhoneInvalid").Errors)
            .AppendErrors(candidate.ServiceOrderNo.AutoRequireArgument().NotLongerThan(20, "OrderNumberInvalid").Errors);
    }
}
