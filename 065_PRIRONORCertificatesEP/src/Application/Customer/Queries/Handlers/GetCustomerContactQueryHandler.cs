/*
 * Answers the customer-contact query by loading the certificate model and building a response of
 * four Lockable strings: name, email, phone and order number. All four share one lock flag,
 * derived from the customer's CanEdit value, so the caller gets a single edit decision for the
 * whole contact form. When the certificate has no customer or no contact, the handler still
 * returns a response with the order number and empty name, email and phone instead of failing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Customer.Queries.Handlers
{
    public class GetCustomerContactQueryHandler : IRequestHandler<GetCustomerContactQuery, Result<CustomerContactResponse, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public GetCustomerContactQueryHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Result<CustomerContactResponse, IValidationState>> Handle(GetCustomerContactQuery request, CancellationToken cancellationToken)
        {
            // The certificate model is read once, and both the contact data and the order number
            // come from it.
            var certificateModel = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);

            // This branch covers both a null Customer and a Customer without a contact. Because
            // null != true is true, a missing Customer gives locked fields. An existing customer
            // with CanEdit true gives unlocked fields.
            if (certificateModel.Customer?.CustomerContact == null)
            {
                return new CustomerContactResponse
                {
                    Name = new Lockable<string>( null, certificateModel.Customer?.CanEdit != true),
                    Email = new Lockable<string>( null, certificateModel.Customer?.CanEdit != true),
                    Phone = new Lockable<string>( null, certificateModel.Customer?.CanEdit != true),
                    OrderNo = new Lockable<string>( certificateModel.OrderNumber, certificateModel.Customer?.CanEdit != true)
                };
            }

            // Customer is known to be non-null here, so CanEdit is read directly and negated:
            // CanEdit false gives locked fields.
            return new CustomerContactResponse
            {
                Name = new Lockable<string>( certificateModel.Customer.CustomerContact.Name, !certificateModel.Customer.CanEdit),
                Email = new Lockable<string>( certificateModel.Customer.CustomerContact.Email, !certificateModel.Customer.CanEdit),
                Phone = new Lockable<string>( certificateModel.Customer.CustomerContact.Phone, !certificateModel.Customer.CanEdit),
                OrderNo = new Lockable<string>( certificateModel.OrderNumber, !certificateModel.Customer.CanEdit)
            };
        }
    }
}
