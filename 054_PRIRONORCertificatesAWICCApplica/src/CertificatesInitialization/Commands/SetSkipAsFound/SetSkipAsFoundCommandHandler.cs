/*
 * Sets the skip-as-found flag on the initial certificate and persists the change, chaining load,
 * update and save so that each step runs only if the previous one succeeded.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetSkipAsFound
{
    public class SetSkipAsFoundCommandHandler : IRequestHandler<SetSkipAsFoundCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SetSkipAsFoundCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        /// <summary>
        /// The only check done here is for a null request, and it throws rather than returning a
        /// failed result. Anything beyond that is left to SetSkipAsFound, and a failure there stops
        /// the chain before AddOrUpdateAsync.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(SetSkipAsFoundCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return _certificateRepository
                .GetAsync(cancellationToken)
                .Check(cert => cert.SetSkipAsFound(request.SkipAsFound))
                .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken))
                .AsUnit<InitialCertificate>();
        }
    }
}
