/*
 * Contract for objects whose pending domain events can be read and then cleared.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

using System.Collections.Generic;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;

public interface IDispatchableDomainObject
{
    IReadOnlyCollection<DomainEvent> DomainEvents { get; }

    void ClearDomainEvents();
}
