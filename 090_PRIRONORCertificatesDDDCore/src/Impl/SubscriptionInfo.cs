using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core.Impl;

/// <summary>
///     Provides the non generic abstraction of the <see cref="SubscriptionInfo{T}" />
/// </summary>
public abstract class SubscriptionInfo
{
    /// <summary>
    /// Gets the subscriber object associated with the subscription.
    /// </summary>
    public WeakReference Subscriber { get; protected set; } = null!;

    /// <summary>
    ///     Handles an event for subscription.
    /// </summary>
    /// <param name="notification">The event to be handled.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A Task representing the asynchronous operation.</returns>
    public abstract Task Handle(object notification, CancellationToken cancellationToken);
}

/// <inheritdoc />
public class SubscriptionInfo<TEvent> : SubscriptionInfo
{
    private readonly Func<TEvent, CancellationToken, Task>  _onEvent;
    private readonly Func<TEvent, CancellationToken, bool>  _predicate;

    /// <summary>
    /// Initializes a new instance of the <see cref="SubscriptionInfo{TEvent}"/> class.
    /// </summary>
    /// <param name="subscriber">The subscriber object.</param>
    /// <param name="onEvent">The event handler function.</param>
    /// <param name="predicate">The predicate function to filter events. Defaults to null.</param>
    public SubscriptionInfo(
        object subscriber,
        Func<TEvent, CancellationToken, Task>  onEvent,
        Func<TEvent, CancellationToken, bool>? predicate)
    {
        // Held weakly so a subscription never keeps its subscriber alive; handlers still run until
        // the entry is pruned.
        Subscriber = new WeakReference(subscriber);
        _onEvent = onEvent;
        // A missing predicate is replaced with one that accepts every event, so Handle never
        // checks for null.
        _predicate = predicate ?? ((_, _) => true);
    }

    /// <inheritdoc />
    public override Task Handle(object notification, CancellationToken cancellationToken)
    {
        // Direct cast: the manager must route only notifications of this type here, otherwise
        // InvalidCastException is thrown.
        var ev = (TEvent)notification;
        // Filtered events complete immediately without calling the handler.
        if (!_predicate.Invoke(ev, cancellationToken))
            return Task.CompletedTask;
        return _onEvent.Invoke(ev, cancellationToken);
    }
}
