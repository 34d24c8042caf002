/*
 * MediatR notification handler that forwards every TNotification it receives to all registered
 * subscription sinks, passing typeof(TNotification) as the lookup key. It completes once every
 * sink has finished, and it completes at once when no sinks are registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Impl;

/// <inheritdoc />
public class SubscriptionEventHandler<TNotification> : INotificationHandler<TNotification>
    where TNotification : INotification
{
    private readonly IEnumerable<IEventSubscriptionSink> _eventSubscriptionSink;

    /// <summary>
    /// Constructs a new instance of the SubscriptionEventHandler class.
    /// </summary>
    /// <param name="eventSubscriptionSink">The event subscription sink.</param>
    public SubscriptionEventHandler(IEnumerable<IEventSubscriptionSink> eventSubscriptionSink)
    {
        _eventSubscriptionSink = eventSubscriptionSink ??
                                 throw new ArgumentNullException(nameof(eventSubscriptionSink));
    }

    /// <inheritdoc />
    public Task Handle(
        TNotification notification,
        CancellationToken cancellationToken)
    {
        // Sinks run concurrently, and a failure in any sink faults the combined task without
        // stopping the others.
        return Task.WhenAll(_eventSubscriptionSink
            .Select(s => s.NotificationReceived(typeof(TNotification), notification, cancellationToken)));
    }
}
