/*
 * Sets the customer contact on the certificate being edited and, when the certificate accepts the
 * contact, refreshes temporary storage with the changed certificate. A failure from loading the
 * certificate or from SetCustomerContact ends the chain and becomes the returned validation
 * result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.Customer.Commands.Handlers
{
    public class SetCustomerContactCommandHandler : IRequestHandler<SetCustomerContactCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorageService;

        /// <summary>
        /// Dependencies are stored exactly as passed in, without null checks, so a null dependency
        /// shows up only as an exception once Handle calls it.
        /// </summary>
        public SetCustomerContactCommandHandler(ICertificateRepository certificateRepository, ITemporaryStorageUpdateService temporaryStorageService)
        {
            _certificateRepository = certificateRepository;
            _temporaryStorageService = temporaryStorageService;
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetCustomerContactCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new System.ArgumentNullException(nameof(request));
            }

                    // The Tap is chained on SetCustomerContact's own result, so storage is written
                    // only when the contact was accepted. Check then returns the loaded
                    // certificate's result, which AsUnit reduces to Unit.
                    return await (await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false))
        .Check((TccCertificateAggregate cert) => cert.SetCustomerContact(request.Contact)
        .Tap(() => _temporaryStorageService.UpdateStorage(cert, cancellationToken)))
        .AsUnit()
        .ConfigureAwait(false);
        }
    }
}
