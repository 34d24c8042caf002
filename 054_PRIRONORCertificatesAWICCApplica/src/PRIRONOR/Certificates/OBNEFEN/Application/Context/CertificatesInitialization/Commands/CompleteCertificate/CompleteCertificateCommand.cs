/*
 * Completes the single certificate that the repository returns, and refuses when it is missing,
 * cancelled or already completed. The handler chains these steps on a validation result: load,
 * null check, the two flag checks, the state service's completion, marking the aggregate complete,
 * and saving it. A failing step stops the chain, and its validation state becomes the result; on
 * success only Unit is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.OBNEFEN.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.OBNEFEN.Application.Context.Common.Events;
using PRIRONOR.Certificates.OBNEFEN.Domain.Context.CertificatesInitialization;
using PRIRONOR.Certificates.OBNEFEN.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.OBNEFEN.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.OBNEFEN.Application.Context.CertificatesInitialization.Commands.CompleteCertificate
{
    public record CompleteCertificateCommand : IRequest<Result<Unit, IValidationState>>
    {
    }

    public record CompleteCertificateCommandHandler : IRequestHandler<CompleteCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificate;
        private readonly ICertificateStateService _certificateStateService;
        private readonly IApplicationEventDispatcher _dispatcher;

        public CompleteCertificateCommandHandler(ICertificateRepository certificate, ICertificateStateService certificateStateService,
            IApplicationEventDispatcher dispatcher)
        {
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _certificateStateService = certificateStateService ?? throw new ArgumentNullException(nameof(certificateStateService));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CompleteCertificateCommand request, CancellationToken cancellationToken)
        {
            // A null certificate fails with an empty validation state that holds no message.
            return await ValidationStateBuilder
                .Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(command => _certificate.GetAsync(cancellationToken))
                .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                .Ensure(certificate => !certificate.Cancelled, _ => ValidationStateBuilder.Zero()
                    .AppendError<Unit>(ValidationMessages.CertificateErrors.CertificateAlreadyCancelled()).Error)
                .Ensure(certificate => !certificate.Completed, _ => ValidationStateBuilder.Zero()
                    .AppendError<Unit>(ValidationMessages.CertificateErrors.CertificateAlreadyCompleted()).Error)
                .Check(_ => _certificateStateService.CompleteCertificate(cancellationToken))
                .Check(certificate => certificate.Complete())
                .Check(certificate => _certificate.AddOrUpdateAsync(certificate, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
