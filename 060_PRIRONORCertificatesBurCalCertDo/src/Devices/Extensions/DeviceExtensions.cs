/*
 * Projects the two device kinds, DSM devices and manually entered devices, into one
 * DeviceReadModel shape, and offers helpers over collections of those read models. The helpers
 * take serial numbers or filter by component type. Both filters share FilterBy, so they reject a
 * null collection in the same way.
 */
using System.Collections.Generic;
using System.Linq;

using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Extensions;

public static class DeviceExtensions
{
  /// <summary>
  /// DSM devices map with CanBeEdited false; model, asset number and manufacturer come from
  /// Details, and the location is copied from the device.
  /// </summary>
  public static DeviceReadModel ToReadModel(this DsmDevice device)
  {
    return new DeviceReadModel
    {
      SerialNumber = device.Id.SerialNumber,
      ComponentType = device.ComponentType,
      Model = device.Details.Model,
      AssetNumber = device.Details.AssetNumber,
      Manufacturer = device.Details.Manufacturer,
      Location = device.Location,
      CanBeEdited = false
    };
  }

  /// <summary>
  /// Manually entered devices map with CanBeEdited true and a null Location, because this mapping
  /// supplies no location. Model, asset number and manufacturer are read directly from the device.
  /// </summary>
  public static DeviceReadModel ToReadModel(this ManuallyEnteredDevice device)
  {
    return new DeviceReadModel
    {
      SerialNumber = device.Id.SerialNumber,
      ComponentType = device.ComponentType,
      Model = device.Model,
      AssetNumber = device.AssetNumber,
      Manufacturer = device.Manufacturer,
      Location = null,
      CanBeEdited = true
    };
  }

  /// <summary>
  /// Yields one serial number per read model, so duplicates in the input stay duplicated; a null
  /// collection throws, and an empty one gives an empty result.
  /// </summary>
  public static IReadOnlyCollection<DeviceSerialNumber> ToSerialNumberCollection(this IReadOnlyCollection<DeviceReadModel> devices)
  {
    devices.ThrowIfNull(nameof(devices));
    return devices.Select(d => d.SerialNumber).ToReadOnlyCollection();
  }

  public static IReadOnlyCollection<DeviceReadModel> GetBuretteDrives(this IReadOnlyCollection<DeviceReadModel> devices)
  {
    return devices.FilterBy(ComponentType.BuretteDrive);
  }

  public static IReadOnlyCollection<DeviceReadModel> GetTitrators(this IReadOnlyCollection<DeviceReadModel> devices)
  {
    return devices.FilterBy(ComponentType.Titrator);
  }

  /// <summary>
  /// Keeps only read models whose ComponentType equals the given type; for example, GetTitrators on
  /// a list of two burette drives returns an empty collection.
  /// </summary>
  private static IReadOnlyCollection<DeviceReadModel> FilterBy(this IReadOnlyCollection<DeviceReadModel> devices, ComponentType type)
  {
    devices.ThrowIfNull(nameof(devices));
    return devices.Where(d => d.ComponentType == type).ToReadOnlyCollection();
  }
}
