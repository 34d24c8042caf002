/*
 * Handles the set-customer-contact command. It loads the certificate model, replaces the
 * customer's contact with one built from the command's name, email and phone, and then stores the
 * command's service order number on the model. It always answers with
 * ValidationStateBuilder.Pure(), so this handler never itself returns a failed result.
 */
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain.CustomerData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;
using AutoMapper;
using FluentValidation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.EP.Application.Customer.Commands.Handlers {
    public class SetCustomerContactCommandHandler : IRequestHandler<SetCustomerContactCommand, Result<Unit, IValidationState>> {
        private readonly ICertificateRepository _certificateRepository;
        
        #region Constructor
        public SetCustomerContactCommandHandler(ICertificateRepository certificateRepository) {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }
        #endregion
        
        #region Public methods
        public async Task<Result<Unit, IValidationState>> Handle(SetCustomerContactCommand request,
            CancellationToken cancellationToken) {
            // A null request and a null contact both throw ArgumentNullException named after
            // request, so the message does not tell which one was missing.
            if(request == null || request.Contact == null) {
                throw new ArgumentNullException(nameof(request));
            }

            var model = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);

            // The contact is replaced whole, not merged: a null email or phone in the command
            // becomes null on the model. Customer is read without a null check.
            model.Customer.CustomerContact =
                new CustomerContactModel(request.Contact.Name, request.Contact.Email, request.Contact.Phone);

            // The order number travels in the contact payload but is set on the certificate model,
            // not on the customer contact.
            model.SetOrderNumber(request.Contact.ServiceOrderNo);
            
            return ValidationStateBuilder.Pure();
        }
        #endregion
        
    }
}
