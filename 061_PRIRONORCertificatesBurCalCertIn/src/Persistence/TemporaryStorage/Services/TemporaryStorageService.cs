/*
 * Creates storage for a certificate and records it in the storage registry. The storage comes
 * either from a live certificate aggregate or from a file that already exists. For an aggregate,
 * the async type mapper first turns it into a certificate data model, and the resolver factory
 * then builds a resolver from the certificate id, code and that model. For an existing file, the
 * resolver is built from the id, code and file path. The registry is shared with the state path
 * provider, which reads it back and requires exactly one resolver.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.TemporaryStorage.Services
{
    public class TemporaryStorageService : ITemporaryStorageService
    {
        private readonly IModelStorageResolverFactory _modelStorageResolverFactory;
        /// <summary>
        /// Exposed to subclasses so they can map with the same mapper and reach the same registry.
        /// </summary>
        protected IAsyncTypeMapper TypeMapper { get; }
        protected IStorageRegistry StorageRegistry { get; }

        public TemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory, IStorageRegistry storageRegistry, IAsyncTypeMapper typeMapper)
        {
            _modelStorageResolverFactory = modelStorageResolverFactory ?? throw new ArgumentNullException(nameof(modelStorageResolverFactory));
            StorageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            TypeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        /// <summary>
        /// Registration is the last step, so a failure while mapping or creating the resolver
        /// leaves the registry as it was.
        /// </summary>
        public async Task RegisterStorage(BurCalCertCertificateAggregate certificateAggregate, CancellationToken cancellationToken)
        {
            try
            {
                // The null check sits inside the try, so it leaves through the same rethrow as
                // every other failure.
                if (certificateAggregate == null)
                {
                    throw new ArgumentNullException(nameof(certificateAggregate));
                }

                // Rejects registration when a resolver is already present, so the registry never
                // holds two, which the state path provider would reject.
                if (StorageRegistry.GetRegisteredResolvers<CertificateDataModel>().Count >= 1)
                {
                    throw new InvalidOperationException("Cannot be more than one registered resolver");
                }

                // The caller's token reaches both the mapping and the resolver creation, so
                // cancelling can stop the call before anything is registered.
                var certificateDataModel = await TypeMapper.MapAsync<BurCalCertCertificateAggregate, CertificateDataModel>(certificateAggregate, cancellationToken).ConfigureAwait(false);

                var resolver = await _modelStorageResolverFactory.CreateResolver<CertificateDataModel>(
                    certificateAggregate.Id.Value,
                    certificateAggregate.CertificateCode,
                    certificateDataModel,
                    cancellationToken).ConfigureAwait(false);

                StorageRegistry.RegisterStorage(resolver);
            }
            catch (Exception e)
            {
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        /// <summary>
        /// This path makes no resolver-count check of its own, unlike RegisterStorage.
        /// </summary>
        public async Task RegisterExistingStorage(string certificateId, string certificateCode,
            string filePath, CancellationToken cancellationToken)
        {
            try
            {
                // The file path takes the place of the mapped data model that RegisterStorage
                // passes.
                var resolver = await _modelStorageResolverFactory.CreateResolver<CertificateDataModel>(
                    certificateId,
                    certificateCode,
                    filePath,
                    cancellationToken).ConfigureAwait(false);

                StorageRegistry.RegisterStorage(resolver);
            }
            catch (Exception e)
            {
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }
    }
}
