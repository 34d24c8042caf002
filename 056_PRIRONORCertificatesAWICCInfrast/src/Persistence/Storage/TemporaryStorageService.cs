/*
 * Registers per-certificate JSON storage for CertificateDataModel in a shared storage registry.
 * RegisterStorage starts a certificate afresh. It deletes and unregisters any registered storage
 * with the same certificate code, then creates storage using the certificate Id as the storage
 * name, fills it with an empty CertificateDataModel and registers it. RegisterExistingStorage
 * registers storage for a file already on disk and writes nothing to it. The registry and type
 * mapper are exposed to subclasses, which read and write through what these methods register.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Storage
{
    public class TemporaryStorageService : ITemporaryStorageService
    {

        #region TemporaryStorageService Members

        public async Task RegisterStorage(InitialCertificate certificateData, CancellationToken cancellationToken)
        {
            try
            {
                if (certificateData == null) throw new ArgumentNullException(nameof(certificateData));
                var oldResolvers = StorageRegistry.GetRegisteredResolvers<CertificateDataModel>();
                // Matching uses only the certificate code, so older storage under a different Id
                // but the same code is removed as well.
                foreach (var oldResolver in oldResolvers)
                {
                    var oldCertificateCode = await oldResolver.GetCertificateCode(cancellationToken).ConfigureAwait(false);
                    if (oldCertificateCode == certificateData.CertificateCode)
                    {
                        await oldResolver.Delete(cancellationToken).ConfigureAwait(false);
                        StorageRegistry.UnregisterStorage(oldResolver);
                    }
                }
                // The empty model is written at once, so the new file exists and reads as an empty
                // certificate before any update.
                var resolver = await _modelStorageResolverFactory.CreateResolver(certificateData.Id, certificateData.CertificateCode, new CertificateDataModel(), cancellationToken).ConfigureAwait(false);
                StorageRegistry.RegisterStorage(resolver);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task RegisterExistingStorage(string certificateId, string certificateCode, string filePath, CancellationToken cancellationToken)
        {
            try
            {
                // Nothing is written here; the file at filePath is used as found.
                var resolver = await _modelStorageResolverFactory.CreateResolver<CertificateDataModel>(certificateId, certificateCode, filePath, cancellationToken).ConfigureAwait(false);
                StorageRegistry.RegisterStorage(resolver);
            }
            catch (Exception)
            {
                throw;
            }
        }


        #endregion


        #region TemporaryStorageService Implementation

        /// <summary>
        /// All three dependencies are required; a null one makes construction fail with
        /// ArgumentNullException.
        /// </summary>
        public TemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory, IStorageRegistry storageRegistry, ITypeMapper typeMapper)
        {
            _modelStorageResolverFactory = modelStorageResolverFactory ?? throw new ArgumentNullException(nameof(modelStorageResolverFactory));
            StorageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            TypeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        protected ITypeMapper TypeMapper { get; }
        protected IStorageRegistry StorageRegistry { get; }
        private readonly IModelStorageResolverFactory _modelStorageResolverFactory;


        #endregion
    }
}
