using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.DDD.Core.Domain
{
    /// <summary> Dispatcher for domain events. </summary>
    public interface IDomainEventDispatcher : IEventDispatcher<DomainEvent>
    {
    }
}
