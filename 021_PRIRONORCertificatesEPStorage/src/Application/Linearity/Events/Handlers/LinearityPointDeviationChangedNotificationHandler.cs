/*
 * Copies a point's new deviation, converted with ToDisplay, onto the matching linearity point of
 * the stored certificate, then saves it. The certificate is read and written through the resolver
 * handed to DoUpdateStorage.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers;

public class LinearityPointDeviationChangedNotificationHandler : UpdateStorageNotificationHandler<LinearityPointDeviationChangedEvent>
{
    public LinearityPointDeviationChangedNotificationHandler(IStorageRegistry storageRegistry)
        : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(LinearityPointDeviationChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
        if (notification == null)
        {
            throw new ArgumentNullException(nameof(notification));
        }

        if (storageResolver == null)
        {
            throw new ArgumentNullException(nameof(storageResolver));
        }

        var certificate = await storageResolver
            .Get(cancellationToken)
            .ConfigureAwait(false);

        // The point is looked up by its full id, which includes its test, across all tests on the
        // certificate. The result may be null.
        var point = certificate.Tests.FindLinearityPoint(notification.PointId);

        if (point != null)
        {
            // When no point matches, the deviation is dropped rather than raising an error.
            point.Deviation = notification.Deviation.ToDisplay();
        }

        // Set runs even when nothing was changed, so the unchanged certificate is written back.
        await storageResolver
            .Set(certificate, cancellationToken)
            .ConfigureAwait(false);
    }
}
