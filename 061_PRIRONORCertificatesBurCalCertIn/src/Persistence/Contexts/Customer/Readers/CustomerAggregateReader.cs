/*
 * Rebuilds a customer aggregate from its stored record. The record's fields are copied into a
 * customer candidate for CustomerAggregate.Create. When contact details are stored, they are
 * copied into a contact candidate and set on the created customer. The two private helpers only
 * copy fields, and any checking happens in the aggregate calls.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Customer;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Customer.Readers
{
    public class CustomerAggregateReader
        : DataModelReader<CustomerDataModel, CustomerAggregate>
    {
        private readonly ILogger _logger;

        public CustomerAggregateReader(ILogger logger)
        {
            _logger = logger.ThrowIfNull(nameof(logger));
        }

        /// <summary>
        /// Builds the customer and, when one is stored, its contact; a record the rules reject
        /// surfaces as an exception.
        /// </summary>
        public override CustomerAggregate Read(CustomerDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            // CheckIf skips the contact step when no contact details are stored or when creation
            // already failed. It yields the customer itself, not the contact step's result, but a
            // failed contact step turns the whole result into a failure.
            return CustomerAggregate.Create(GetCustomerCandidate(source))
                .CheckIf(source.ContactDetails is not null, customer => customer.SetCustomerContact(GetCustomerContactCandidate(source.ContactDetails)))
                .Value;
        }

        private static CustomerCandidate GetCustomerCandidate(CustomerDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            return new CustomerCandidate
            {
                CustomerId = source.Id,
                Names = source.Names.ToReadOnlyCollection(),
                Addresses = source.Addresses.ToReadOnlyCollection(),
                City = source.City,
                PostalCode = source.PostalCode,
                StateProvince = source.StateProvince,
                Country = source.Country
            };
        }

        private static CustomerContactCandidate GetCustomerContactCandidate(CustomerContactDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            return new CustomerContactCandidate
            {
                Name = source.Name,
                Phone = source.Phone,
                Email = source.Email,
                ServiceOrderNo = source.ServiceOrderNo
            };
        }
    }
}
