/*
 * Updates the high-resolution value on the initial certificate by loading the aggregate, asking it
 * to accept the requested value, and persisting it. A failure from any of the load, the setter or
 * the save ends the chain and becomes the handler's failed result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionValue
{
    public class SetHighResolutionValueCommandHandler : IRequestHandler<SetHighResolutionValueCommand, Result<Unit, IValidationState>>
    {
        private ICertificateRepository _certificateRepository;

        public SetHighResolutionValueCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetHighResolutionValueCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Order matters here: AddOrUpdateAsync is reached only after SetHighResolutionValue
            // succeeds, and AsUnit drops the certificate so callers get just success or the
            // IValidationState.
            return _certificateRepository
               .GetAsync(cancellationToken)
               .Check(cert => cert.SetHighResolutionValue(request.HighResolution))
               .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken))
               .AsUnit<InitialCertificate>();
        }
    }
}
