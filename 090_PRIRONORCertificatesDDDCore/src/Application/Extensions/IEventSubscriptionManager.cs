/*
 * Declares how an object registers asynchronous callbacks for MediatR notifications, optionally
 * filtered by a predicate, waits for one matching notification, and removes its registrations.
 * Registrations are looked up by notification type and by subscriber instance, so unsubscribing
 * needs the same object that was passed when subscribing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Application.Extensions
{
    /// <summary>
    /// Interface for initiating subscribers to certain notification types.
    /// </summary>
    public interface IEventSubscriptionManager
    {
        void SubscribeNotification(object subscriber, Type notificationType, Func<INotification, CancellationToken, Task> onEvent, Func<INotification, CancellationToken, bool> predicate = null);

        void Subscribe<TEvent>(object subscriber, Func<TEvent, CancellationToken, Task> onEvent, Func<TEvent, CancellationToken, bool> predicate = null) where TEvent : INotification;
        
        /// <summary>
        /// Completes with the first TEvent that passes the predicate; cancelling the token ends the
        /// wait with an exception instead.
        /// </summary>
        Task<TEvent> WaitEvent<TEvent>(Func<TEvent, CancellationToken, bool> predicate = null, CancellationToken cancellationToken = default) where TEvent : INotification;

        bool Unsubscribe<TEvent>(object subscriber);
        
        bool UnsubscribeAllSubscriptions(object subscriber);
    }
}
