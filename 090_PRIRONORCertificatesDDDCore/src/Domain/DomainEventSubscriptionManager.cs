using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Impl;

namespace PRIRONOR.Certificates.DDD.Core.Domain;

/// <summary>
/// A specific domain event subscription manager.
/// </summary>
public class DomainEventSubscriptionManager : EventSubscriptionManager<DomainEvent>, IDomainEventSubscriptionManager
{
}
