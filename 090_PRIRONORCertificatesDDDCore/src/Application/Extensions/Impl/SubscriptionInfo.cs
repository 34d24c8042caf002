/*
 * Holds one subscription: a weakly referenced subscriber plus a typed callback and filter. A
 * non-generic base lets subscriptions for different event types share one collection and be
 * invoked through an object parameter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Application.Extensions.Impl
{
    public abstract class SubscriptionInfo
    {
        /// <summary>
        /// A weak reference keeps the subscription from holding the subscriber alive; once
        /// collected, IsAlive is false.
        /// </summary>
        public WeakReference Subscriber { get; protected set; }
        public abstract Task Handle(object notification, CancellationToken cancellationToken);
    }

    public class SubscriptionInfo<TEvent> : SubscriptionInfo
    {
        private readonly Func<TEvent, CancellationToken, Task> _onEvent;
        private readonly Func<TEvent, CancellationToken, bool> _predicate;

        public SubscriptionInfo(object subscriber, Func<TEvent, CancellationToken, Task> onEvent, Func<TEvent, CancellationToken, bool> predicate)
        {
            Subscriber = new WeakReference(subscriber);
            _onEvent = onEvent;
            // A missing predicate becomes one that accepts everything, so Handle never checks for
            // null.
            _predicate = predicate ?? ((x, _) => true);
        }

        public override Task Handle(object notification, CancellationToken cancellationToken)
        {
            // The cast throws if the notification is not a TEvent.
            var typedNotification = (TEvent)notification;

            if (!_predicate(typedNotification, cancellationToken))
            {
                return Task.CompletedTask;
            }

            return _onEvent(typedNotification, cancellationToken);
        }
    }
}
