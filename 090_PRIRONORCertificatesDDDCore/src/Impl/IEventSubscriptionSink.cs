/*
 * Receives a notification as an object with its Type passed separately, so one non-generic method
 * accepts every notification type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Impl
{
    public interface IEventSubscriptionSink
    {
        Task NotificationReceived(Type notificationType, object notification, CancellationToken cancellationToken);
    }
}
