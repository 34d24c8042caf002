/*
 * Writes the event's order number onto the stored certificate and skips the update when nothing is
 * stored yet.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events.Handlers
{
    public class CertificateOrderNumberSetNotificationHandler : UpdateStorageNotificationHandler<CertificateOrderNumberSetEvent>
    {
        public CertificateOrderNumberSetNotificationHandler(IStorageRegistry storageRegistry) : base(storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(CertificateOrderNumberSetEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // A missing certificate is tolerated. The handler returns without calling Set, so the
            // order number is dropped and no entry is created.
            if (cert == null)
            {
                return;
            }

            cert.OrderNo = notification.OrderNumber;

            await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
        }
    }
}
