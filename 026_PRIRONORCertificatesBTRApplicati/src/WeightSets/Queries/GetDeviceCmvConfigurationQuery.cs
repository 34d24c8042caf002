/*
 * Shared CMV configuration query narrowed to the device named by DeviceId.
 */
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.WeightSets.Queries
{
    public record GetDeviceCmvConfigurationQuery : GetCmvConfigurationQuery
    {
        public DeviceId DeviceId { get; init; }
    }
}
