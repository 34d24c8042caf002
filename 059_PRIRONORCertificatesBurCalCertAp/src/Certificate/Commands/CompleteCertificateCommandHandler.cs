namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands
{
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using MediatR;
    using NorreRo.Common.Application.Titrators.Certificate.Services;
    using NorreRo.Common.Domain.SpecData;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    /// <summary>
    /// Completes the current certificate and then persists all specification data. The command
    /// carries no data of its own, so the services act on the current certificate.
    /// </summary>
    public class CompleteCertificateCommandHandler : IRequestHandler<CompleteCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateStateService _certificateStateService;
        private readonly ISpecDataSaveService _specDataSaveService;
        private readonly ICertificateRepository _certificateRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;

        public CompleteCertificateCommandHandler(ICertificateStateService certificateStateService, ISpecDataSaveService specDataSaveService,
            ICertificateRepository certificateRepository, ITemporaryStorageUpdateService temporaryStorage)
        {
            _certificateStateService = certificateStateService.ThrowIfNull(nameof(certificateStateService));
            _specDataSaveService = specDataSaveService.ThrowIfNull(nameof(specDataSaveService));
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
        }

        /// <summary>
        ///     Handles the command
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CompleteCertificateCommand request, CancellationToken cancellationToken)
        {
            // The registry is told first; the certificate is then finished and stored, so its file
            // reads completed. Spec data is saved only after the certificate has been completed successfully. The
            // awaited result of the save does not replace the completion result, so its outcome is
            // not returned to the caller.
            return await _certificateStateService.CompleteCertificate(cancellationToken)
                .Check(async _ => await _certificateRepository.GetAsync(cancellationToken)
                    .Check(cert => cert.Finish())
                    .Tap(cert => _temporaryStorage.UpdateStorage<BurCalCertCertificateAggregate>(cert, cancellationToken)))
                .Tap(_ => _specDataSaveService.UpdateAndSaveAll(cancellationToken))
                .ConfigureAwait(false);
        }
    }
}
