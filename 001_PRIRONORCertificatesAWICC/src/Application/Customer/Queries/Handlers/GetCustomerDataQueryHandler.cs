/*
 * Returns the full customer data by loading the customer model inside a unit of work and
 * converting it with a mapper typed for exactly CustomerModel to CustomerDataResponse. The unit of
 * work is disposed without accepting changes.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.CustomerData;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Customer.Queries.Handlers
{
    public class GetCustomerDataQueryHandler : IRequestHandler<GetCustomerDataQuery,
        Result<CustomerDataResponse, IValidationState>>
    {
        private readonly IUoWManager _uowManager;
        private readonly ITypeMapper<CustomerModel, CustomerDataResponse> _typeMapper;
        private readonly ICustomerRepository _customerRepository;

        public GetCustomerDataQueryHandler(
            ICustomerRepository customerRepository,
            ITypeMapper<CustomerModel, CustomerDataResponse> typeMapper, IUoWManager uowManager)
        {
            _customerRepository = customerRepository;
            _typeMapper = typeMapper;
            _uowManager = uowManager;
        }

        public async Task<Result<CustomerDataResponse, IValidationState>> Handle(GetCustomerDataQuery request,
            CancellationToken cancellationToken)
        {
            using (_uowManager.CreateUnitOfWork())
            {
                CustomerModel customer = await _customerRepository.GetCustomer(cancellationToken).ConfigureAwait(true);
                // The mapped response converts implicitly to a successful Result, so this handler
                // produces no validation failure; errors from the load or the mapper propagate as
                // exceptions.
                return _typeMapper.Map(customer);
            }
        }
    }
}
