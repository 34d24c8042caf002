/*
 * Carries the lane number and the new entry and exit PED values for SetLanePedCommandHandler.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Commands
{
    public class SetLanePedCommand : IRequest
    {
        public int LaneNo { get; set; }
        public string Entry { get; set; }
        public string Exit { get; set; }
    }
}
