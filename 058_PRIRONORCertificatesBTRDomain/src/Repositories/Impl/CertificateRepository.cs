/*
 * Wraps an entity store as a holder for a single BTR certificate aggregate. Neither method takes
 * an id: TryGetFromRepository is only asked whether a certificate is present, so adding is refused
 * once one exists and reading reports absence as a validation error instead of throwing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.BTR.Domain.Repositories.Impl
{
 
    public class CertificateRepository : ICertificateRepository
    {
        private readonly IEntityRepository<BtrCertificateAggregate> _certificateRepository;

        public CertificateRepository(IEntityRepository<BtrCertificateAggregate> certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Result<Unit, IValidationState>> AddCertificateAsync(BtrCertificateAggregate certificate, CancellationToken cancellationToken)
        {
            // Only presence matters here, so the found value is discarded; when a certificate
            // already exists nothing is stored and the error is keyed "certificate".
            if (await _certificateRepository.TryGetFromRepository(out var _, cancellationToken)
                   .ConfigureAwait(false))
            {
                return ValidationStateBuilder.AppendError(
                    ValidationStateBuilder.Zero(),
                    ValidationError.Error("certificate", "Certificate already registered"));
            }

            await _certificateRepository.AddToRepository(certificate, cancellationToken).ConfigureAwait(false);

            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Returning a failed Result on an empty store lets callers, such as the spec-data saving,
        /// branch on IsSuccess instead of catching exceptions.
        /// </summary>
        public async Task<Result<BtrCertificateAggregate, IValidationState>> GetCertificate(CancellationToken cancellationToken)
        {
            if (!await _certificateRepository.TryGetFromRepository(out var certificate, cancellationToken)
                       .ConfigureAwait(false))
            {
                return ValidationStateBuilder.AppendError(
                        ValidationStateBuilder.Zero<BtrCertificateAggregate>(),
                        ValidationError.Error("certificate", "Certificate not registered"));
            }

            return ValidationStateBuilder.Pure(certificate);
        }
    }
}
