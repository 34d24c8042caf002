/*
 * Handles cancellation as one chain of Results: it loads the certificate from the repository,
 * requires that it exists and is not already cancelled, asks the state service to cancel, cancels
 * the aggregate and saves it. Only after all of that succeeds does it dispatch the cancelled
 * event. Any failing step stops the chain and its validation state is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValidationMessages;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.CancelCertificate
{
    public record CancelCertificateCommandHandler : IRequestHandler<CancelCertificateCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// GetAsync takes no identifier here, so the handler works on whatever single certificate
        /// the repository returns, or on null.
        /// </summary>
        private readonly ICertificateRepository _certificate;
        private readonly ICertificateStateService _certificateStateService;
        private readonly IApplicationEventDispatcher _dispatcher;

        public CancelCertificateCommandHandler
        (
            ICertificateRepository certificate,
            ICertificateStateService certificateStateService,
            IApplicationEventDispatcher dispatcher
        )
        {
            // Checking each dependency at construction makes a missing registration fail here
            // rather than partway through Handle.
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _certificateStateService = certificateStateService ?? throw new ArgumentNullException(nameof(certificateStateService));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        }

        /// <summary>
        /// A null request throws before the chain starts. A missing certificate fails with the
        /// empty state from Zero, with no specific message, and an already cancelled one fails with
        /// CertificateAlreadyCancelled. Each Check keeps the certificate as the value but fails the
        /// chain if its own Result fails, so the state service runs before the aggregate changes
        /// and the save comes last. Tap then dispatches the event, and AsUnit drops the certificate
        /// from the success value.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CancelCertificateCommand request, CancellationToken cancellationToken) => await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
            .Bind(async _ => await _certificate.GetAsync(cancellationToken))
            .EnsureNotNull(ValidationStateBuilder.Zero().Error)
            .Ensure(certificate => !certificate.Cancelled, _ => ValidationStateBuilder
                .AppendError<Unit>(ValidationStateBuilder.Zero(), CertificateErrors.CertificateAlreadyCancelled())
                .Error)
            .Check(async _ => await _certificateStateService.CancelCertificate(cancellationToken))
            .Check(certificate => certificate.Cancel())
            .Check(async certificate => await _certificate.AddOrUpdateAsync(certificate, cancellationToken))
            .Tap(() => _dispatcher.Dispatch(new AwiccCertificateCancelledEvent()))
            .AsUnit()
            .ConfigureAwait(false);
    }
}
