/*
 * Caches one model in front of another IModelStorageResolver<T>. Reads go to the inner resolver
 * only while no model is held. Writes and deletes go through first and then update the cache,
 * while location and certificate-code lookups pass straight through.
 */
namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class CachedModelStorageResolver<T> : IModelStorageResolver<T>
    {
        private readonly IModelStorageResolver<T> _storageResolver;
        /// <summary>
        /// Holds the last model read or written. A null value sends the next read to the inner
        /// resolver, so a TryGet that finds nothing is retried on every call.
        /// </summary>
        private T _model;

        public CachedModelStorageResolver(IModelStorageResolver<T> storageResolver)
        {
            _storageResolver = storageResolver ?? throw new ArgumentNullException(nameof(storageResolver));
        }

        public async Task<T> TryGet(CancellationToken cancellationToken)
        {
            if (_model == null)
            {
                var ret = await _storageResolver.TryGet(cancellationToken).ConfigureAwait(true);
                _model = ret;
                return ret;
            }

            return _model;
        }

        public async Task<T> Get(CancellationToken cancellationToken)
        {
            if (_model == null)
            {
                var ret = await _storageResolver.Get(cancellationToken).ConfigureAwait(true);
                _model = ret;
                return ret;
            }

            return _model;
        }

        public async Task Set(T model, CancellationToken cancellationToken)
        {
            // The inner write runs first, so if it throws the cached model stays as it was.
            await _storageResolver.Set(model, cancellationToken).ConfigureAwait(true);
            _model = model;
        }

        public async Task Delete(CancellationToken cancellationToken)
        {
            await _storageResolver.Delete(cancellationToken).ConfigureAwait(true);
            _model = default;
        }

        public Task<string> GetLocation(CancellationToken cancellationToken)
        {
            return _storageResolver.GetLocation(cancellationToken);
        }

        public Task<string> GetCertificateCode(CancellationToken cancellationToken)
        {
            return _storageResolver.GetCertificateCode(cancellationToken);
        }
    }
}
