/*
 * Copies a changed tolerance from the event onto the matching linearity point of the EP
 * certificate. DoUpdateStorage loads the whole certificate through the resolver, finds the point
 * by identifier, sets its tolerance in ToDisplay form, and saves the certificate with Set. No
 * audit entry is written here.
 */
namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using EPStorageModels = Models;
    using InfrastructureContracts = Shared.Infrastructure;
    using PRIRONOR.Certificates.EP.Storage.Extensions;
    using SharedApplicationLinearityEvents = Shared.Application.Linearity.Events;

    public class LinearityPointToleranceChangedNotificationHandler :
        UpdateStorageNotificationHandler<SharedApplicationLinearityEvents.LinearityPointToleranceChangedEvent>
    {
        public LinearityPointToleranceChangedNotificationHandler(
            InfrastructureContracts.IStorageRegistry storageRegistry) : base(
                                                                            storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(
            SharedApplicationLinearityEvents.LinearityPointToleranceChangedEvent notification,
            InfrastructureContracts.IModelStorageResolver<EPStorageModels.EpCertificate> storageResolver,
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

            var epCertificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // When no point matches, FindLinearityPoint may return null. The tolerance is then
            // ignored, and the certificate is still written back.
            var point = epCertificate.Tests.FindLinearityPoint(notification.PointId);

            if (point != null)
            {
                // The tolerance is stored in display form, as the tare handler does for tare.
                point.Tolerance = notification.Tolerance.ToDisplay();
            }

            await storageResolver.Set(epCertificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
