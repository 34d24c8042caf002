using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Impl;

/// <inheritdoc />
public class EventDispatcher<TEvent>(IMediator mediator) : IEventDispatcher<TEvent>
    where TEvent : INotification
{
    private readonly IMediator           _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
    private readonly List<TEvent>        _events   = [];

    /// <inheritdoc />
    public void Dispatch(TEvent evt)
    {
        // Blocks the calling thread until every handler has finished, and rethrows the first
        // handler exception directly rather than wrapped.
        DispatchAsync(evt, CancellationToken.None).GetAwaiter().GetResult();
    }

    /// <inheritdoc />
    public Task DispatchAsync(TEvent evt, CancellationToken cancellationToken)
    {
        // When suppressed, the event is dropped rather than queued, so it is never delivered
        // later.
        if (SuppressEvents)
            return Task.CompletedTask;
        return _mediator.Publish(evt, cancellationToken);
    }


    /// <summary>
    /// Gets or sets a value indicating whether events should be suppressed or not.
    /// When set to true, events will not be dispatched and will not reach their subscribers.
    /// </summary>
    public bool SuppressEvents { get; set; }

    /// <inheritdoc />
    public void AddEventToDispatch(params TEvent[] evts)
    {
        // Queued events are only published by DispatchEventsAsync; a duplicate is queued, and
        // later published, once per add.
        _events.AddRange(evts);
    }

    /// <inheritdoc />
    public void RemoveEventToDispatch(params TEvent[] evts)
    {
        if (evts == null)
            throw new ArgumentNullException(nameof(evts));

        // List.Remove drops only the first equal entry, so an event queued twice must be removed
        // twice.
        foreach (var evt in evts)
            _events.Remove(evt);
    }

    /// <inheritdoc />
    public void ClearEventsToDispatch()
    {
        _events.Clear();
    }

    /// <inheritdoc />
    public Task DispatchEventsAsync(CancellationToken cancellationToken)
    {
        // The queue is copied and cleared before publishing, so events queued by handlers during
        // this dispatch wait for the next call.
        var localClonedEvents = new List<TEvent>(_events);
        ClearEventsToDispatch();
        // All events are published concurrently; ordering between them is not kept, and the task
        // faults if any publish fails.
        return Task.WhenAll(localClonedEvents.Select(evt => DispatchAsync(evt, cancellationToken)));
    }
}
