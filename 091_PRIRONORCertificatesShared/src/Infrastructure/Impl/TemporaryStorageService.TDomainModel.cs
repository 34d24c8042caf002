/*
 * Loads, maps and saves certificate data through the first resolver registered for TMainDataModel.
 * When no resolver is registered, each method does nothing, and the readers return null.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    /// <summary>
    /// Adds the domain and data mappings on top of the storage for TMainDataModel. The base class
    /// is closed over TMainDataModel, and these methods look up resolvers for TMainDataModel.
    /// </summary>
    public abstract class TemporaryStorageService<TMainDataModel, TDomainModel, TDataModel> :
        TemporaryStorageService<TMainDataModel>, ITemporaryStorageService<TMainDataModel, TDomainModel, TDataModel>
        where TMainDataModel : class
        where TDomainModel : class
        where TDataModel : class
    {
        protected TemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory,
            IStorageRegistry storageRegistry,
            ITypeMapper typeMapper) : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }
        /// <summary>
        /// Reads the stored main model and maps the domain model with the loaded main model as the
        /// destination. It then writes the mapper's result back. A null domain model throws before
        /// any storage access.
        /// </summary>
        public async Task UpdateStorage(TDomainModel domainModel, CancellationToken cancellationToken)
        {
            if (domainModel == null)
            {
                throw new ArgumentNullException(nameof(domainModel));
            }

            // Only the first registered resolver is used. With none registered, the update is
            // skipped without error.
            var storageResolver = _storageRegistry.GetRegisteredResolvers<TMainDataModel>().FirstOrDefault();

            if (storageResolver != null)
            {
                var mainDataModel = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

                var mappedModel = _typeMapper.Map(domainModel, mainDataModel);

                await storageResolver.Set(mappedModel, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Writes the given main model as is, with no mapping. It replaces whatever the resolver
        /// held.
        /// </summary>
        public async Task UpdateCertificateData(TMainDataModel modifiedCertDataModel, CancellationToken cancellationToken)
        {
            var storageResolver = _storageRegistry.GetRegisteredResolvers<TMainDataModel>().FirstOrDefault();

            if (storageResolver != null)
            {
                await storageResolver.Set(modifiedCertDataModel, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns the stored main model converted to TDataModel, or null when no resolver is
        /// registered.
        /// </summary>
        public async Task<TDataModel> GetFromStorage(CancellationToken cancellationToken)
        {
            var storageResolver = _storageRegistry.GetRegisteredResolvers<TMainDataModel>().FirstOrDefault();

            if (storageResolver != null)
            {
                var mainDataModel = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

                return _typeMapper.Map<TMainDataModel, TDataModel>(mainDataModel);
            }

            return null;
        }

        /// <summary>
        /// Same as GetFromStorage, but the caller chooses the target type for the mapping.
        /// </summary>
        public async Task<TDataModelObject> GetFromStorage<TDataModelObject>(CancellationToken cancellationToken)
            where TDataModelObject : class
        {
            var storageResolver = _storageRegistry.GetRegisteredResolvers<TMainDataModel>().FirstOrDefault();

            if (storageResolver != null)
            {
                var mainDataModel = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

                return _typeMapper.Map<TMainDataModel, TDataModelObject>(mainDataModel);
            }

            return null;
        }
    }
}
