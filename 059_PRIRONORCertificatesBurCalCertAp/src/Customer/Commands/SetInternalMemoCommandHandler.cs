/*
 * Handles a set-internal-memo command on the certificate. It loads the certificate, sets the memo,
 * and on success writes the certificate to temporary storage, not back through the repository. The
 * outcome is reduced to a Unit result carrying success or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Application.Customer.Commands
{
    public class SetInternalMemoCommandHandler : IRequestHandler<SetInternalMemoCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Used only to load the certificate; the memo is persisted through the other dependency.
        /// </summary>
        private readonly ICertificateRepository _certificateRepository;
        /// <summary>
        /// Receives the certificate after the memo is set.
        /// </summary>
        private readonly ITemporaryStorageUpdateService _temporaryStorage;

        public SetInternalMemoCommandHandler(ICertificateRepository certificateRepository, ITemporaryStorageUpdateService temporaryStorage)
        {
            // Both dependencies are checked in the constructor, so a missing one fails when the
            // handler is built, not when it is first used.
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _temporaryStorage = temporaryStorage ?? throw new ArgumentNullException(nameof(temporaryStorage));
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            SetInternalMemoCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of returning a failed result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // The memo is set on the loaded certificate, which is then stored, so a resumed certificate keeps it.
            return ValidationStateBuilder.AsUnit(await (await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false))
                .Check<BurCalCertCertificateAggregate, Unit, IValidationState>((cert) =>
                {
                    // If SetMemo returns a failure, Check passes it on and the Tap below never
                    // runs, so a rejected memo is never stored.
                    return cert.SetMemo(request.Memo);
                })
                .Tap(cert => _temporaryStorage.UpdateStorage<BurCalCertCertificateAggregate>(cert, cancellationToken)).ConfigureAwait(false));
        }
    }
}
