/*
 * Builds a customer entity from a CustomerCandidate only after the candidate passes the injected
 * specification factory, and lets a contact be attached later. Create validates the candidate,
 * turns its customer id into a CustomerId and then constructs the entity. If either step fails,
 * that validation state is returned and no entity is made. The entity keeps the same factory, and
 * SetContact reuses it to validate contact candidates.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Customer
{
    public class CustomerEntity : Entity<CustomerId>
    {
        private readonly ISpecificationFactory _specificationFactory;

        protected CustomerEntity(CustomerId customerId,
            IEnumerable<string> names, IEnumerable<string> addresses, string city, string postalCode, string stateProvince, string country, ISpecificationFactory specificationFactory)
        {
            Id = customerId;
            // Names and addresses are copied into read-only collections, so later changes to the
            // candidate's sequences do not reach the entity; a null sequence throws here.
            Names = names.ToList().AsReadOnly();
            Addresses = addresses.ToList().AsReadOnly();
            City = city;
            PostalCode = postalCode;
            StateProvince = stateProvince;
            Country = country;
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        /// <summary>
        /// A null factory or candidate throws instead of returning a failed result; the factory's
        /// IsSatisfiedBy decides everything else.
        /// </summary>
        internal static Result<Unit, IValidationState> ValidateSelf(CustomerCandidate candidate, ISpecificationFactory specificationFactory)
        {
            if (specificationFactory is null)
                throw new ArgumentNullException(nameof(specificationFactory));

            if (candidate is null)
                throw new ArgumentNullException(nameof(candidate));

            return specificationFactory.IsSatisfiedBy(candidate);
        }

        public static Result<Unit, IValidationState> Validate(CustomerCandidate candidate, ISpecificationFactory specificationFactory) =>
            ValidateSelf(candidate, specificationFactory);

        public static Result<CustomerEntity, IValidationState> Create(CustomerCandidate candidate, ISpecificationFactory specificationFactory) =>
            ValidateSelf(candidate, specificationFactory)
                .Bind((_) => CustomerId.Create(candidate.CustomerId))
                .Map(id =>
                    new CustomerEntity(id, candidate.Names, candidate.Addresses, candidate.City, candidate.PostalCode, candidate.StateProvince, candidate.Country, specificationFactory));

        public ReadOnlyCollection<string> Names { get; }

        public ReadOnlyCollection<string> Addresses { get; }

        public string City { get; }

        public string PostalCode { get; }

        public string StateProvince { get; }

        public string Country { get; }

        public CustomerContactObject CustomerContact { get; private set; }

        /// <summary>
        /// Starts from an empty success, builds the contact through CustomerContactObject.Create,
        /// and assigns CustomerContact only when that succeeds; on failure the earlier contact
        /// stays and the validation state is returned.
        /// </summary>
        internal virtual Result<Unit, IValidationState> SetContact(CustomerContactCandidate candidate)
        {
            return ValidationStateBuilder.Pure()
                .Bind((_) => CustomerContactObject.Create(candidate, _specificationFactory))
                .Check(c =>
                {
                    CustomerContact = c;
                    return ValidationStateBuilder.Pure();
                })
                .AsUnit();
        }
    }
}
