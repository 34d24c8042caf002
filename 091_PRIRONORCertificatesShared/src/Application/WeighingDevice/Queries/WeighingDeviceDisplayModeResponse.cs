/*
 * A response record that pairs the device display mode with a high-resolution value, which may be
 * null, each wrapped in Lockable and marked Required.
 */
namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

using System.ComponentModel.DataAnnotations;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Types;

public record WeighingDeviceDisplayModeResponse
{
    [Required]
    public Lockable<DeviceDisplayMode> DisplayMode { get; init; }

    [Required]
    public Lockable<RangedNumeric?> HighResolutionValue { get; init; }
}
