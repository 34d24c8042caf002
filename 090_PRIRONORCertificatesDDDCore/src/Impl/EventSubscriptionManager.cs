/*
 * Keeps in-process subscriptions to events, keyed by the exact event type, and fans each received
 * notification out to them. Subscribers are held only through weak references, so subscribers that
 * have been collected are pruned on later subscribe and unsubscribe calls instead of being kept
 * alive. NotificationReceived is the entry point for incoming notifications; it snapshots the
 * handlers under the lock and starts them all concurrently. WaitEvent builds a one-shot
 * subscription on the same machinery to await the first matching event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Impl;

/// <inheritdoc />
public class EventSubscriptionManager<TEventBase> : IEventSubscriptionManager<TEventBase>, IEventSubscriptionSink
    where TEventBase : INotification
{
    /// <summary>
    /// Keyed by the exact event type subscribed to; a notification only reaches subscriptions
    /// registered under its own type. Access is synchronized through <see cref="_sync"/>.
    /// </summary>
    private readonly Dictionary<Type, List<SubscriptionInfo>> _subscriptions = new();

    /// <summary>
    /// One lock guards the dictionary and every list in it, and it is taken reentrantly, for
    /// example when Remove runs inside UnsubscribeAllSubscriptions.
    /// </summary>
    private readonly object _sync = new();

    /// <inheritdoc />
    public void Subscribe<T>(
        object subscriber,
        Func<T, CancellationToken, Task> onEvent,
        Func<T, CancellationToken, bool>?  predicate = null)
        where T : TEventBase
    {
        if (subscriber == null)
            throw new ArgumentNullException(nameof(subscriber));
        if (onEvent == null)
            throw new ArgumentNullException(nameof(onEvent));

        // Pruning dead subscribers here stops the lists from growing with entries whose subscriber
        // has already been collected.
        CleanGarbageCollectedReferences();
        AddSubscription(typeof(T), new SubscriptionInfo<T>(subscriber, onEvent, predicate));
    }

    private void AddSubscription(Type eventType, SubscriptionInfo subscription)
    {
        lock (_sync)
        {
            // The list for an event type is created on its first subscription and stays in the
            // dictionary even after it is emptied.
            if (!_subscriptions.TryGetValue(eventType, out var eventSubscriptions))
            {
                eventSubscriptions = [];
                _subscriptions.Add(eventType, eventSubscriptions);
            }

            eventSubscriptions.Add(subscription);
        }
    }

    /// <inheritdoc />
    public bool Unsubscribe<T>(object subscriber) where T : TEventBase
    {
        if (subscriber == null)
            throw new ArgumentNullException(nameof(subscriber));

        return Remove(typeof(T), subscriber);
    }

    private bool Remove(Type eventType, object subscriber)
    {
        lock (_sync)
        {
            CleanGarbageCollectedReferences();
            if (_subscriptions.TryGetValue(eventType, out var eventSubscriptions))
            {
                CleanGarbageCollectedReferences();
                // Matching uses Equals on the live target, so every subscription this subscriber
                // holds for this event type is removed together.
                var toBeRemovedSubscriptions = eventSubscriptions
                    .Where(x => x.Subscriber.Target is not null && x.Subscriber.Target.Equals(subscriber))
                    .ToList();
                if (toBeRemovedSubscriptions.Count == 0)
                    return false;
                foreach (var toBeRemovedSubscription in toBeRemovedSubscriptions)
                    eventSubscriptions.Remove(toBeRemovedSubscription);
            }

            return true;
        }
    }

    private void CleanGarbageCollectedReferences()
    {
        lock (_sync)
        {
            foreach (var subscriptionGrouping in _subscriptions.Values)
            {
                // Dead entries are gathered into a separate list first, because removing from a
                // List while enumerating it would throw.
                var garbageCollected = subscriptionGrouping.Where(x => x.Subscriber.IsAlive is false).ToList();
                foreach (var item in garbageCollected)
                    subscriptionGrouping.Remove(item);
            }
        }
    }

    /// <inheritdoc />
    public bool UnsubscribeAllSubscriptions(object subscriber)
    {
        CleanGarbageCollectedReferences();
        if (subscriber == null)
            throw new ArgumentNullException(nameof(subscriber));

        var unsubscribed = false;
        lock (_sync)
        {
            // Remove changes only the lists and never the dictionary keys, so enumerating Keys
            // here is not invalidated.
            foreach (var eventType in _subscriptions.Keys)
                unsubscribed |= Remove(eventType, subscriber);
        }

        return unsubscribed;
    }

    /// <inheritdoc />
    public Task NotificationReceived(
        Type notificationType,
        object notification,
        CancellationToken cancellationToken)
    {
        if (notification == null)
            throw new ArgumentNullException(nameof(notification));

        // The handlers are copied to an array under the lock, so handlers that subscribe or
        // unsubscribe during dispatch do not disturb this enumeration.
        SubscriptionInfo[] snapshot = null;
        lock (_sync)
        {
            if (_subscriptions.TryGetValue(notificationType, out var subscriptionInfos))
                snapshot = subscriptionInfos.ToArray();
        }

        // If no entry exists for the type, nothing runs; otherwise every handler is started before
        // any is awaited, and the combined task faults if any handler fails.
        if (snapshot != null)
            return Task.WhenAll(snapshot
                .Select(subscriptionInfo =>
                    subscriptionInfo.Handle(
                        notification,
                        cancellationToken)));
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public async Task<T> WaitEvent<T>(
        Func<T, CancellationToken, bool>? predicate = null,
        CancellationToken cancellationToken = default)
        where T : TEventBase
    {
        // Capacity 1: only the first matching event is captured and releases the signal.
        using var signal = new SemaphoreSlim(0, 1);
        var capturedEvent = default(T);
        // Interlocked.Exchange lets only the first matching call through, because a second Release
        // on a semaphore with maximum count 1 would throw SemaphoreFullException.
        var signalled = 0;
        var subscriberKey = new object();
        // The subscription is registered directly, skipping Subscribe's checks; the local key
        // object stays reachable until the finally block uses it, so its weak reference is not
        // cleared while waiting.
        AddSubscription(typeof(T), new SubscriptionInfo<T>(subscriberKey, (ev, _) =>
        {
            if (Interlocked.Exchange(ref signalled, 1) == 0)
            {
                capturedEvent = ev;
                signal.Release();
            }
            return Task.CompletedTask;
        }, predicate: predicate));

        try
        {
            // If the token is cancelled, WaitAsync throws OperationCanceledException, and the
            // finally block still removes the subscription.
            await signal.WaitAsync(cancellationToken).ConfigureAwait(true);
        }
        finally
        {
            Unsubscribe<T>(subscriberKey);
        }

        // Reached only after the signal was released, which happens after capturedEvent has been
        // set.
        return capturedEvent!;
    }
}
