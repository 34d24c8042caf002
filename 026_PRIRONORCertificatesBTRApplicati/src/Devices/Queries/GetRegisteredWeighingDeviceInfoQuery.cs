/*
 * A weighing device info query whose DeviceId may be null, which its handler treats as a request
 * for the primary device.
 */
using PRIRONOR.Certificates.Shared.Application.Certificate.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Queries
{
  public record GetRegisteredWeighingDeviceInfoQuery(DeviceId DeviceId)
    : GetWeighingDeviceInfoQuery;
}
