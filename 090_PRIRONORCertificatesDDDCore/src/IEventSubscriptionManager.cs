/*
 * Declares subscription to events derived from TEventBase, keyed by the subscriber object that
 * Unsubscribe and UnsubscribeAllSubscriptions take back.
 */
using MediatR;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core
{
    public interface IEventSubscriptionManager<TEventBase> where TEventBase : INotification
    {
        /// <summary>
        /// When predicate is null, the optional filter is omitted.
        /// </summary>
        void Subscribe<T>(object subscriber, Func<T, CancellationToken, Task> onEvent, Func<T, CancellationToken, bool>? predicate = null) where T : TEventBase;

        /// <summary>
        /// Returns a task typed to the awaited event; the predicate is optional.
        /// </summary>
        Task<T> WaitEvent<T>(Func<T, CancellationToken, bool>? predicate = null, CancellationToken cancellationToken = default) where T : TEventBase;

        bool Unsubscribe<T>(object subscriber) where T : TEventBase;

        bool UnsubscribeAllSubscriptions(object subscriber);
    }
}
