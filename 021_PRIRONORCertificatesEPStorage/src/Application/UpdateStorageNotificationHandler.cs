/*
 * Passes each notification to every registered storage resolver in two phases. First it runs the
 * certificate hook for all certificate resolvers concurrently, then the audit hook for all
 * audit-log resolvers. Subclasses override the two virtual hooks, and a hook that is not
 * overridden does nothing.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application {
    public abstract class UpdateStorageNotificationHandler<T> : INotificationHandler<T> where T : INotification {
        private readonly IStorageRegistry _storageRegistry;

        protected UpdateStorageNotificationHandler(IStorageRegistry storageRegistry) {
            // A null registry is rejected here, so Handle can use it without checking.
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        }

        public async Task Handle(T notification, CancellationToken cancellationToken) {
            if (notification == null) {
                throw new ArgumentNullException(nameof(notification));
            }
            // Select is lazy, so the hooks start only when Task.WhenAll enumerates the sequence; a
            // hook that throws synchronously fails at that WhenAll call.
            var updateCertificates = _storageRegistry.GetRegisteredResolvers<EpCertificate>().Select(resolver => DoUpdateStorage(notification, resolver, cancellationToken));
            // Audit updates start only after every certificate update has finished; if any
            // certificate update faults, awaiting WhenAll throws and the audit phase is skipped.
            await Task.WhenAll(updateCertificates).ConfigureAwait(false);
            var updateAuditLogs = _storageRegistry.GetRegisteredResolvers<AuditLog>().Select(resolver => DoUpdateAudit(notification, resolver, cancellationToken));
            await Task.WhenAll(updateAuditLogs).ConfigureAwait(false);
        }

        protected virtual Task DoUpdateStorage(T notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken) {
            return Task.CompletedTask;
        }

        protected virtual Task DoUpdateAudit(T notification, IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken) {
            return Task.CompletedTask;
        }
    }
}
