/*
 * Repository for the TCC certificate aggregate that adds lookups of the current certificate's
 * device id, certificate code and id to the AggregateRepository base. Each lookup loads the
 * aggregate again from the injected entity repository, so none of them caches a value between
 * calls.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using NorreRo.Common.Domain.Certificate;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;

#pragma warning disable 1591

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.Repositories
{
    public sealed class CertificateRepository : AggregateRepository<TccCertificateAggregate>, ICertificateRepository,
        ICreateCertificateInfoRepository, ICertificateConfigurationRepository
    {
        private readonly IEntityRepository<TccCertificateAggregate> _repository;

        public CertificateRepository(IEntityRepository<TccCertificateAggregate> repository,
            ITemporaryStorageRetrieveService<TccCertificateAggregate> temporaryStorage,
            ICertificateIdStorage storage)
            : base(repository, temporaryStorage)
        {
            _repository = repository.ThrowIfNull(nameof(repository));
        }

        /// <summary>
        /// Blocks on the asynchronous load with GetAwaiter().GetResult() and no cancellation, so a
        /// failed load rethrows its exception directly and is not wrapped in an AggregateException;
        /// each access loads the certificate again.
        /// </summary>
        public long? DeviceId => _repository.GetFromRepository(CancellationToken.None).GetAwaiter().GetResult().Device.DeviceId.Value;

        /// <summary>
        /// Like DeviceId, it performs a blocking, uncancellable load every time it is read.
        /// </summary>
        public string CertificateCode => _repository.GetFromRepository(CancellationToken.None).GetAwaiter().GetResult().CertificateCode;

        public async Task<string> GetCertificateId(CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the continuation run without the caller's synchronization
            // context.
            var certificate = await _repository.GetFromRepository(cancellationToken).ConfigureAwait(false);
            return certificate.Id.Value;
        }
    }
}
