/*
 * Marks a linearity reading as confirmed by copying the event's timestamp into the indication of
 * the matching point in the stored certificate. It uses the same lookup and null guards as the
 * reset handler, which writes DateTimeOffset.MinValue into the same field.
 */
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers;

/// <summary>
/// Обработчик уведомления о принятии значения линейности.
/// </summary>
public class LinearityTestReadingConfirmedNotificationHandler : UpdateStorageNotificationHandler<TestIndicationConfirmedEvent>
{
    /// <inheritdoc/>
    public LinearityTestReadingConfirmedNotificationHandler(IStorageRegistry storageRegistry)
        : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(
        TestIndicationConfirmedEvent notification,
        IModelStorageResolver<Models.EpCertificate> storageResolver,
        CancellationToken cancellationToken)
    {
        if (notification is null)
        {
            throw new ArgumentNullException(nameof(notification));
        }

        if (storageResolver is null)
        {
            throw new ArgumentNullException(nameof(storageResolver));
        }

        Models.EpCertificate storage = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
        var point = storage.Tests.FindLinearityPoint(notification.ReadingId.PointId);
        // When the point, its reading or its indication is missing, nothing is stored, so an event
        // for an unknown reading is ignored without error.
        if (point?.Reading?.Indication is not null)
        {
            // Confirming again overwrites an earlier timestamp; the indication value is untouched.
            point.Reading.Indication.TimeStamp = notification.TimeStamp;

            await storageResolver.Set(storage, cancellationToken).ConfigureAwait(false);
        }
    }
}
