/*
 * Replaces the customer contact on the stored certificate. The command's contact details are
 * copied into a new CustomerContactCandidate, the loaded certificate is asked to accept it, and
 * the certificate is then saved. Any failure in loading or in the update ends the chain with its
 * validation error and skips the save.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Repositories;
using AsUnitHelper = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetCustomerContact
{
    public class SetCustomerContactCommandHandler : IRequestHandler<SetCustomerContactCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificatesInitializationRepository;

        public SetCustomerContactCommandHandler(ICertificateRepository certificatesInitializationRepository)
        {
            _certificatesInitializationRepository = certificatesInitializationRepository ?? throw new ArgumentNullException("certificatesInitializationRepository");
        }

        public Task<Result<Unit, IValidationState>> Handle(SetCustomerContactCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            // Email, Name, Phone and ServiceOrderNo are copied by hand, so request.Contact must
            // not be null and any new contact field has to be added here as well. The save is
            // nested so it sees the same certificate, and it runs only after UpdateCustomerContact
            // succeeds.
            return _certificatesInitializationRepository.GetAsync(cancellationToken)
                .Check(certificate => certificate.UpdateCustomerContact(
                        new CustomerContactCandidate
                        {
                            Email = request.Contact.Email,
                            Name = request.Contact.Name,
                            Phone = request.Contact.Phone,
                            ServiceOrderNo = request.Contact.ServiceOrderNo
                        })
                    .Check(_ => _certificatesInitializationRepository.AddOrUpdateAsync(certificate, cancellationToken, true, false)))
                .AsUnit();
        }
    }
}
