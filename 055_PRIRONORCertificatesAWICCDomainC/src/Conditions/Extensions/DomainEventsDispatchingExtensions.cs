/*
 * Hands each domain event queued on a SensitivityAdjusting aggregate to the dispatcher in the
 * order the aggregate lists them, then empties the queue so a later call does not send them again.
 */
using System;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Extensions;

/// <summary>
/// Extensions methods for dispatching domain events
/// </summary>
public static class DomainEventsDispatchingExtensions
{
    /// <summary>
    /// Dispatch domain events
    /// </summary>
    public static void DispatchDomainEvents(this SensitivityAdjusting adjusting, IDomainEventDispatcher dispatcher)
    {
        if (adjusting == null) throw new ArgumentNullException(nameof(adjusting));
        if (dispatcher == null) throw new ArgumentNullException(nameof(dispatcher));
        
        foreach (var args in adjusting.DomainEvents)
        {
            dispatcher.Dispatch(args);
        }

        // This is reached only after every dispatch has returned, so if one throws, the queue
        // stays intact.
        adjusting.ClearDomainEvents();
    }
}
