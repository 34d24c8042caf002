/*
 * Updates the entry and exit PED values of one stored lane when a lane PED change event arrives.
 * The lane is looked up by its number in the AWICC context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Device.Events;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.Device
{
    public class LanePedChangedEventHandler : INotificationHandler<LanePedChangedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;

        public LanePedChangedEventHandler(IAWICCContextResolver ctxResolver)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
        }
        
        public Task Handle(LanePedChangedEvent notification, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();

            // Find looks the lane up by key using the event's lane number. An unknown number
            // returns null, and the event is then ignored without error.
            var lane = ctx.LaneSet.Find(notification.LaneNo);

            if (lane == null)
            {
                return Task.CompletedTask;
            }

            // Both values are replaced together and only staged on the context, not saved here.
            lane.PEDEntry = notification.Entry;
            lane.PEDExit = notification.Exit;

            return Task.CompletedTask;
        }
    }
}
