/*
 * Returns the customer master data held on the current certificate: names, addresses, location
 * fields and the customer id. Each call loads the certificate afresh, and the response is built
 * from its Customer alone, with no other services involved.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;

namespace PRIRONOR.Certificates.BTR.Application.Customer.Queries.Handlers
{
    public class GetCustomerDataQueryHandler : IRequestHandler<GetCustomerDataQuery, Result<CustomerDataResponse, IValidationState>>
    {
        /// <summary>
        /// Source of the current certificate, queried on each Handle call.
        /// </summary>
        private readonly ICertificateRepository _certificateRepository;

        public GetCustomerDataQueryHandler(ICertificateRepository certificateRepository)
        {
            // The repository is the only dependency; a null one fails at construction instead of
            // on the first request.
            _certificateRepository = certificateRepository ?? 
                                     throw new ArgumentNullException(nameof(certificateRepository));
        }

        /// <summary>
        /// The request's content is never read, and a null request is not rejected here.
        /// </summary>
        public async Task<Result<CustomerDataResponse, IValidationState>> Handle(GetCustomerDataQuery request, CancellationToken cancellationToken)
        {
            // Copies the current certificate's customer fields into the response and unwraps the
            // customer id to its raw value. A failed load returns its validation state unchanged.
            // A certificate without a customer yet maps to an empty response.
            return (await _certificateRepository.GetCertificate(cancellationToken)
                                                .ConfigureAwait(false))
                        .Map(cert => cert.Customer == null
                            ? new CustomerDataResponse()
                            : new CustomerDataResponse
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
}
