/*
 * Converts a device record from the external device service into the application's DeviceDto by
 * copying its identity, model, software and location fields in the order the DTO constructor takes
 * them. Only the one-argument Map is usable: a null source gives null, and the overload that maps
 * onto an existing DTO always throws NotSupportedException.
 */
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.External.Devices.Mappings
{
    public class ArmDeviceToDeviceDtoMapper : ITypeMapper<Device, DeviceDto>
    {
        public DeviceDto Map(Device source)
        {
            if (source == null) return null;

            DeviceDto destination = new DeviceDto(
                source.Id,
                source.ModelName,
                source.SerialNumber,
                source.AssetNumber,
                source.Manufacturer,
                source.SoftwareVersion,
                source.Building,
                source.Floor,
                source.Room
                );

            return destination;
        }

        public DeviceDto Map(Device source, DeviceDto initial)
        {
            throw new System.NotSupportedException();
        }
    }
}
