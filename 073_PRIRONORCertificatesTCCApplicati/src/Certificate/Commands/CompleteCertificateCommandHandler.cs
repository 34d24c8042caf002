/*
 * Handles a complete-certificate request with the same Result chain as cancellation, plus a final
 * spec data save. CompleteCertificate on the state service runs first. The loaded aggregate must
 * then accept Complete and is written to temporary storage. After that the completion is audited,
 * and finally all spec data is updated and saved. A failure at any stage skips every later stage
 * and becomes the returned error.
 */
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Application.Titrators.Certificate.Services;
using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.Certificate.Services;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;


namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands
{
    public class CompleteCertificateCommandHandler : IRequestHandler<CompleteCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly ICertificateStateService _certificateStateService;
        /// <summary>
        /// Spec data store whose UpdateAndSaveAll is the last call of a successful completion.
        /// </summary>
        private readonly ISpecDataSaveService _specDataService;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;
        private readonly ICertificateAuditStorageService _certificateAuditStorageService;

        public CompleteCertificateCommandHandler(
          ICertificateRepository certificateRepository,
          ICertificateStateService certificateStateService,
          ISpecDataSaveService specDataService,
          ITemporaryStorageUpdateService temporaryStorage,
          ICertificateAuditStorageService certificateAuditStorageService)
        {
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _certificateStateService = certificateStateService.ThrowIfNull(nameof(certificateStateService));
            _specDataService = specDataService.ThrowIfNull(nameof(specDataService));
            _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
            _certificateAuditStorageService = certificateAuditStorageService.ThrowIfNull(nameof(certificateAuditStorageService));
        }

        /// <summary>
        /// Check and Tap pass the value from CompleteCertificate through unchanged, so that value
        /// is what the handler returns and no AsUnit conversion is applied. Spec data is saved only
        /// after the audit step. A failed load or a rejected cert.Complete() therefore leaves both
        /// audit and spec data untouched, though the state service call before them has already
        /// run.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CompleteCertificateCommand request,
                                                                 CancellationToken cancellationToken) =>
          await _certificateStateService.CompleteCertificate(cancellationToken)
                                        .Check(async _ => await _certificateRepository.GetAsync(cancellationToken)
                                                                                      .Check(cert => cert.Complete())
                                                                                      .Tap(cert => _temporaryStorage.UpdateStorage<TccCertificateAggregate>(cert, cancellationToken)))
                                        .Tap(_ => _certificateAuditStorageService.CompleteCertificateAudit(cancellationToken))
                                        .Tap(_ => _specDataService.UpdateAndSaveAll(cancellationToken))
                                        .ConfigureAwait(false);
    }
}
