/*
 * Registers the storage resolver for a certificate data model with the storage registry, either
 * from a new certificate aggregate or from an existing file. RegisterStorage maps the aggregate to
 * its CertificateDataModel, has the factory create a resolver from it and registers that resolver.
 * RegisterExistingStorage has the factory create a resolver from a file path instead.
 * RegisterStorage allows only one registered resolver, which matches TccStateStoragePathProvider
 * requiring exactly one.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.TemporaryStorage
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using PRIRONOR.Certificates.Shared.Infrastructure;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
    using PRIRONOR.Certificates.TCC.Domain.Certificate;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
    using PRIRONOR.TypeMapping;

    internal class TemporaryStorageService :
        ITemporaryStorageService
    {
        private readonly IModelStorageResolverFactory _modelStorageResolverFactory;

        public TemporaryStorageService(
            IModelStorageResolverFactory modelStorageResolverFactory,
            IStorageRegistry storageRegistry,
            IAsyncTypeMapper typeMapper)
        {
            this._modelStorageResolverFactory = modelStorageResolverFactory ?? throw new ArgumentNullException(nameof(modelStorageResolverFactory));
            this.StorageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            this.TypeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        /// <summary>
        /// Kept as protected properties, unlike the private factory field, so subclasses can reach
        /// the registry and mapper.
        /// </summary>
        protected IAsyncTypeMapper TypeMapper { get; }

        protected IStorageRegistry StorageRegistry { get; }

        public async Task RegisterStorage(TccCertificateAggregate certificateData, CancellationToken cancellationToken)
        {
            try
            {
                if (certificateData == null)
                {
                    throw new ArgumentNullException(nameof(certificateData));
                }

                // Any resolver already registered blocks a second, so RegisterStorage succeeds
                // only on an empty registry, and calling it twice for the same certificate fails
                // the second time.
                if (this.StorageRegistry.GetRegisteredResolvers<CertificateDataModel>().Count >= 1)
                {
                    throw new InvalidOperationException("Cannot be more than one registered resolver");
                }

                CertificateDataModel model =
                    await this.TypeMapper.MapAsync<TccCertificateAggregate, CertificateDataModel>(
                        certificateData,
                        cancellationToken)
                    .ConfigureAwait(false);

                // The resolver is keyed by the value of the certificate id and by the certificate
                // code, and it starts from the mapped model.
                IModelStorageResolver<CertificateDataModel> resolver =
                    await this._modelStorageResolverFactory.CreateResolver<CertificateDataModel>(certificateData.Id.Value, certificateData.CertificateCode, model, cancellationToken)
                        .ConfigureAwait(false);

                this.StorageRegistry.RegisterStorage(resolver);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Unlike RegisterStorage, this method neither checks for a null argument nor counts the
        /// resolvers already registered before it registers the new one.
        /// </summary>
        public async Task RegisterExistingStorage(
            string certificateId,
            string certificateCode,
            string filePath,
            CancellationToken cancellationToken)
        {
            try
            {
                var resolver = await _modelStorageResolverFactory.CreateResolver<CertificateDataModel>(certificateId,
                    certificateCode, filePath, cancellationToken).ConfigureAwait(false);
                StorageRegistry.RegisterStorage(resolver);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
