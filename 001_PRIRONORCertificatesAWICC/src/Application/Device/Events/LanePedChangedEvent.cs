/*
 * Notification published by SetLanePedCommandHandler with the lane number and that lane's new
 * entry and exit values.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Events
{
    public class LanePedChangedEvent : INotification
    {
        public int LaneNo { get; set; }
        public string Entry { get; set; }
        public string Exit { get; set; }
    }
}
