/*
 * Parameterless request and its DeviceRange result, which describes one range of the device. The
 * handler fills Readability from DValue, E from EValue and HighResReadability from HighResDValue.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Queries
{
    public class GetDeviceFinestRangeQuery : IRequest<DeviceRange>
    {
    }

    public class DeviceRange
    {
        public RangeId RangeId  { get; set; }
        public decimal Capacity{ get; set; }
        public decimal Readability{ get; set; }
        public decimal? E{ get; set; }
        public decimal? HighResReadability{ get; set; }
    }
}
