/*
 * Models a customer as an entity keyed by CustomerId, holding name and address lines, location
 * fields and an optional contact. Create validates a candidate through the specification factory,
 * builds the id, and only then constructs the entity. The entity keeps the factory so that later
 * SetContact calls can validate contact candidates with it. CustomerContact stays null until a
 * SetContact call succeeds.
 */
using NorreRo.Common.Domain.Titrators.Extensions;

using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static CSharpFunctionalExtensions.ResultExtensions;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using static PRIRONOR.Certificates.DDD.Core.Domain.SpecificationExtensions;

namespace PRIRONOR.Certificates.TCC.Domain.Customer
{
    public sealed class CustomerEntity : CSharpFunctionalExtensions.Entity<CustomerId>
    {
        /// <summary>
        /// Kept from Create so SetContact validates contacts with the same factory that validated
        /// the customer.
        /// </summary>
        readonly ISpecificationFactory _specificationFactory;
        CustomerEntity(
            CustomerId customerId,
            IEnumerable<string> names,
            IEnumerable<string> addresses,
            string city,
            string postalCode,
            string stateProvince,
            string country,
            ISpecificationFactory specificationFactory)
        {
            Id = customerId;
            // ToList copies the sequence, so later changes to the caller's collection do not reach
            // the entity, and AsReadOnly stops callers from editing the copy.
            Names = names.ThrowIfNull(nameof(names)).ToList().AsReadOnly();
            Addresses = addresses.ThrowIfNull(nameof(addresses)).ToList().AsReadOnly();
            City = city;
            PostalCode = postalCode;
            StateProvince = stateProvince;
            Country = country;
            // A null factory fails here at construction instead of later inside SetContact.
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        public ReadOnlyCollection<string> Names { get; }
        public ReadOnlyCollection<string> Addresses { get; }
        public string City { get; }
        public string PostalCode { get; }
        public string StateProvince { get; }
        public string Country { get; }
        public CustomerContactObject CustomerContact { get; private set; }

        /// <summary>
        /// A specification failure stops the chain before CustomerId.Create runs, and an invalid id
        /// also returns a failure. No entity is built in either case.
        /// </summary>
        internal static Result<CustomerEntity, IValidationState> Create(CustomerCandidate candidate, ISpecificationFactory specificationFactory) =>
            specificationFactory.IsSatisfiedBy(candidate)
                .Bind(_ => CustomerId.Create(candidate.CustomerId))
                .Map(id => new CustomerEntity(
                                        id,
                                        candidate.Names,
                                        candidate.Addresses,
                                        candidate.City,
                                        candidate.PostalCode,
                                        candidate.StateProvince,
                                        candidate.Country,
                                        specificationFactory));

        /// <summary>
        /// Check runs the assignment only on success, so an invalid contact leaves the previous
        /// CustomerContact in place. AsUnit drops the contact value and leaves callers with either
        /// success or the validation state.
        /// </summary>
        internal Result<Unit, IValidationState> SetContact(CustomerContactCandidate candidate) =>
            CustomerContactObject.Create(candidate, _specificationFactory)
                .Check(c => { this.CustomerContact = c; return Pure(); })
                .AsUnit();
    }
}
