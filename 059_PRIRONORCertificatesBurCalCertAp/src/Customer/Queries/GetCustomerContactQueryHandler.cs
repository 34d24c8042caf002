/*
 * Answers a customer-contact query from the loaded customer aggregate. A customer with no contact
 * yields four empty, unlocked fields. Otherwise name, phone and order number are converted with
 * AsLockable, and the email, which may be absent, is wrapped from its nullable value. A failed
 * load passes its validation state through untouched.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer;

namespace PRIRONOR.Certificates.BurCalCert.Application.Customer.Queries
{
    public class GetCustomerContactQueryHandler
        : IRequestHandler<GetCustomerContactQuery, Result<CustomerContactResponse, IValidationState>>
    {
        private readonly ICustomerRepository _customerRepository;

        public GetCustomerContactQueryHandler(ICustomerRepository customerRepository)
        {
            _customerRepository = customerRepository.ThrowIfNull(nameof(customerRepository));
        }

        public async Task<Result<CustomerContactResponse, IValidationState>> Handle(
            GetCustomerContactQuery request,
            CancellationToken cancellationToken)
        {
            // The request is not read, so every query gets the same customer's contact.
            return (await _customerRepository.GetAsync(cancellationToken).ConfigureAwait(false))
                .Map((CustomerAggregate customerAggregate) =>
                {
                    // This branch keeps the response shape fixed even before any contact exists:
                    // each field is present but empty, with the lock flag false.
                    if (customerAggregate.CustomerContact == null)
                    {
                        return new CustomerContactResponse
                        {
                            Name = Lockable.Empty<string>(false),
                            Email = Lockable.Empty<string>(false),
                            Phone = Lockable.Empty<string>(false),
                            OrderNo = Lockable.Empty<string>(false)
                        };
                    }

                    // Only the email is read with ?., so a contact without one gives
                    // Lockable.Create(null) instead of throwing.
                    return new CustomerContactResponse
                    {
                        Name = customerAggregate.CustomerContact.Name.AsLockable(),
                        Email = Lockable.Create(customerAggregate.CustomerContact.Email?.Value),
                        Phone = customerAggregate.CustomerContact.Phone.AsLockable(),
                        OrderNo = customerAggregate.CustomerContact.ServiceOrderNo.AsLockable()
                    };
                });
        }
    }
}
