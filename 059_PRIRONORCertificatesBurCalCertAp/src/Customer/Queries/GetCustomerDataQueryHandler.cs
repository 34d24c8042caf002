/*
 * Answers a customer-data query. It loads the customer aggregate and, on success, maps its
 * address, name, location and identifier fields into a response. A failure from the repository is
 * returned unchanged, since Map runs only on success.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Application.Customer.Queries
{
    public class GetCustomerDataQueryHandler
        : IRequestHandler<GetCustomerDataQuery, Result<CustomerDataResponse, IValidationState>>
    {
        private readonly ICustomerRepository _customerRepository;

        public GetCustomerDataQueryHandler(ICustomerRepository customerRepository)
        {
            _customerRepository = customerRepository.ThrowIfNull(nameof(customerRepository));
        }

        public async Task<Result<CustomerDataResponse, IValidationState>> Handle(
            GetCustomerDataQuery request,
            CancellationToken cancellationToken)
        {
            // The result is typed explicitly, so the Map below receives a CustomerAggregate.
            Result<CustomerAggregate, IValidationState> entity = await _customerRepository.GetAsync(cancellationToken).ConfigureAwait(false);

            return entity
                .Map((CustomerAggregate customer) =>
                {
                    // The identifier is unwrapped through Id.Value, and the other fields are
                    // assigned as the aggregate exposes them.
                    return new CustomerDataResponse
                    {
                        Addresses = customer.Addresses,
                        Names = customer.Names,
                        City = customer.City,
                        Country = customer.Country,
                        CustomerId = customer.Id.Value,
                        PostalCode = customer.PostalCode,
                        StateProvince = customer.StateProvince
                    };
                });
        }
    }
}
