using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects.System;

/// <summary>
/// Declares ComponentType.BuretteDrive and "dDrive", the same as BuretteDriveSystemModel, and a
/// limit of 1.
/// </summary>
public sealed class TitratorSystemModel : SystemDeviceBase
{
    public const ComponentType Name = ComponentType.BuretteDrive;
    public const int Limit = 1;

    internal TitratorSystemModel() : base(
        ComponentType.BuretteDrive,
        "dDrive"
    )
    {
    }
}
