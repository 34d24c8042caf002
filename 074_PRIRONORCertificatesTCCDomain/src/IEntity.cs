using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.TCC.Domain
{
    /// <summary>An entity that collects domain events and hands them to a dispatcher.</summary>
    public interface IEntity
    {
        /// <summary>The events raised and not yet dispatched.</summary>
        IReadOnlyCollection<DomainEvent> DomainEvents { get; }

        /// <summary>Sends the pending events, in the order they were raised, and forgets them.</summary>
        Task DispatchEvents(IDomainEventDispatcher dispatcher, CancellationToken cancellationToken = default);
    }
}
