/*
 * Caches specification data in entity repositories, either as one object or as one object per key.
 * Loading returns the cached object when present; otherwise it calls SpecificationData.Load with
 * the device ID and certificate code and caches the result. Getting throws InfrastructureException
 * when nothing was loaded. Only the unkeyed class saves, calling Save on a non-null object and
 * completing synchronously.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;

namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    public class SpecDataRepository<T> : ISpecDataRepository<T> where T : SpecificationData, new()
    {
        private readonly IEntityRepository<T> _specDataRepository;

        public SpecDataRepository(IEntityRepository<T> specDataRepository)
        {
            _specDataRepository = specDataRepository ?? throw new ArgumentNullException(nameof(specDataRepository));
        }

        public async Task<T> GetLastSpecificationData(CancellationToken cancellationToken)
        {
            // Continuations here resume on the captured context through ConfigureAwait(true),
            // unlike the keyed class below.
            if (!await _specDataRepository.TryGetFromRepository(out var specData, cancellationToken)
               .ConfigureAwait(true)) throw new InfrastructureException("Spec data has not been loaded");

            return specData;
        }

        public async Task<T> LoadLastSpecificationData(int deviceId, string certificateCode,
            CancellationToken cancellationToken)
        {
            // On a cache hit the deviceId and certificateCode arguments are ignored, so a later
            // call for another device still returns the data loaded first.
            if (await _specDataRepository.TryGetFromRepository(out var specData, cancellationToken)
               .ConfigureAwait(true)) return specData;

            specData = SpecificationData.Load<T>(deviceId, certificateCode);

            await _specDataRepository.AddToRepository(specData, cancellationToken).ConfigureAwait(true);
            return specData;
        }

        public Task SaveCurrentSpecificationData(T specData, CancellationToken cancellationToken)
        {
            if (specData != null) specData.Save();
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Uses the same load-or-cache logic, but each key has its own slot, so different keys can hold
    /// data for different devices.
    /// </summary>
    public class SpecDataRepository<TKey, T> : ISpecDataRepository<TKey, T> where T : SpecificationData, new()
    {
        private readonly IEntityRepository<T, TKey> _specDataRepository;

        public SpecDataRepository(IEntityRepository<T, TKey> specDataRepository)
        {
            _specDataRepository = specDataRepository ?? throw new ArgumentNullException(nameof(specDataRepository));
        }

        public async Task<T> GetLastSpecificationData(TKey key, CancellationToken cancellationToken)
        {
            if (!await _specDataRepository.TryGetFromRepository(key, out var specData, cancellationToken)
               .ConfigureAwait(false)) throw new InfrastructureException("Spec data has not been loaded");

            return specData;
        }

        public async Task<T> LoadLastSpecificationData(TKey key, int deviceId, string certificateCode,
            CancellationToken cancellationToken)
        {
            // The key alone decides a hit; device and code are used only when nothing is stored
            // under that key yet.
            if (await _specDataRepository.TryGetFromRepository(key, out var specData, cancellationToken)
               .ConfigureAwait(false)) return specData;

            specData = SpecificationData.Load<T>(deviceId, certificateCode);

            await _specDataRepository.AddToRepository(key, specData, cancellationToken).ConfigureAwait(false);
            return specData;
        }
    }
}
