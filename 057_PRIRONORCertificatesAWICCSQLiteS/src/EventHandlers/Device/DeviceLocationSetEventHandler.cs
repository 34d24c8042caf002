/*
 * Copies the building, floor and room from a location event onto the stored device in the AWICC
 * context. It does nothing when no device exists yet.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Events;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.Device
{
    public class DeviceLocationSetEventHandler: INotificationHandler<DeviceLocationSetEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;

        public DeviceLocationSetEventHandler(IAWICCContextResolver ctxResolver)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
        }
        
        public Task Handle(DeviceLocationSetEvent notification, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();

            // Only the first device returned is updated; any other device keeps its old location.
            var device = ctx.DeviceSet.FirstOrDefault();

            if (device == null)
            {
                return Task.CompletedTask;
            }

            // The fields are overwritten exactly as given, so null values in the event clear the
            // stored location. The change is only staged on the context, not saved here.
            device.LocBuilding = notification.Building;
            device.LocFloor = notification.Floor;
            device.LocRoom = notification.Room;

            return Task.CompletedTask;
        }
    }
}
