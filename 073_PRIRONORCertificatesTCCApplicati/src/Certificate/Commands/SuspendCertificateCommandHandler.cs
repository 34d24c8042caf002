/*
 * Suspends the certificate by delegating to the certificate state service and returning its result
 * unchanged. The constructor stores the service without checking it.
 */
namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using global::MediatR;
    using global::CSharpFunctionalExtensions;
    using NorreRo.Common.Application.Titrators.Certificate.Services;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;

    public class SuspendCertificateCommandHandler : IRequestHandler<SuspendCertificateCommand, Result<Unit, IValidationState>>
    {
        private ICertificateStateService certificateStateService;

        public SuspendCertificateCommandHandler(ICertificateStateService certificateStateService)
        {
            this.certificateStateService = certificateStateService;
        }

        public async Task<Result<Unit, IValidationState>> Handle(SuspendCertificateCommand request, CancellationToken cancellationToken)
        {
            // The null check happens on each call, so a handler built with a null service is
            // rejected only when it handles a command.
            this.certificateStateService.ThrowIfNull(nameof(this.certificateStateService));

            // The cancellation token is passed through, and the service's result is returned as
            // this handler's result.
            return await this.certificateStateService.SuspendCertificate(cancellationToken).ConfigureAwait(false);
        }
    }
}
