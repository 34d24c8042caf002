/*
 * Handles the cancel command by passing it straight to the certificate state service. The handler
 * reads nothing from the request, so the command acts only as a trigger. The service's result,
 * whether success or a validation failure, is returned to the caller unchanged.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using MediatR;
    using NorreRo.Common.Application.Titrators.Certificate.Services;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    public class CancelCertificateCommandHandler : IRequestHandler<CancelCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateStateService _certificateStateService;

        public CancelCertificateCommandHandler(ICertificateStateService certificateStateService)
        {
            // A missing service fails here, when the handler is constructed, instead of as a null
            // reference on the first cancel.
            _certificateStateService = certificateStateService ?? throw new ArgumentNullException(nameof(certificateStateService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CancelCertificateCommand request, CancellationToken cancellationToken)
        {
            return await _certificateStateService.CancelCertificate(cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
