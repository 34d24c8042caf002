/*
 * Writes certificate data into temporary storage through the first resolver the storage registry
 * holds for CertificateDataModel. UpdateCertificateData stores a ready-made CertificateDataModel
 * as it is. UpdateStorage first converts a domain model: it reads the current stored model, gives
 * it to the type mapper together with the domain model, and writes the mapper's result back. If no
 * resolver is registered, both methods return without writing.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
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
    /// Service for updating calibration certificate temporary storage.
    /// </summary>
    public class TemporaryStorageUpdateService : TemporaryStorageService, ITemporaryStorageUpdateService
    {
        public TemporaryStorageUpdateService(IModelStorageResolverFactory modelStorageResolverFactory, IStorageRegistry storageRegistry, IAsyncTypeMapper typeMapper)
            : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {

        }

        public async Task UpdateCertificateData(CertificateDataModel certificateDataModel, CancellationToken cancellationToken)
        {
            var dataModelResolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>()
                .FirstOrDefault();

            // A missing resolver is not reported, and the update is skipped without any signal to
            // the caller.
            if (dataModelResolver != null)
            {
                await dataModelResolver.Set(certificateDataModel, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <inheritdoc cref="ITemporaryStorageUpdateService.UpdateStorage{TDomainModel}" />
        public async Task UpdateStorage<TDomainModel>(TDomainModel domainModel, CancellationToken cancellationToken) where TDomainModel : class
        {
            // The argument is checked before the registry is consulted, so the check applies even
            // when no resolver is registered.
            domainModel = domainModel.ThrowIfNull(nameof(domainModel));

            var resolver = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>()
                .FirstOrDefault();

            if (resolver != null)
            {
                // This read must come before the mapping, because the stored model is handed to
                // the mapper as the destination object.
                var modelAlreadyInStorage = await resolver.Get(cancellationToken).ConfigureAwait(false);

                var storageDataModel = await TypeMapper
                    .MapAsync<TDomainModel, CertificateDataModel>(domainModel, modelAlreadyInStorage, cancellationToken).ConfigureAwait(false);

                await resolver.Set(storageDataModel, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
