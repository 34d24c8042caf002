/*
 * Validates a customer candidate by collecting every rule's errors into one validation state,
 * rather than stopping at the first failure. A null candidate throws at once. Otherwise the
 * customer id, the name and address lists, and the city, postal code, state or province and
 * country strings are each checked, and their errors are appended.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.Customer.Specifications
{
    public class CustomerSpecification : ISpecification<CustomerCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(CustomerCandidate candidate)
        {
            if (candidate is null)
            {
                throw new ArgumentNullException(nameof(candidate));
            }

            // Errors accumulate in call order. For example, if all other fields are valid, three
            // names and six addresses yield only the address-range error, because 3 lies within 1
            // to 4 but 6 exceeds 5.
            var validator = ValidationStateBuilder.Pure()
                .AppendErrors(CustomerId.Validate(candidate.CustomerId))
                .AppendErrors(candidate.Names
                    .AutoRequireArgument()
                    .MustHaveElementsInRange<System.Collections.ObjectModel.ReadOnlyCollection<string>, string>(min: 1, max: 4)
                    .Errors)
                .AppendErrors(candidate.Addresses
                    .AutoRequireArgument()
                    .MustHaveElementsInRange<System.Collections.ObjectModel.ReadOnlyCollection<string>, string>(min: 1, max: 5)
                    .Errors)
                .AppendErrors(candidate.City
                    .AutoRequireArgument()
                    .NotLongerThan(limit: 50)
                    .Errors)
                .AppendErrors(candidate.PostalCode
                    .AutoRequireArgument()
                    .NotLongerThan(limit: 50)
                    .Errors)
                .AppendErrors(candidate.StateProvince
                    .AutoRequireArgument()
                    .NotLongerThan(limit: 50)
                    .Errors)
                .AppendErrors(candidate.Country
                    .AutoRequireArgument()
                    .NotLongerThan(limit: 50)
                    .Errors);

            // The builder holding all the appended errors is returned as the result.
            return validator;
        }
    }
}
