/*
 * Answers a customer-contact query from the certificate that the repository returns. If that
 * certificate has no customer or no contact yet, it takes a contact candidate from the customer
 * factory and wraps each candidate field with Lockable.Create. Otherwise it builds the response
 * from the stored contact and the certificate's order number. A failed repository or factory
 * result passes through Bind or Map unchanged as the validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Factories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.Customer.Queries.Handlers
{
    public class GetCustomerContactQueryHandler : IRequestHandler<GetCustomerContactQuery, Result<CustomerContactResponse, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly ICustomerFactory _customerFactory;

        public GetCustomerContactQueryHandler(ICertificateRepository certificateRepository, ICustomerFactory customerFactory)
        {
            // Both collaborators are required, so a missing dependency fails here at construction
            // and not later inside Handle.
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _customerFactory = customerFactory ?? throw new ArgumentNullException(nameof(customerFactory));
        }
        
        public async Task<Result<CustomerContactResponse, IValidationState>> Handle(GetCustomerContactQuery request, CancellationToken cancellationToken)
        {
            return (await _certificateRepository.GetAsync(cancellationToken)
                .ConfigureAwait(false))
                .Bind(certificate =>
                {
                    // The null-conditional covers two cases, a missing Customer and a present
                    // Customer without a contact, and both take the factory path.
                    if (certificate.Customer?.CustomerContact == null)
                    {
                        // The candidate itself may be null, and then every field becomes
                        // Lockable.Create(null) instead of throwing.
                        return _customerFactory.GetCustomerContactCandidate()
                            .Map(candidate => new CustomerContactResponse
                            {
                                Name = Lockable.Create(candidate?.Name),
                                Email = Lockable.Create(candidate?.Email),
                                Phone = Lockable.Create(candidate?.Phone),
                                OrderNo = Lockable.Create(candidate?.ServiceOrderNo)
                            });
                    }

                    // Email is unwrapped to its Value because the email object can be null while
                    // the name and phone values are used as they are; OrderNo comes from the
                    // certificate, not from the contact.
                    return new CustomerContactResponse
                    {
                        Name = certificate.Customer.CustomerContact.Name.AsLockable(),
                        Email = Lockable.Create(certificate.Customer.CustomerContact.Email?.Value),
                        Phone = certificate.Customer.CustomerContact.Phone.AsLockable(),
                        OrderNo = certificate.OrderNumber.AsLockable()
                    };
                });
        }
    }
}
