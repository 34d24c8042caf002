/*
 * MediatR notification that carries an AwDeviceInfo snapshot of a device.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Events
{
    public class AwDeviceCreatedEvent : INotification
    {
        public AwDeviceInfo Device { get; set; }
    }
}
