using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.DDD.Core.Domain;

/// <inheritdoc cref="IIdentifiable{T}" />
public class DomainAggregateRoot<T> : Entity<T>, IIdentifiable<T>
    where T : IComparable<T>
{
    /// <summary>
    /// Events are only recorded here; publishing them and clearing the list are left to the caller.
    /// </summary>
    private readonly List<DomainEvent> _domainEvents = [];

    /// <summary>
    /// Gets a collection of domain events associated with the entity.
    /// </summary>
    public IReadOnlyCollection<DomainEvent> DomainEvents => _domainEvents;

    /// <summary>
    /// Adds the specified domain event to the list of domain events.
    /// </summary>
    /// <param name="event">The domain event to add.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="event"/> is null.</exception>
    public void AddDomainEvent(DomainEvent @event)
    {
        if (@event is null)
            throw new ArgumentNullException(nameof(@event));
        // Duplicates are allowed, and the order of addition is preserved.
        _domainEvents.Add(@event);
    }

    /// <summary>
    /// Removes a domain event from the domain event collection.
    /// </summary>
    /// <param name="event">The domain event to remove.</param>
    /// <exception cref="ArgumentNullException">Thrown when the <paramref name="event"/> is null.</exception>
    public void RemoveDomainEvent(DomainEvent @event)
    {
        if (@event is null)
            throw new ArgumentNullException(nameof(@event));
        // Removes only the first equal entry, and does nothing if the event is absent.
        _domainEvents.Remove(@event);
    }

    /// <summary>
    /// Clears the domain events associated with the aggregate root.
    /// </summary>
    public void ClearDomainEvents()
    {
        // Typically called after the events have been dispatched, so the same events are not
        // published twice.
        _domainEvents.Clear();
    }
}
