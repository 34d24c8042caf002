/*
 * Builds caching JSON resolvers, each bound to its own file certificate context from the context
 * factory. One overload points at a given path and reads what may already be there; the other
 * derives the path and writes a new model at once.
 */
namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using DDD.Core.Infrastructure;

    public class JsonModelStorageResolverFactory : IModelStorageResolverFactory
    {
        private readonly ICertificateContextFactory _contextFactory;

        public JsonModelStorageResolverFactory(ICertificateContextFactory contextFactory)
        {
            _contextFactory = contextFactory ?? throw new ArgumentNullException(nameof(contextFactory));
        }

        public async Task<IModelStorageResolver<T>> CreateResolver<T>(string storageName, string certificateCode, string path, CancellationToken cancellationToken)
        {
            var ctx = _contextFactory.CreateContext<IFileCertificateContext>();
            // Override keeps an existing file so the returned resolver can load it.
            await ctx.SetContext(storageName, certificateCode, path, cancellationToken, OnFileExistsBehavior.Override).ConfigureAwait(true);

            return new CachedModelStorageResolver<T>(new JsonModelStorageResolver<T>(ctx));
        }

        public async Task<IModelStorageResolver<T>> CreateResolver<T>(string storageName, string certificateCode, T model, CancellationToken cancellationToken)
        {
            var ctx = _contextFactory.CreateContext<IFileCertificateContext>();
            // Uses the default Throw behavior, so an existing file for this name and code ends
            // creation with an ArgumentException.
            await ctx.SetContext(storageName, certificateCode, cancellationToken).ConfigureAwait(true);
            var newResolver = new CachedModelStorageResolver<T>(new JsonModelStorageResolver<T>(ctx));
            // Writing through the cached wrapper also leaves the model in its cache, so the first
            // Get needs no file read.
            await newResolver.Set(model, cancellationToken).ConfigureAwait(true);
            return newResolver;
        }
    }
}
