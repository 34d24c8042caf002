/*
 * Replaces the customer's contact details. It loads the customer in a unit of work, assigns a new
 * contact model built from the request's name, email and phone, publishes a
 * CustomerContactSetEvent carrying the same three values, and then accepts changes. The event is
 * filled from the request rather than read back from the customer model. Because AcceptChanges
 * comes last, a failed load, assignment or publish leaves the unit of work disposed without
 * accepted changes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.CustomerData;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;

namespace PRIRONOR.Certificates.AWICC.Application.Customer.Commands.Handlers
{
    public class SetCustomerContactCommandHandler : IRequestHandler<SetCustomerContactCommand,
        Result<Unit, IValidationState>>
    {
        private readonly ICustomerRepository _customerRepository;
        private readonly IMediator _mediator;
        private readonly IUoWManager _uowManager;

        public SetCustomerContactCommandHandler(
            ICustomerRepository customerRepository, IMediator mediator, IUoWManager uowManager)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _customerRepository = customerRepository ?? throw new ArgumentNullException(nameof(customerRepository));
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetCustomerContactCommand request,
            CancellationToken cancellationToken)
        {
            // A request without a Contact is rejected the same way as a null request, with an
            // ArgumentNullException naming request.
            if (request == null || request.Contact == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using (IUnitOfWork uow = _uowManager.CreateUnitOfWork())
            {
                CustomerModel customerData = await _customerRepository.GetCustomer(cancellationToken).ConfigureAwait(true);
                // The whole contact is replaced, so every field comes from this request and none
                // is kept from the previous contact.
                customerData.CustomerContact = new CustomerContactModel(request.Contact.Name, request.Contact.Email,
                    request.Contact.Phone);

                await _mediator.Publish(
                    new CustomerContactSetEvent
                    {
                        Email = request.Contact.Email, Name = request.Contact.Name, Phone = request.Contact.Phone
                    }, cancellationToken).ConfigureAwait(true);

                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }

            return ValidationStateBuilder.Pure();
        }
    }
}
