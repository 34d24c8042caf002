using System;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Base;

/// <summary>
/// Base Domain event class for the project. Based on the CQRS approach
/// </summary>
public abstract record DomainEvent : INotification {
    public Guid Id { get; init; }
    public DateTime UtcStamp { get; init; }
    public string Name { get { return GetType().Name; } }

    /// <summary>
    /// Used by with-expressions, so a copy keeps the original Id and UtcStamp instead of getting
    /// new ones.
    /// </summary>
    protected DomainEvent(DomainEvent original) {
        Id = original.Id;
        UtcStamp = original.UtcStamp;
    }
    protected DomainEvent() {
        Id = Guid.NewGuid();
        UtcStamp = DateTime.UtcNow;
    }
}
