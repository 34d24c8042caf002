/*
 * Builds a flat customer data response from the customer attached to the current certificate, or
 * an empty response when the certificate carries no customer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.Customer.Queries.Handlers
{
    public class GetCustomerDataQueryHandler : IRequestHandler<GetCustomerDataQuery, Result<CustomerDataResponse, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        public GetCustomerDataQueryHandler( ICertificateRepository certificateRepository) => 
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        
        /// <summary>
        /// A failure from GetAsync skips Map and is returned unchanged. With a null Customer, every
        /// response property keeps its default value. Otherwise names, addresses, city, country,
        /// postal code and state or province are copied, and CustomerId takes the Value of the
        /// customer's Id.
        /// </summary>
        public async Task<Result<CustomerDataResponse, IValidationState>> Handle(GetCustomerDataQuery request, CancellationToken cancellationToken) =>
            (await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false)).Map(cert => cert.Customer == null ? new CustomerDataResponse() : new CustomerDataResponse
            {
                Addresses = cert.Customer.Addresses,
                Names = cert.Customer.Names,
                City = cert.Customer.City,
                Country = cert.Customer.Country,
                CustomerId = cert.Customer.Id.Value,
                PostalCode = cert.Customer.PostalCode,
                StateProvince = cert.Customer.StateProvince
            });
    }
}
