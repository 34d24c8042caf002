/*
 * Describes a burette device by reusing the system-device fields and adding a display volume.
 */
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos
{
    /// <summary>
    /// Every parameter except DisplayVolume is passed unchanged to the SystemDeviceInfo base
    /// constructor; DisplayVolume is a plain string.
    /// </summary>
    public record BuretteDeviceInfo(Lockable<string> SerialNumber, Lockable<string> Model, Lockable<string> AssetNumber, Lockable<string> Manufacturer, string DisplayVolume, ComponentType ComponentType)
        : SystemDeviceInfo(SerialNumber, Model, AssetNumber, Manufacturer, ComponentType);
}
