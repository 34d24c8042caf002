/*
 * Holds the maximum field lengths for device details and for location details. The two groups are
 * combined into one section config, and each has default limits.
 */
namespace NorreRo.Common.Application.Titrators.Devices.Dtos;

public sealed record DeviceInfoSectionConfig(DeviceConfig DeviceConfig, DeviceLocationConfig LocationConfig)
{
    /// <summary>
    /// This is an expression-bodied property, so every read builds a new instance. Records compare
    /// by value, so these instances are still equal.
    /// </summary>
    public static DeviceInfoSectionConfig Default => new(DeviceConfig.Default, DeviceLocationConfig.Default);
}

public sealed record DeviceConfig(int ModelNameMaxLength, int AssetNumberMaxLength, int ManufacturerMaxLength)
{
    /// <summary>
    /// Default limits are model 40, asset number 40 and manufacturer 30.
    /// </summary>
    public static DeviceConfig Default => new(40, 40, 30);
}

public sealed record DeviceLocationConfig(int BuildingMaxLength, int FloorMaxLength, int RoomMaxLength)
{
    public static DeviceLocationConfig Default => new(20, 10, 10);
}
