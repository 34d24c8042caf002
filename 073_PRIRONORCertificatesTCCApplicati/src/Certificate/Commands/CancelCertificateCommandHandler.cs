/*
 * Handles a cancel-certificate request as one Result chain that stops at the first failure. The
 * state service's CancelCertificate runs first. On success, the certificate aggregate is loaded
 * from the repository, its own Cancel rule is checked, and the updated aggregate is written to
 * temporary storage. Only then is the cancellation audited. Any failure skips the remaining steps
 * and is returned as the handler's validation error.
 */
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Application.Titrators.Certificate.Services;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.Certificate.Services;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;


namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands
{
    public class CancelCertificateCommandHandler : IRequestHandler<CancelCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateStateService _certificateStateService;
        private readonly ICertificateRepository _certificateRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;
        private readonly ICertificateAuditStorageService _certificateAuditStorageService;

        public CancelCertificateCommandHandler(
          ICertificateStateService certificateStateService,
          ICertificateRepository certificateRepository,
          ITemporaryStorageUpdateService temporaryStorage,
          ICertificateAuditStorageService certificateAuditStorageService)
        {
            _certificateStateService = certificateStateService.ThrowIfNull(nameof(certificateStateService));
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
            _certificateAuditStorageService = certificateAuditStorageService.ThrowIfNull(nameof(certificateAuditStorageService));
        }

        /// <summary>
        /// The load, Cancel and storage update sit inside Check, so a failed load or a rejected
        /// cert.Cancel() fails the whole request. On success, Check hands the state-service value
        /// on to the audit step unchanged. The state service call has already run by the time
        /// either of these can fail. AsUnit then drops the value to fit the Result&lt;Unit,
        /// IValidationState&gt; return type.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CancelCertificateCommand request,
                                                                 CancellationToken cancellationToken) =>
          await _certificateStateService.CancelCertificate(cancellationToken)
                                        .Check(async _ => await _certificateRepository.GetAsync(cancellationToken)
                                                                                      .Check(cert => cert.Cancel())
                                                                                      .Tap(cert => _temporaryStorage.UpdateStorage<TccCertificateAggregate>(cert, cancellationToken)))
                                        .Tap(_ => _certificateAuditStorageService.CancelCertificateAudit(cancellationToken))
                                        .AsUnit()
                                        .ConfigureAwait(false);
    }
}
