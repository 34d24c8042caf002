/*
 * Builds the customer contact form data for the current certificate. When the certificate already
 * has a customer contact, its stored name, email and phone are returned together with the
 * certificate's order number. Otherwise a candidate from the customer factory supplies all four
 * values, with the order number taken from its service order number. Both branches yield a
 * validation result, so Bind folds a failed load, a failed candidate lookup and success into one
 * result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.Certificates.BTR.Domain.Factories;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.Customer.Queries.Handlers
{
    public class GetCustomerContactQueryHandler : IRequestHandler<GetCustomerContactQuery, Result<CustomerContactResponse, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly ICustomerFactory _customerFactory;

        public GetCustomerContactQueryHandler(ICertificateRepository certificateRepository,
                                              ICustomerFactory customerFactory)
        {
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));
            _customerFactory = customerFactory ??
                               throw new ArgumentNullException(nameof(customerFactory));
        }

        public async Task<Result<CustomerContactResponse, IValidationState>> Handle(GetCustomerContactQuery request, CancellationToken cancellationToken)
        {
            return (await _certificateRepository.GetCertificate(cancellationToken)
                                                .ConfigureAwait(false))
                        .Bind(certificate => {
                            // The null-conditional access covers both a missing customer and a
                            // customer without a contact, so either case falls through to the
                            // factory candidate.
                            if (certificate.Customer?.CustomerContact is null)
                            {
                                // A successful factory result may still hold a null candidate. In
                                // that case the null-conditional reads give each field a Lockable
                                // of null instead of throwing.
                                return _customerFactory.GetCustomerContactCandidate()
                                                       .Map(candidate => new CustomerContactResponse
                                                       {
                                                           Name = Lockable.Create(candidate?.Name),
                                                           Email = Lockable.Create(candidate?.Email),
                                                           Phone = Lockable.Create(candidate?.Phone),
                                                           OrderNo = Lockable.Create(candidate?.ServiceOrderNo)
                                                       });
                            }

                            // Pure wraps the response as a success so that this branch has the
                            // same result type as the factory branch. Email is unwrapped to its
                            // raw value and may be null when none is stored.
                            return ValidationStateBuilder.Pure<CustomerContactResponse>(new CustomerContactResponse
                            {
                                Name = certificate.Customer.CustomerContact.Name.AsLockable(),
                                Email = Lockable.Create(certificate.Customer.CustomerContact.Email?.Value),
                                Phone = certificate.Customer.CustomerContact.Phone.AsLockable(),
                                OrderNo = certificate.OrderNumber.AsLockable()
                            });
                        });
        }
    }
}
