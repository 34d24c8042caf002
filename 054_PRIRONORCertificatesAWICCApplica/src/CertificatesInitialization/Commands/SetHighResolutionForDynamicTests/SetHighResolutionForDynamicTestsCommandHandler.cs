/*
 * Sets the high resolution used for dynamic tests on the certificate. It loads the certificate,
 * applies the request's value through the aggregate, and saves only when that value is accepted,
 * returning no data beyond success or a validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionForDynamicTests
{
    public class SetHighResolutionForDynamicTestsCommandHandler :
        IRequestHandler<SetHighResolutionForDynamicTestsCommand, Result<Unit, IValidationState>>
    {
        private ICertificateRepository _certificateRepository;

        public SetHighResolutionForDynamicTestsCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetHighResolutionForDynamicTestsCommand request, 
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The steps run in a fixed order: load, set, save. Check passes the certificate
            // forward unchanged on success, so the save receives the same instance that was
            // modified. Any failing step becomes the returned failure, and AsUnit discards the
            // certificate.
            return _certificateRepository.GetAsync(cancellationToken)
                .Check(cert => cert.SetHighResolutionForDynamicTests(request.HighResolutionForDynamicTests))
                .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken))
                .AsUnit<InitialCertificate>();
        }
    }
}
