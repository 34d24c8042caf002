using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Impl;

namespace PRIRONOR.Certificates.DDD.Core.Domain;

/// <summary>
///     Represents a dispatcher for domain events.
/// </summary>
public class DomainEventDispatcher(IMediator mediator) : EventDispatcher<DomainEvent>(mediator), IDomainEventDispatcher
{
}
