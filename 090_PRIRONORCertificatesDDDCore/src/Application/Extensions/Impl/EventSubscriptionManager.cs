using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Application.Extensions.Impl
{
    /// <summary>
    /// Provides a subscription mechanism for <see cref="INotification"/>s.
    /// </summary>
    public class EventSubscriptionManager : IEventSubscriptionManager, IEventSubscriptionSink
    {
        /// <summary>
        /// Keyed by the exact event type; notifications are delivered only to subscriptions
        /// registered under that same type. Access is synchronized through <see cref="_sync"/>.
        /// </summary>
        private readonly Dictionary<Type, List<SubscriptionInfo>> _subscriptions = new Dictionary<Type, List<SubscriptionInfo>>();

        private readonly object _sync = new object();

        /// <summary>
        /// Subscribes a handler to a notification (using weak references).
        /// </summary>
        /// <param name="subscriber">The subscriber to subscribe.</param>
        /// <param name="notificationType">The type to subscribe.</param>
        /// <param name="onEvent">The <see cref="Action{T}"/> to invoke if the notification is published</param>
        /// <param name="predicate">A predicate to check whether the <paramref name="onEvent"/> action should be invoked or not.</param>
        public void SubscribeNotification(object subscriber, Type notificationType, Func<INotification, CancellationToken, Task> onEvent, Func<INotification, CancellationToken, bool> predicate = null)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (notificationType == null) throw new ArgumentNullException(nameof(notificationType));
            if (onEvent == null) throw new ArgumentNullException(nameof(onEvent));

            // Any type assignable to INotification, including INotification itself, triggers
            // cleanup; other types are added without cleanup.
            if (typeof(INotification).IsAssignableFrom(notificationType))
            {
                // if we are subscribing to INotification, clean garbage subscriptions
                CleanGarbageCollectedReferences();
            }

            // The subscriber is held weakly, so the subscription disappears once the subscriber is
            // collected, and the caller must keep it alive.
            AddSubscription(notificationType, new SubscriptionInfo<INotification>(subscriber, onEvent, predicate));
        }

        /// <summary>
        /// Subscribes a handler to a notification (using weak references).
        /// </summary>
        /// <param name="subscriber">The subscriber to subscribe.</param>
        /// <param name="onEvent">The <see cref="Action{T}"/> to invoke if the notification is published</param>
        /// <param name="predicate">A predicate to check whether the <paramref name="onEvent"/> action should be invoked or not.</param>
        public void Subscribe<TEvent>(object subscriber, Func<TEvent, CancellationToken, Task> onEvent, Func<TEvent, CancellationToken, bool> predicate = null) where TEvent : INotification
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (onEvent == null) throw new ArgumentNullException(nameof(onEvent));

            CleanGarbageCollectedReferences();

            AddSubscription(typeof(TEvent), new SubscriptionInfo<TEvent>(subscriber, onEvent, predicate));
        }

        private void AddSubscription(Type eventType, SubscriptionInfo subscription)
        {
            lock (_sync)
            {
                // Add subscription to event type
                if (!_subscriptions.TryGetValue(eventType, out List<SubscriptionInfo> subscriptions))
                {
                    subscriptions = new List<SubscriptionInfo>();
                    _subscriptions.Add(eventType, subscriptions);
                }

                // Duplicates are allowed; subscribing twice delivers each notification twice until the
                // subscriber is removed.
                subscriptions.Add(subscription);
            }
        }

        /// <summary>
        /// Unsubscribes a handler from a notification.
        /// </summary>
        /// <param name="subscriber">The subscriber to unsubscribe.</param>
        /// <returns><c>true</c> if the subscription was removed; otherwise, <c>false</c>.</returns>
        public bool Unsubscribe<TEvent>(object subscriber)
        {
            if (subscriber == null)
                throw new ArgumentNullException(nameof(subscriber));

            return Remove(typeof(TEvent), subscriber);
        }

        private bool Remove(Type eventType, object subscriber)
        {
            lock (_sync)
            {
                // In any case, clean subscribers which are not alive anymore
                CleanGarbageCollectedReferences();

                if (_subscriptions.TryGetValue(eventType, out List<SubscriptionInfo> subscriptions))
                {
                    CleanGarbageCollectedReferences();

                    // Get all occurences of the subscribers for this subscriber
                    var occurences = subscriptions.Where(x => x.Subscriber.Target != null && x.Subscriber.Target.Equals(subscriber)).ToList();
                    // Returns false only when the type has subscriptions but none belong to this
                    // subscriber; an unknown event type falls through and returns true.
                    if (occurences.Count == 0)
                    {
                        return false;
                    }

                    // For each occurences, remove them from the subscribed observers.
                    foreach (var subscription in occurences)
                    {
                        subscriptions.Remove(subscription);
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Removes dead entries but keeps empty lists, so event type keys are never removed.
        /// </summary>
        private void CleanGarbageCollectedReferences()
        {
            lock (_sync)
            {
                // Go through all type observers
                foreach (var subscriptions in _subscriptions.Values)
                {
                    // Get all subscriptions whose subscriber is not alive anymore
                    var occurences = subscriptions.Where(x => !x.Subscriber.IsAlive).ToList();

                    // For each occurences, remove them from the subscribed observers.
                    foreach (var subscription in occurences)
                    {
                        subscriptions.Remove(subscription);
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes all subscriptions associated with the specified subscriber.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        /// <returns><c>true</c> if the subscriptions were removed; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">subscriber</exception>
        public bool UnsubscribeAllSubscriptions(object subscriber)
        {
            // Cleanup runs before the null check, so it happens even when the call then throws.
            CleanGarbageCollectedReferences();

            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));

            var removed = false;

            // Remove never adds or removes keys, so iterating Keys while calling it does not
            // invalidate the enumeration.
            lock (_sync)
            {
                foreach (var eventType in _subscriptions.Keys)
                {
                    removed |= Remove(eventType, subscriber);
                }
            }

            return removed;
        }

        public Task NotificationReceived(Type notificationType, object notification, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));

            SubscriptionInfo[] snapshot = null;
            lock (_sync)
            {
                // Get subscriptions for this type
                if (_subscriptions.TryGetValue(notificationType, out List<SubscriptionInfo> subscriptions))
                {
                    snapshot = subscriptions.ToArray();
                }
            }

            if (snapshot != null)
            {
                // Notify all subscribers
                var tasks = snapshot.Select(subscriptionInfo => subscriptionInfo.Handle(notification, cancellationToken));
                return Task.WhenAll(tasks);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Completes with the first matching event of this type, or is cancelled through the token.
        /// </summary>
        public async Task<TEvent> WaitEvent<TEvent>(Func<TEvent, CancellationToken, bool> predicate = null, CancellationToken cancellationToken = default) where TEvent : INotification
        {
            // The maximum count is 1; only the first matching event releases the signal.
            using (var signal = new SemaphoreSlim(0, 1))
            {
                TEvent capturedEvent = default;
                var signalled = 0;
                // A fresh object that nothing else references, so only the local closure keeps it
                // alive while waiting.
                var subscriberKey = new object();
                AddSubscription(
                    typeof(TEvent),
                    new SubscriptionInfo<TEvent>(
                        subscriberKey,
                        (ev, _) =>
                        {
                            if (Interlocked.Exchange(ref signalled, 1) == 0)
                            {
                                capturedEvent = ev;
                                signal.Release();
                            }
                            return Task.CompletedTask;
                        },
                        predicate));

                try
                {
                    await signal.WaitAsync(cancellationToken).ConfigureAwait(true);
                }
                finally
                {
                    // Runs on both success and cancellation, so the temporary subscription never
                    // outlives the wait.
                    Unsubscribe<TEvent>(subscriberKey);
                }

                return capturedEvent;
            }
        }
    }
}
