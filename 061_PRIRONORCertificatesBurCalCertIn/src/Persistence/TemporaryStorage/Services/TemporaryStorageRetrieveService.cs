/*
 * Reads the certificate data model held in temporary storage and returns it converted to a type
 * the caller chooses. Both methods take the first resolver the storage registry has registered for
 * CertificateDataModel, read its value, and pass it through the async type mapper. The two methods
 * differ only in where the target type comes from: the class type parameter or the method type
 * parameter. When no resolver is registered, null is returned without reading or mapping anything.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.TemporaryStorage.Services
{
    /// <summary>
    /// Service for retrieving data from calibration certificate temporary storage.
    /// </summary>
    internal class TemporaryStorageRetrieveService<TDataModel> : TemporaryStorageService, ITemporaryStorageRetrieveService<TDataModel>
        where TDataModel : class
    {
        public TemporaryStorageRetrieveService(IModelStorageResolverFactory modelStorageResolverFactory, IStorageRegistry storageRegistry, IAsyncTypeMapper typeMapper)
            : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {

        }

        /// <inheritdoc />
        public async Task<TDataModel> GetFromStorage(CancellationToken cancellationToken)
        {
            // Only the first registered resolver is used, and any others registered for the same
            // model type are ignored.
            var dataModelResolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>()
                .FirstOrDefault();

            if (dataModelResolver != null)
            {
                var storageDataModel = await dataModelResolver.Get(cancellationToken).ConfigureAwait(false);
                return await TypeMapper.MapAsync<CertificateDataModel, TDataModel>(storageDataModel, cancellationToken)
                    .ConfigureAwait(false);
            }

            // With no resolver there is nothing to read, so callers must be ready for a null
            // result.
            return null;
        }

        /// <inheritdoc />
        public async Task<TDataModelObject> GetFromStorage<TDataModelObject>(CancellationToken cancellationToken) where TDataModelObject : class
        {
            var dataModelResolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>()
                .FirstOrDefault();

            if (dataModelResolver != null)
            {
                var storageDataModel = await dataModelResolver.Get(cancellationToken).ConfigureAwait(false);
                // This follows the same read-and-map path as the non-generic overload, but the
                // caller picks the target type on each call instead of the class fixing it.
                return await TypeMapper.MapAsync<CertificateDataModel, TDataModelObject>(storageDataModel, cancellationToken)
                    .ConfigureAwait(false);
            }

            return null;
        }
    }
}
