/*
 * Describes the burette drive as a SystemDeviceBase with the single model name 'dDrive' and a
 * required count of one; only this assembly can construct it.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

public sealed class BuretteDriveModels : SystemDeviceBase
{
    public const ComponentType Type = ComponentType.BuretteDrive;

    public const int RequiredDevicesCount = 1;

    internal BuretteDriveModels() :
        base(ComponentType.BuretteDrive, "dDrive")
    {
    }
}
