/*
 * Applies a customer contact to the current certificate loaded from the repository. The caller
 * gets back either success or the validation state of the first step that failed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.Customer.Commands.Handlers
{
    public class SetCustomerContactCommandHandler : IRequestHandler<SetCustomerContactCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SetCustomerContactCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository;
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetCustomerContactCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }


            // Check runs SetCustomerContact on a loaded certificate and, if that call fails,
            // replaces the result with its failure. A failed load skips the call. AsUnit then
            // discards the certificate, so callers see only Unit.
            return (await _certificateRepository.GetCertificate(cancellationToken)
                                                .ConfigureAwait(false))
                        .Check(cert => cert.SetCustomerContact(request.Contact))
                        .AsUnit();
        }
    }
}
