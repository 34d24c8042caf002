/*
 * Drains the pending domain events from a dispatchable object and sends them one by one, in their
 * original order, through a domain event dispatcher.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Extensions
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BurCalCert.Domain.Abstractions;
    using DDD.Core.Domain;

    public static class DomainEventDispatcherExtensions
    {
        public static async Task DispatchDomainEvents<TDispatchable>
        (
            this IDomainEventDispatcher dispatcher,
            TDispatchable obj,
            CancellationToken cancellationToken
        )
            where TDispatchable : IDispatchableDomainObject
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // ToList takes a copy first, so the loop runs over the events that were pending before
            // ClearDomainEvents runs on the next line.
            var domainEvents = obj.DomainEvents.ToList();
            obj.ClearDomainEvents();

            // Each dispatch is awaited before the next one starts, so events are handled one at a
            // time.
            foreach (var evt in domainEvents)
            {
                await dispatcher.DispatchAsync(evt, cancellationToken)
                                .ConfigureAwait(false);
            }
        }
    }
}
