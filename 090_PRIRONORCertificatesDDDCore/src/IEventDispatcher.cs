/*
 * Declares a dispatcher with two paths. Events collected through Add, Remove and Clear are sent by
 * DispatchEventsAsync, while Dispatch and DispatchAsync take one event each.
 */
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core
{
    public interface IEventDispatcher<TEvent> where TEvent : INotification
    {
        /// <summary>
        /// The params array lets callers pass one event, several events or an existing array.
        /// </summary>
        void AddEventToDispatch(params TEvent[] evts);

        void RemoveEventToDispatch(params TEvent[] evts);

        void ClearEventsToDispatch();

        Task DispatchEventsAsync(CancellationToken cancellationToken);

        void Dispatch(TEvent evt);

        Task DispatchAsync(TEvent evt, CancellationToken cancellationToken);

        bool SuppressEvents { get; set; }

    }
}
