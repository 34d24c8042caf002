/*
 * Forwards each MediatR notification to the subscription sink together with typeof(TNotification),
 * so subscribers are matched on the handler's generic type rather than the object's runtime type.
 * Publishing waits on the sink's returned task, so it waits for the subscriber callbacks too.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Application.Extensions.Impl
{
    public class SubscriptionEventHandler<TNotification> : INotificationHandler<TNotification>
        where TNotification : INotification
    {
        private readonly IEventSubscriptionSink _eventSubscriptionSink;

        public SubscriptionEventHandler(IEventSubscriptionSink eventSubscriptionSink)
        {
            _eventSubscriptionSink = eventSubscriptionSink ?? throw new ArgumentNullException(nameof(eventSubscriptionSink));
        }

        public Task Handle(TNotification notification, CancellationToken cancellationToken)
        {
            return _eventSubscriptionSink.NotificationReceived(typeof(TNotification), notification, cancellationToken);
        }
    }
}
