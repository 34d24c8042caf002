/*
 * Publishes domain events through MediatR in blocking and asynchronous forms. A settable flag
 * turns every publish into a no-op. The blocking methods wait on the asynchronous path with no
 * cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Impl
{
    public class DomainEventDispatcher : IDomainEventDispatcher
    {
        private readonly IMediator _mediator;

        public DomainEventDispatcher(IMediator mediator)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        public void DispatchNotification(INotification domainEvent)
        {
            // Goes through the generic DispatchAsync with TEvent inferred as INotification, so
            // SuppressEvents applies here the same way.
            DispatchAsync(domainEvent, CancellationToken.None).GetAwaiter().GetResult();
        }

        public Task DispatchNotificationAsync(INotification domainEvent, CancellationToken cancellationToken)
        {
            if (SuppressEvents)
            {
                return Task.CompletedTask;
            }

            return _mediator.Publish(domainEvent, cancellationToken);
        }

        public void Dispatch<TEvent>(TEvent domainEvent) where TEvent : INotification
        {
            DispatchAsync(domainEvent, CancellationToken.None).GetAwaiter().GetResult();
        }

        public Task DispatchAsync<TEvent>(TEvent domainEvent, CancellationToken cancellationToken) where TEvent : INotification
        {
            if (SuppressEvents)
            {
                return Task.CompletedTask;
            }

            return _mediator.Publish(domainEvent, cancellationToken);
        }

        /// <summary>
        /// Read on every dispatch call; while true, each method returns a completed task without
        /// publishing.
        /// </summary>
        public bool SuppressEvents { get; set; }
    }
}
