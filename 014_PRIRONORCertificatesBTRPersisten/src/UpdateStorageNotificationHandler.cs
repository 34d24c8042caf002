/*
 * Base for notification handlers that update certificate storage. On each notification it takes
 * every resolver registered for BTR certificate storage and runs the subclass's update against all
 * of them at once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using MediatR;

using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.BTR.Persistence
{
    public abstract class UpdateStorageNotificationHandler<T> : INotificationHandler<T> where T : INotification
    {
        private readonly IStorageRegistry _storageRegistry;

        protected UpdateStorageNotificationHandler(IStorageRegistry storageRegistry)
        {
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        }

        /// <summary>
        /// A null notification is rejected before any resolver is touched.
        /// </summary>
        public async Task Handle(T notification, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));

            // Task.WhenAll waits for all updates to finish; if any fails, the returned task faults
            // once all have ended.
            await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<BtrCertificateStorage>().Select(resolver => DoUpdateStorage(notification, resolver, cancellationToken)))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Does nothing by default, so a subclass that does not override this completes without
        /// changing any storage.
        /// </summary>
        protected virtual Task DoUpdateStorage(T notification, IModelStorageResolver<BtrCertificateStorage> storageResolver, CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
