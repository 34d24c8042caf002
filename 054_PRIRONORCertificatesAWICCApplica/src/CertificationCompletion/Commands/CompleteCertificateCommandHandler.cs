using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificationCompletion.Commands;

/// <summary>
/// Closes the certificate audit and then saves the spec data. The request carries nothing; both
/// services act on the current certificate.
/// </summary>
public record CompleteCertificateCommandHandler : IRequestHandler<CompleteCertificateCommand, Result<Unit, IValidationState>>
{
    private readonly IAwiccSpecDataService _awiccSpecDataService;
    private readonly ICertificateAuditStorageService _certificateAudit;
    private readonly ICertificateSummaryRepository _certificateRepository;

    public CompleteCertificateCommandHandler(
        IAwiccSpecDataService awiccSpecDataService,
        ICertificateAuditStorageService certificateAudit,
        ICertificateSummaryRepository certificateRepository)
    {
        // Null dependencies fail here at construction, not later inside the chain.
        _awiccSpecDataService = awiccSpecDataService ?? throw new ArgumentNullException(nameof(awiccSpecDataService));
        _certificateAudit = certificateAudit ?? throw new ArgumentNullException(nameof(certificateAudit));
        _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(CompleteCertificateCommand request, CancellationToken cancellationToken)
    {
        // The audit is closed before the spec data is saved. If the audit step throws, the save is
        // never reached.
        return await ValidationStateBuilder.Pure()
            .Tap(_ => _certificateAudit.CompleteCertificateAudit(cancellationToken))
            .Tap(_ => _awiccSpecDataService.SaveSpecDataAsync(cancellationToken))
            .ConfigureAwait(false);
    }
}
