using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects.System;

/// <summary>
/// Titrator model, matching the EVA models a certificate accepts, and a limit of 1.
/// </summary>
public sealed class TitratorSystemModel : SystemDeviceBase
{
    public const ComponentType Name = ComponentType.Titrator;
    public const int Limit = 1;

    internal TitratorSystemModel() : base(
        ComponentType.Titrator,
        "EVA V1", "EVA V3", "EVA V1 Base", "EVA V3 Base", "EVA C1", "EVA C3", "EVA C1 Base", "EVA C3 Base"
    )
    {
    }
}
