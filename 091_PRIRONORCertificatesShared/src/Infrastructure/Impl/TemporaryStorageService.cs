/*
 * Manages creation of resolvers for TMainDataModel and their entry in the shared storage registry.
 * RegisterStorage first deletes and unregisters any resolver with the same certificate code, then
 * creates storage holding a fresh default model. RegisterExistingStorage attaches to storage at a
 * given file path. The registry and type mapper are shared with derived classes, which read the
 * registered resolver back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    public class TemporaryStorageService<TMainDataModel> : ITemporaryStorageService<TMainDataModel>
        where TMainDataModel : class
    {
        public TemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory,
            IStorageRegistry storageRegistry,
            ITypeMapper typeMapper)
        {
            _modelStorageResolverFactory = modelStorageResolverFactory ??
                                           throw new ArgumentNullException(nameof(modelStorageResolverFactory));

            _storageRegistry = storageRegistry ??
                               throw new ArgumentNullException(nameof(storageRegistry));

            _typeMapper = typeMapper ??
                          throw new ArgumentNullException(nameof(typeMapper));
        }

        /// <summary>
        /// Old resolvers are removed first, so each certificate code keeps at most one resolver
        /// that RegisterStorage has created.
        /// </summary>
        public async Task RegisterStorage(string certificateId, string certificateCode,
            CancellationToken cancellationToken)
        {
            try
            {
                //remove old created resolvers for the same certificate code
                var oldResolvers = _storageRegistry.GetRegisteredResolvers<TMainDataModel>();

                // Each matching old resolver deletes its backing storage before it is
                // unregistered, so its data is gone as well as its registry entry.
                foreach (var oldResolver in oldResolvers)
                {
                    var codeInResolver =
                        await oldResolver.GetCertificateCode(cancellationToken).ConfigureAwait(false);

                    // Codes are compared with string equality, which is ordinal and
                    // case-sensitive.
                    if (codeInResolver == certificateCode)
                    {
                        await oldResolver.Delete(cancellationToken).ConfigureAwait(false);
                        _storageRegistry.UnregisterStorage(oldResolver);
                    }
                }

                // Activator.CreateInstance<T> needs a public parameterless constructor and throws
                // MissingMethodException otherwise. The new empty model becomes the initial stored
                // content.
                var model = Activator.CreateInstance<TMainDataModel>();
                var storageResolver = await _modelStorageResolverFactory
                    .CreateResolver<TMainDataModel>(certificateId, certificateCode, model, cancellationToken)
                    .ConfigureAwait(false);

                _storageRegistry.RegisterStorage(storageResolver);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Does not remove resolvers registered earlier for the same certificate code, so they can
        /// coexist with the new one.
        /// </summary>
        public async Task RegisterExistingStorage(string certificateId, string certificateCode, string filePath,
            CancellationToken cancellationToken)
        {
            try
            {
                var storageResolver = await _modelStorageResolverFactory
                    .CreateResolver<TMainDataModel>(certificateId, certificateCode, filePath, cancellationToken)
                    .ConfigureAwait(false);

                _storageRegistry.RegisterStorage(storageResolver);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Shared with derived classes, which use it to map between the main model and other
        /// models.
        /// </summary>
        protected readonly ITypeMapper _typeMapper;
        protected readonly IStorageRegistry _storageRegistry;
        private readonly IModelStorageResolverFactory _modelStorageResolverFactory;
    }
}
