/*
 * Queues application events and publishes them through MediatR's mediator, either every queued
 * event in the order it was added or a single event straight away.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Events
{
    public class ApplicationEventDispatcher : IApplicationEventDispatcher
    {
        private readonly Collection<IApplicationEvent> applicationEvents = new Collection<IApplicationEvent>();
        private readonly IMediator _mediator;

        public ApplicationEventDispatcher(IMediator mediator)
        {
            _mediator = mediator;
        }

        public void AddApplicationEvent(IApplicationEvent applicationEvent)
        {
            applicationEvents.Add(applicationEvent);
        }

        public void RemoveApplicationEvent(IApplicationEvent applicationEvent)
        {
            applicationEvents.Remove(applicationEvent);
        }

        public void ClearEvents()
        {
            applicationEvents.Clear();
        }

        /// <summary>
        /// Publishes each queued event in turn and awaits it before the next one, then empties the
        /// queue. If a publish throws, the clear is skipped and every event stays queued. Handlers
        /// must not add or remove events during this loop, because changing the collection while it
        /// is enumerated throws.
        /// </summary>
        public async Task DispatchEvents()
        {
            foreach(var @event in applicationEvents)
            {
                await _mediator.Publish(@event).ConfigureAwait(false);
            }

            ClearEvents();
        }

        /// <summary>
        /// Publishes at once and does not touch the queue.
        /// </summary>
        public async Task Dispatch(IApplicationEvent applicationEvent)
        {
            await _mediator.Publish(applicationEvent).ConfigureAwait(false);
        }

    }
}
