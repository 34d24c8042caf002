/*
 * Request for one conveyor, chosen by ConveyorId and answered as a ConveyorInfo with its
 * instrument type and ranges.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Queries
{
    public  class GetConveyorQuery : IRequest<ConveyorInfo>
    {
        public ConveyorId ConveyorId { get; set; }
    }
}
