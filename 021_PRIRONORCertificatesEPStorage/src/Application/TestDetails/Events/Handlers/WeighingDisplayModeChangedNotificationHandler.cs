/*
 * Mirrors a weighing device display change into the stored certificate. It reads the certificate,
 * replaces the display settings in the tests details with the mode and high-resolution value
 * converted by extension methods, and writes the certificate back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events.Handlers
{
    public class WeighingDisplayModeChangedNotificationHandler : UpdateStorageNotificationHandler<
        WeighingDisplayModeChangedEvent>
    {
        public WeighingDisplayModeChangedNotificationHandler(IStorageRegistry storageRegistry) : base(storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(WeighingDisplayModeChangedEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver,
            CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var c = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // A new display object replaces the old one entirely, so both values always come from
            // this event. Tests itself must already be set.
            c.Tests.Display = new()
            {
                Mode = notification.DisplayMode.ToDisplayMode(),
                HighResValue = notification.HighResolutionValue.ToDisplay()
            };

            await storageResolver.Set(c, cancellationToken).ConfigureAwait(false);
        }
    }
}
