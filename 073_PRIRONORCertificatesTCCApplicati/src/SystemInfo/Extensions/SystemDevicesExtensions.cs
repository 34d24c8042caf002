using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Extensions;

/// <summary>
/// Extension methods for SystemDevices queries.
/// </summary>
public static class SystemDevicesExtensions
{
  /// <summary>
  /// Gets all the system devices that are buret drives.
  /// </summary>
  /// <param name="devices">Devices tho filter.</param>
  /// <returns>A filtered list of the devices.</returns>
  public static IEnumerable<SystemDevice> GetBuretteDrives(this IEnumerable<SystemDevice> devices)
  {
    // The filter is lazy, so the source is read again on every enumeration.
    return devices.Where(d => d.SystemModel.ComponentType == ComponentType.BuretteDrive);
  }

  /// <summary>
  /// Gets all the system devices that are D-Senses.
  /// </summary>
  /// <param name="devices">Devices tho filter.</param>
  /// <returns>A filtered list of the devices.</returns>
  public static IEnumerable<SystemDevice> GetDSenses(this IEnumerable<SystemDevice> devices)
  {
    // Matches only devices whose component type is exactly DSens; devices of other types are left
    // out.
    return devices.Where(d => d.SystemModel.ComponentType == ComponentType.DSens);
  }

  /// <summary>
  /// Gets the ids of the system devices that are buret drives.
  /// </summary>
  /// <param name="devices">Devices to filter.</param>
  /// <returns>A subset of the specified devices ids.</returns>
  public static IReadOnlyCollection<DeviceId> 
    GetBuretteDriveIds(this IEnumerable<SystemDevice> devices)
  {
    // The ids are read out immediately, so the result does not change if the source changes later.
    // It keeps the source order and any duplicates.
    return devices.GetBuretteDrives().Select(d => d.DeviceId).ToReadOnlyCollection();
  }

  /// <summary>
  /// Gets the ids of the system devices that are D-Senses.
  /// </summary>
  /// <param name="devices">Devices to filter.</param>
  /// <returns>A subset of the specified devices ids.</returns>
  public static IReadOnlyCollection<DeviceId>
    GetDSensIds(this IEnumerable<SystemDevice> devices)
  {
    // Same as GetBuretteDriveIds, but for D-Sense devices; an empty source gives an empty
    // collection.
    return devices.GetDSenses().Select(d => d.DeviceId).ToReadOnlyCollection();
  }
}
