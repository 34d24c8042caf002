/*
 * Base entity that keeps domain events in a private list until they are read through DomainEvents
 * and removed with ClearDomainEvents. Both members are virtual, so a subclass can merge in events
 * held by other objects.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

using System.Collections.Generic;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;

public abstract class BurCalCertEntity<TId> : Entity<TId>, IDispatchableDomainObject
    where TId : System.IComparable<TId>
{
    private readonly List<DomainEvent> _domainEvents = new();

    protected BurCalCertEntity()
    { }

    public virtual IReadOnlyCollection<DomainEvent> DomainEvents
        => _domainEvents;

    protected void AddDomainEvent<TDomainEvent>(TDomainEvent @event)
        where TDomainEvent : DomainEvent => _domainEvents.Add(@event);

    public virtual void ClearDomainEvents() => _domainEvents.Clear();
}
