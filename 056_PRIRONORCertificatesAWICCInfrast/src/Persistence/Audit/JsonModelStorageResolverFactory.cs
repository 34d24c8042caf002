/*
 * Builds JSON storage resolvers for a type, each on a new file context from the injected factory
 * and wrapped in a CachedModelStorageResolver. One overload opens storage at a given path as it
 * stands. The other passes Truncate and writes the supplied model at once, so the returned
 * resolver already holds it.
 */
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using System;
using System.Threading;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit
{
    public class JsonModelStorageResolverFactory: IModelStorageResolverFactory
    {
        #region JsonModelStorageResolverFactory Members
        private readonly ICertificateContextFactory _contextFactory;

        public JsonModelStorageResolverFactory(ICertificateContextFactory contextFactory)
        {
            _contextFactory = contextFactory;
        }
        #endregion
        public async System.Threading.Tasks.Task<IModelStorageResolver<T>> CreateResolver<T>(string storageName, string certificateCode, string path, CancellationToken cancellationToken)
        {
            // Each call gets its own context, so two resolvers never share file state.
            var context = _contextFactory.CreateContext<IFileCertificateContext>();
            await context.SetContext(storageName, certificateCode, path, cancellationToken, OnFileExistsBehavior.Open);
            return new CachedModelStorageResolver<T>(new JsonModelStorageResolver<T>(context));
        }

        public async System.Threading.Tasks.Task<IModelStorageResolver<T>> CreateResolver<T>(string storageName, string certificateCode, T model, CancellationToken cancellationToken)
        {
            var context = _contextFactory.CreateContext<IFileCertificateContext>();
            await context.SetContext(storageName, certificateCode, cancellationToken, OnFileExistsBehavior.Truncate);
            var resolver = new CachedModelStorageResolver<T>(new JsonModelStorageResolver<T>(context));
            // The model is written before the resolver is returned, so a caller's first read sees
            // it.
            await resolver.Set(model, cancellationToken);
            return resolver;
        }
    }
}
