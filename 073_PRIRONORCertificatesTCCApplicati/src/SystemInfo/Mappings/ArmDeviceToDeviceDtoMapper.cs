/*
 * Converts an ARM service device into the application's device DTO by copying each field across
 * one to one, with the source system name becoming the DTO's system tag. Only the single-argument
 * overload produces a result; mapping onto an existing DTO throws instead of merging.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Mappings;

/// <summary>
/// Maps an ARM service <see cref="Device" /> to a <see cref="DeviceDto" />.
/// </summary>
public class ArmDeviceToDeviceDtoMapper : ITypeMapper<Device, DeviceDto>
{
  #region ITypeMapper<Device,DeviceDto> Members

  /// <inheritdoc />
  public DeviceDto? Map(Device source)
  {
    // A null source gives a null result rather than an exception.
    if (source is null)
    {
      return default;
    }

    return new DeviceDto(source.Id,
                         source.SystemName,
                         source.ModelName,
                         source.SerialNumber,
                         source.AssetNumber,
                         source.Manufacturer,
                         source.SoftwareVersion,
                         source.Building,
                         source.Floor,
                         source.Room);
  }

  /// <inheritdoc />
  public DeviceDto? Map(Device source, DeviceDto? initial)
  {
    throw new NotSupportedException();
  }

  #endregion ITypeMapper<Device,DeviceDto> Members
}
