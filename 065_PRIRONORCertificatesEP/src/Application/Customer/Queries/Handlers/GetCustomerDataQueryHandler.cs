/*
 * Answers the customer-data query by loading the certificate model and passing its Customer
 * through the injected type mapper. The mapped CustomerDataResponse becomes the handler's result
 * through the implicit conversion from a value to a successful Result that
 * CSharpFunctionalExtensions provides.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain.CustomerData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.Customer.Queries.Handlers
{
    public class GetCustomerDataQueryHandler : IRequestHandler<GetCustomerDataQuery, Result<CustomerDataResponse, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        /// <summary>
        /// This mapper turns the domain CustomerModel into the response shape sent back to the
        /// caller.
        /// </summary>
        private readonly ITypeMapper<CustomerModel, CustomerDataResponse> _typeMapper;

        public GetCustomerDataQueryHandler(ICertificateRepository certificateRepository, 
            ITypeMapper<CustomerModel, CustomerDataResponse> typeMapper)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _typeMapper = typeMapper;
        }

        public async Task<Result<CustomerDataResponse, IValidationState>> Handle(GetCustomerDataQuery request, CancellationToken cancellationToken)
        {
            var certificateModel = await _certificateRepository.GetCertificateModel( cancellationToken ).ConfigureAwait( false );

            // No null check is made on Customer here, so a certificate without a customer is
            // handled entirely by the mapper.
            return _typeMapper.Map( certificateModel.Customer );
        }
    }
}
