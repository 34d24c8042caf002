/*
 * Init-only settings for a weighing-device selection screen: a lockable device type, a selection
 * mode and a limit.
 */
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.CommonUi.Screens.SelectWeighingDevices;

public record SelectWeighingDevicesOptions
{
    /// <summary>
    /// Builds a fresh all-default instance on every access.
    /// </summary>
    public static SelectWeighingDevicesOptions Empty => new SelectWeighingDevicesOptions();

    public Lockable<DeviceType?> DeviceType { get; init; }
    public WeighingDevicesSelectionMode SelectionMode { get; init; }
    public int SelectionLimit { get; init; }
}
