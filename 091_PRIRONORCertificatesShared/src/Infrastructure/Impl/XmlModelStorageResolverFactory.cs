/*
 * Creates file-backed XML resolvers, each wrapped in a caching resolver. One path attaches to a
 * file at a given location, and the other creates new storage and writes an initial model into it
 * at once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    public class XmlModelStorageResolverFactory : IModelStorageResolverFactory
    {
        private readonly ICertificateContextFactory _contextFactory;

        public XmlModelStorageResolverFactory(ICertificateContextFactory contextFactory)
        {
            _contextFactory = contextFactory ??
                              throw new ArgumentNullException(nameof(contextFactory));
        }

        /// <summary>
        /// Uses the given path with OnFileExistsBehavior.UpdateExisting and returns the resolver
        /// without writing anything, so data already in the file stays readable.
        /// </summary>
        public async Task<IModelStorageResolver<T>> CreateResolver<T>(string storageName, string certificateCode,
            string path,
            CancellationToken cancellationToken)
        {
            var ctx = _contextFactory.CreateContext<IFileCertificateContext>();

            await ctx.SetContext(storageName, certificateCode, path, cancellationToken,
                OnFileExistsBehavior.UpdateExisting).ConfigureAwait(true);

            var resolver = new XmlModelStorageResolver<T>(ctx);

            return new CachedModelStorageResolver<T>(resolver);
        }

        /// <summary>
        /// Lets the context choose the location. The initial model is written before the resolver
        /// is returned, so the file exists as soon as registration completes.
        /// </summary>
        public async Task<IModelStorageResolver<T>> CreateResolver<T>(string storageName, string certificateCode,
            T model,
            CancellationToken cancellationToken)
        {
            var ctx = _contextFactory.CreateContext<IFileCertificateContext>();

            await ctx.SetContext(storageName, certificateCode, cancellationToken).ConfigureAwait(true);

            var storageResolver = new XmlModelStorageResolver<T>(ctx);
            var newResolver = new CachedModelStorageResolver<T>(storageResolver);

            // Written through the caching wrapper, not the inner resolver, so the wrapper sees the
            // initial model too.
            await newResolver.Set(model, cancellationToken).ConfigureAwait(true);

            return newResolver;
        }
    }
}
