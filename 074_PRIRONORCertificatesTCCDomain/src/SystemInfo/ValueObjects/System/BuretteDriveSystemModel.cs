/*
 * Describes the burette drive as a system device with model name "dDrive". SystemSpecifications
 * allows at most Limit (1) per system. The constructor is internal, and TccSecondaryDevices holds
 * the shared instance.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects.System;

public sealed class BuretteDriveSystemModel : SystemDeviceBase
{
    public const ComponentType Name = ComponentType.BuretteDrive;
    public const int Limit = 1;

    internal BuretteDriveSystemModel() : base(
        ComponentType.BuretteDrive,
        "dDrive"
    )
    {
    }
}
