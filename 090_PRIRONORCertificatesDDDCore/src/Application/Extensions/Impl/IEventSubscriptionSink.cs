/*
 * Receives a notification with its declared type, so routing can use that type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core.Application.Extensions.Impl
{
    public interface IEventSubscriptionSink
    {
        Task NotificationReceived(Type notificationType, object notification, CancellationToken cancellationToken);
    }
}
