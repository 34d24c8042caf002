/*
 * Describes the dSens as a system device with model name "dSens M143". SystemSpecifications allows
 * at most Limit (2) per system. TccSecondaryDevices holds the shared instance.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects.System;

public sealed class DSensSystemModel : SystemDeviceBase
{
    public const ComponentType Name = ComponentType.DSens;
    public const int Limit = 2;

    internal DSensSystemModel() : base(
        ComponentType.DSens,
        "dSens M143"
    )
    {
    }
}
