/*
 * Suspends a certificate by delegating to the certificate state service, then announces it by
 * dispatching a suspended event through the application event dispatcher. Both collaborators are
 * injected, and a null one throws at construction.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;

public record SuspendCertificateCommandHandler : IRequestHandler<SuspendCertificateCommand, Result<Unit, IValidationState>>
{
    private readonly ICertificateStateService _certificateStateService;
    private readonly IApplicationEventDispatcher _eventDispatcher;

    public SuspendCertificateCommandHandler(ICertificateStateService certificateStateService, IApplicationEventDispatcher eventDispatcher)
    {
        _certificateStateService = certificateStateService ?? throw new ArgumentNullException(nameof(certificateStateService));
        _eventDispatcher = eventDispatcher ?? throw new ArgumentNullException(nameof(eventDispatcher));
    }

    public Task<Result<Unit, IValidationState>> Handle(SuspendCertificateCommand request, CancellationToken cancellationToken)
    {
        // Tap runs the dispatch only when the suspension result is a success, so a failure passes
        // back unchanged with no event. The request's own data is not read; only the cancellation
        // token is forwarded.
        return _certificateStateService
            .SuspendCertificate(cancellationToken)
            .Tap(() => _eventDispatcher.Dispatch(new AwiccCertificateSuspendedEvent()));
    }
}
