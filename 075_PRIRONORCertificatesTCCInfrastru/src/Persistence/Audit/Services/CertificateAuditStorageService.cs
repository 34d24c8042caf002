/*
 * Manages the lifecycle of certificate audit logs held through a registry of storage resolvers.
 * RegisterAudit first deletes and unregisters any stores for the same certificate code, then
 * creates and registers a fresh store named from the certificate id. RegisterExistingAudit instead
 * registers a resolver for a store file found through the path provider. The update, complete and
 * cancel methods act only on resolvers registered beforehand, running concurrently. Each reads the
 * log, or starts a new AuditLog when Get returns null, sets fields or a timestamp, and writes the
 * log back.
 */
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.TCC.Application.Certificate.Services;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit.Services
{
    /// <inheritdoc cref="ICertificateAuditStorageService"/>
    public class CertificateAuditStorageService : ICertificateAuditStorageService
    {
        private readonly IStorageRegistry _storageRegistry;
        private readonly IModelStorageResolverFactory _modelStorageResolverFactory;
        private readonly IAuditStoragePathProvider _auditStoragePathProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="storageRegistry">Registry of model storage resolvers.</param>
        /// <param name="modelStorageResolverFactory">Model storage resolver factory.</param>
        /// <param name="auditStoragePathProvider">Provider for certificate audit storage.</param>
        public CertificateAuditStorageService(
            IStorageRegistry storageRegistry,
            IModelStorageResolverFactory modelStorageResolverFactory,
            IAuditStoragePathProvider auditStoragePathProvider)
        {
            _storageRegistry = storageRegistry.ThrowIfNull(nameof(storageRegistry));
            _modelStorageResolverFactory = modelStorageResolverFactory.ThrowIfNull(nameof(modelStorageResolverFactory));
            _auditStoragePathProvider = auditStoragePathProvider.ThrowIfNull(nameof(auditStoragePathProvider));
        }

        /// <inheritdoc />
        public async Task UpdateCertificateAudit(TccCertificateAggregate certificateData, CancellationToken cancellationToken)
        {
            certificateData.ThrowIfNull(nameof(certificateData));

            // Each registered resolver gets its own DoUpdateStorage task, and Task.WhenAll waits
            // for all of them.
            await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AuditLog>()
                .Select(resolver => DoUpdateStorage(certificateData, resolver, cancellationToken))).ConfigureAwait(false);
        }

        private static async Task DoUpdateStorage(TccCertificateAggregate certificateData, IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
        {
            certificateData.ThrowIfNull(nameof(certificateData));
            storageResolver.ThrowIfNull(nameof(storageResolver));

            // A store that holds no log yet gets a new AuditLog, so the identifying fields below
            // are written either way.
            var auditLog = await storageResolver.Get(cancellationToken).ConfigureAwait(false) ?? new AuditLog();

            auditLog.ServiceProvider = certificateData.ServiceProvider;
            auditLog.Code = certificateData.CertificateCode;
            auditLog.CertificateId = certificateData.Id.Value;
            // Created is overwritten on every call, so it holds the local time of the latest
            // update, not of the first.
            auditLog.Created = DateTimeOffset.Now;

            await storageResolver.Set(auditLog, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task RegisterAudit(TccCertificateAggregate certificateData, CancellationToken cancellationToken)
        {
            certificateData.ThrowIfNull(nameof(certificateData));

            var oldStorages = _storageRegistry.GetRegisteredResolvers<AuditLog>();

            foreach (var oldResolver in oldStorages)
            {
                // The stored certificate code is fetched and waited for synchronously. Only stores
                // whose code equals the new certificate's code are deleted; stores with other
                // codes stay registered.
                if (oldResolver.GetCertificateCode(cancellationToken).GetAwaiter().GetResult() == certificateData.CertificateCode)
                {
                    await oldResolver.Delete(cancellationToken).ConfigureAwait(false);
                    _storageRegistry.UnregisterStorage<AuditLog>(oldResolver);
                }
            }

            // The new resolver is named from the id, for example "C1_Audit" for id "C1", and is
            // seeded with an empty AuditLog; identifying fields are filled later by
            // UpdateCertificateAudit.
            var resolver = await _modelStorageResolverFactory.CreateResolver(
                _auditStoragePathProvider.GetStorageName(certificateData.Id.Value),
                certificateData.CertificateCode,
                new AuditLog(),
                cancellationToken).ConfigureAwait(false);

            _storageRegistry.RegisterStorage(resolver);
        }

        /// <inheritdoc />
        public async Task CompleteCertificateAudit(CancellationToken cancellationToken)
        {
            await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AuditLog>().Select(async storage =>
            {
                storage.ThrowIfNull(nameof(storage));

                var audit = await storage.Get(cancellationToken).ConfigureAwait(false) ?? new AuditLog();

                // Completed and Canceled are separate fields, so calling both this method and
                // CancelCertificateAudit leaves both timestamps set.
                audit.Completed = DateTimeOffset.Now;

                await storage.Set(audit, cancellationToken).ConfigureAwait(false);
            })).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task CancelCertificateAudit(CancellationToken cancellationToken)
        {
            await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AuditLog>().Select(async storage =>
            {
                storage.ThrowIfNull(nameof(storage));

                var audit = await storage.Get(cancellationToken).ConfigureAwait(false) ?? new AuditLog();

                // The same read-or-create, stamp and write-back pattern as completion, applied to
                // the Canceled timestamp.
                audit.Canceled = DateTimeOffset.Now;

                await storage.Set(audit, cancellationToken).ConfigureAwait(false);
            })).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task RegisterExistingAudit(string certificateId, string certificateCode, CancellationToken cancellationToken)
        {
            certificateId.ThrowIfNull(nameof(certificateId));
            certificateCode.ThrowIfNull(nameof(certificateCode));

            // For id "C1" the path is the code's storage directory joined with "C1_Audit" plus the
            // storage extension, the same name RegisterAudit uses.
            var filePath = _auditStoragePathProvider.GetStorageFilePath(certificateId, certificateCode);

            // This overload opens the store at the given file path instead of seeding a new
            // AuditLog.
            var resolver = await _modelStorageResolverFactory.CreateResolver<AuditLog>(certificateId, certificateCode, filePath, cancellationToken).ConfigureAwait(false);

            _storageRegistry.RegisterStorage(resolver);
        }
    }
}
