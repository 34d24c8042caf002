using System;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Extensions;

/// <summary>
/// Dispatches the domain events of a static eccentricity test.
/// </summary>
public static class DomainEventsDispatchingExtensions
{
    /// <summary>
    /// Dispatches the events raised on the test (restarts, audits, test load set) and on its
    /// indications (confirmations), then clears them so that a later save does not send them again.
    /// </summary>
    public static void DispatchDomainEvents(this StaticEccentricityTest eccentricity, IDomainEventDispatcher dispatcher)
    {
        if (eccentricity == null) throw new ArgumentNullException(nameof(eccentricity));
        if (dispatcher == null) throw new ArgumentNullException(nameof(dispatcher));

        var indications = eccentricity.Execution?.Indications?.ToList() ?? new();
        var allEvents = eccentricity.DomainEvents
            .Concat(indications.SelectMany(x => x.DomainEvents))
            .ToList();

        eccentricity.ClearDomainEvents();
        indications.ForEach(x => x.ClearDomainEvents());

        foreach (var domainEvent in allEvents)
        {
            ((IEventDispatcher<DomainEvent>)dispatcher).Dispatch(domainEvent);
        }
    }
}
