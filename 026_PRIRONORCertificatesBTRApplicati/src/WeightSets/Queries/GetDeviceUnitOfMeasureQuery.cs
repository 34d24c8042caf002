/*
 * Positional record that narrows the shared unit-of-measure query to the device given in DeviceId.
 */
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.WeightSets.Queries
{
    public record GetDeviceUnitOfMeasureQuery(DeviceId DeviceId) : GetWeighingDeviceUnitOfMeasureQuery
    {
       
    }
}
