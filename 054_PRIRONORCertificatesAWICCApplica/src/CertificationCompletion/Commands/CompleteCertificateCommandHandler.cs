/*
 * Handles the completion command as one chain of result steps, where a step runs only after the
 * earlier ones succeed. The side effects run in a fixed order: audit, spec data, loading the
 * certificate, the state service call, the domain change and the store.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificationCompletion.Commands;

/// <summary>
/// Closes the certificate audit, saves the spec data, then files the certificate as completed with the
/// device registry and marks and stores it so. The request carries nothing; the services act on the
/// current certificate.
/// </summary>
public record CompleteCertificateCommandHandler : IRequestHandler<CompleteCertificateCommand, Result<Unit, IValidationState>>
{
    private readonly IAwiccSpecDataService _awiccSpecDataService;
    private readonly ICertificateAuditStorageService _certificateAudit;
    private readonly ICertificateSummaryRepository _certificateRepository;
    private readonly ICertificateRepository _certificate;
    private readonly ICertificateStateService _certificateStateService;

    public CompleteCertificateCommandHandler(
        IAwiccSpecDataService awiccSpecDataService,
        ICertificateAuditStorageService certificateAudit,
        ICertificateSummaryRepository certificateRepository,
        ICertificateRepository certificate,
        ICertificateStateService certificateStateService)
    {
        _awiccSpecDataService = awiccSpecDataService ?? throw new ArgumentNullException(nameof(awiccSpecDataService));
        _certificateAudit = certificateAudit ?? throw new ArgumentNullException(nameof(certificateAudit));
        _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
        _certificateStateService = certificateStateService ?? throw new ArgumentNullException(nameof(certificateStateService));
    }

    public async Task<Result<Unit, IValidationState>> Handle(CompleteCertificateCommand request, CancellationToken cancellationToken)
    {
        // Pure starts the chain; the first two steps ignore its value and act only for their side
        // effects.
        return await ValidationStateBuilder.Pure()
            .Tap(_ => _certificateAudit.CompleteCertificateAudit(cancellationToken))
            .Tap(_ => _awiccSpecDataService.SaveSpecDataAsync(cancellationToken))
            .Bind(async _ => await _certificate.GetAsync(cancellationToken))
            .EnsureNotNull(ValidationStateBuilder.Zero().Error)
            .Check(async _ => await _certificateStateService.CompleteCertificate(cancellationToken))
            .Check(certificate => certificate.Complete())
            .Check(async certificate => await _certificate.AddOrUpdateAsync(certificate, cancellationToken))
            .AsUnit()
            .ConfigureAwait(false);
    }
}
