/*
 * Handles a set-customer-contact command. It loads the customer, applies the requested contact,
 * and saves the customer only if applying it succeeded. The combined result is reduced to a Unit
 * result, so callers get success or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Customer.Commands
{
    public class SetCustomerContactCommandHandler : IRequestHandler<SetCustomerContactCommand, Result<Unit, IValidationState>>
    {
        private readonly ICustomerRepository _customerRepository;

        public SetCustomerContactCommandHandler(ICustomerRepository customerRepository)
        {
            _customerRepository = customerRepository.ThrowIfNull(nameof(customerRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            SetCustomerContactCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of returning a failed result.
            request.ThrowIfNull(nameof(request));

            // Check runs each step only on success and returns the first failure. So a rejected
            // contact or a failed load never reaches AddOrUpdateAsync, and a failed save replaces
            // the customer with its error.
            return await ValidationStateBuilder.AsUnit(_customerRepository
                .GetAsync(cancellationToken)
                .Check((cert) => cert.SetCustomerContact(request.Contact))
                .Check((customer) =>
                    _customerRepository.AddOrUpdateAsync(customer, cancellationToken))).ConfigureAwait(false);
        }
    }
}
