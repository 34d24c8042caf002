/*
 * Loads the single initial certificate from the repository, applies the requested
 * high-resolution-for-static-tests setting through the aggregate, and saves it only when the
 * aggregate accepts it. Failures travel back as IValidationState inside the result, not as
 * exceptions.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionForStaticTests
{
    public class SetHighResolutionForStaticTestsCommandHandler : IRequestHandler<SetHighResolutionForStaticTestsCommand, Result<Unit, IValidationState>>
    {
        private ICertificateRepository _certificateRepository;

        public SetHighResolutionForStaticTestsCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        /// <summary>
        /// Handle is not async, so a null request throws straight out of the method instead of
        /// coming back as a faulted task.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(SetHighResolutionForStaticTestsCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Each Check runs only while the chain is successful and passes the loaded certificate
            // on unchanged, so a rejected value never reaches AddOrUpdateAsync.
            return _certificateRepository
               .GetAsync(cancellationToken)
               .Check(cert => cert.SetHighResolutionForStaticTests(request.HighResolutionForStaticTests))
               .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken))
               .AsUnit<InitialCertificate>();
        }
    }
}
