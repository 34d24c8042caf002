using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.DDD.Core.Domain
{
    /// <summary> Subscriptions to domain events. </summary>
    public interface IDomainEventSubscriptionManager : IEventSubscriptionManager<DomainEvent>
    {
    }
}
