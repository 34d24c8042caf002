/*
 * Exposes one stored EpCertificateModel through two repository interfaces, reading it from the
 * injected entity repository on every call with no caching here. Both methods call
 * TryGetFromRepository and throw ElementNoFoundInfrastructureException when nothing is stored, so
 * the model must be put into the entity repository before either is called. One returns the whole
 * model, the other only its CertificateIdBase.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.EP.Repositories.Impl
{
    public class CertificateRepository : ICertificateRepository, ICertificateConfigurationRepository
    {
        private readonly IEntityRepository<EpCertificateModel> _certificateRepository;

        public CertificateRepository(IEntityRepository<EpCertificateModel> certificateRepository)
        {
            // A null dependency fails here at construction rather than at the first lookup.
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<string> GetCertificateId(CancellationToken cancellationToken)
        {
            if (!await _certificateRepository.TryGetFromRepository(out var cert, cancellationToken).ConfigureAwait(false))
            {
                throw new ElementNoFoundInfrastructureException("Certificate model not initialized");
            }

            // Only the id base is returned, so callers that need other fields must use
            // GetCertificateModel.
            return cert.CertificateIdBase;
        }


        public async Task<EpCertificateModel> GetCertificateModel(CancellationToken cancellationToken)
        {
            if (!await _certificateRepository.TryGetFromRepository(out var cert, cancellationToken).ConfigureAwait(false))
            {
                throw new ElementNoFoundInfrastructureException("Certificate model not initialized");
            }

            return cert;
        }
    }
}
