/*
 * A device location query that adds the id of the device the location is requested for.
 */
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Queries
{
  public record GetRegisteredDeviceLocationQuery : GetDeviceLocationQuery
  {
    public DeviceId DeviceId { get; init; }
  }
}
