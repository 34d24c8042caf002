/*
 * Undoes the confirmation of a linearity reading by writing DateTimeOffset.MinValue into the
 * indication's timestamp, the same field the confirmed handler fills with the event's time. The
 * point is located by the reading's point id across the certificate's tests. The certificate is
 * written back only when that point has a reading with an indication.
 */
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers;

/// <summary>
/// Обработчик уведомления о сбросе принятия значения линейности.
/// </summary>
public class LinearityTestReadingConfirmResetNotificationHandler : UpdateStorageNotificationHandler<TestIndicationConfirmResetEvent>
{
    /// <inheritdoc/>
    public LinearityTestReadingConfirmResetNotificationHandler(IStorageRegistry storageRegistry)
        : base(storageRegistry)
    {
    }

    ///<inheritdoc/>
    protected override async Task DoUpdateStorage(
        TestIndicationConfirmResetEvent notification,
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
        // FindLinearityPoint receives storage.Tests directly; a null result leaves the certificate
        // unwritten.
        var point = storage.Tests.FindLinearityPoint(notification.ReadingId.PointId);
        if (point?.Reading?.Indication is not null)
        {
            // The indication value itself is kept; only its timestamp changes.
            point.Reading.Indication.TimeStamp = DateTimeOffset.MinValue;
            await storageResolver.Set(storage, cancellationToken).ConfigureAwait(false);
        }
    }
}
