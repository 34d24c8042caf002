/*
 * Hands out one cache per certificate id, resolving new ones from the Windsor container with the
 * id passed as the certificateId argument, and keeps each until Clear removes it. Because
 * instances are shared, everything a cache has loaded stays visible to later callers for the same
 * id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Castle.MicroKernel;
using Castle.Windsor;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl
{
    internal class ImportCertificateCacheFactory : IImportCertificateCacheFactory
    {
        private readonly IWindsorContainer _dependencyProvider;

        private ConcurrentDictionary<string, IImportCertificateCache> _caches =
            new ConcurrentDictionary<string, IImportCertificateCache>();

        public ImportCertificateCacheFactory(IWindsorContainer dependencyProvider)
        {
            _dependencyProvider = dependencyProvider ?? throw new ArgumentNullException(nameof(dependencyProvider));
        }

        public IImportCertificateCache CreateImportCertificateCache(string certificateId)
        {
            if (string.IsNullOrWhiteSpace(certificateId))
            {
                throw new ArgumentNullException(nameof(certificateId));
            }

            // GetOrAdd may run the resolve delegate more than once under contention, but only one
            // cache is stored and returned per id.
            return _caches.GetOrAdd(certificateId, cId => _dependencyProvider.Resolve<IImportCertificateCache>(
                new Dictionary<string, object>() {{"certificateId", cId}}));
        }

        public void Clear(string certificateId = null)
        {
            // A null or blank id drops every cache; otherwise only the cache for that exact id is
            // removed, and an unknown id is ignored.
            if (string.IsNullOrWhiteSpace(certificateId))
            {
                _caches.Clear();
            }
            else
            {
                if (_caches.ContainsKey(certificateId))
                {
                    IImportCertificateCache o;
                    _caches.TryRemove(certificateId, out o);
                }
            }
        }
    }
}
