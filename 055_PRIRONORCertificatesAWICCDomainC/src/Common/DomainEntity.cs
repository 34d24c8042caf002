using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common
{
    /// <summary>
    /// An entity identified by its Id that collects the domain events raised on it until they are
    /// dispatched and cleared. Two entities of the same type with equal ids are equal.
    /// </summary>
    public abstract class DomainEntity<T> : IIdentifiable<T>, PRIRONOR.Certificates.DDD.Core.Domain.IIdentifiable<T>
    {
        private readonly List<DomainEvent> _domainEvents = new();

        public virtual T Id { get; protected set; }

        public IReadOnlyCollection<DomainEvent> DomainEvents => _domainEvents;

        public void AddDomainEvent(DomainEvent @event)
        {
            if (@event is null)
                throw new ArgumentNullException(nameof(@event));
            _domainEvents.Add(@event);
        }

        public void RemoveDomainEvent(DomainEvent @event)
        {
            if (@event is null)
                throw new ArgumentNullException(nameof(@event));
            _domainEvents.Remove(@event);
        }

        public void ClearDomainEvents() => _domainEvents.Clear();

        public override bool Equals(object obj)
        {
            if (obj is not DomainEntity<T> other || other.GetType() != GetType())
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Id is not null && EqualityComparer<T>.Default.Equals(Id, other.Id);
        }

        public override int GetHashCode() => HashCode.Combine(GetType(), Id);
    }
}
