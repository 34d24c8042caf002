/*
 * Shared selected-weight-sets query narrowed to one device by adding its DeviceId.
 */
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.WeightSets.Queries
{
    public record GetDeviceSelectedWeightSetsQuery : GetSelectedWeightSetsQuery
    {
        public DeviceId DeviceId { get; init; }
    }
}
