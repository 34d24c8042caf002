/*
 * Returns the customer's contact for display, with each field wrapped in a Lockable whose lock
 * flag is the negation of the customer's CanEdit. The customer is loaded in a unit of work that is
 * disposed without accepting changes. When no contact has been set, all four fields are null but
 * still carry the lock flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Customer.Queries.Handlers
{
    public class GetCustomerContactQueryHandler : IRequestHandler<GetCustomerContactQuery,
        Result<CustomerContactResponse, IValidationState>>
    {
        private readonly IUoWManager _uowManager;
        private readonly ICustomerRepository _customerRepository;

        public GetCustomerContactQueryHandler(ICustomerRepository customerRepository, IUoWManager uowManager)
        {
            _customerRepository = customerRepository;
            _uowManager = uowManager;
        }

        public async Task<Result<CustomerContactResponse, IValidationState>> Handle(GetCustomerContactQuery request,
            CancellationToken cancellationToken)
        {
            using (this._uowManager.CreateUnitOfWork())
            {
                var customerData = await _customerRepository.GetCustomer(cancellationToken).ConfigureAwait(true);
                // Example: with CanEdit false, a stored Name becomes a Lockable holding that name
                // with lock true; with CanEdit true the same value is unlocked. OrderNo is null in
                // both branches, as nothing here reads an order number.
                return customerData.CustomerContact == null
                    ? new CustomerContactResponse
                    {
                        Name = new Lockable<string>(null, !customerData.CanEdit),
                        Email = new Lockable<string>(null, !customerData.CanEdit),
                        Phone = new Lockable<string>(null, !customerData.CanEdit),
                        OrderNo = new Lockable<string>(null, !customerData.CanEdit)
                    }
                    : new CustomerContactResponse
                    {
                        Name = new Lockable<string>(customerData.CustomerContact.Name, !customerData.CanEdit),
                        Email = new Lockable<string>(customerData.CustomerContact.Email, !customerData.CanEdit),
                        Phone = new Lockable<string>(customerData.CustomerContact.Phone, !customerData.CanEdit),
                        OrderNo = new Lockable<string>(null, !customerData.CanEdit)
                    };
            }
        }
    }
}
