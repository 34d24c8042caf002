using System.Linq;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;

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
        EvaDevice.VolumetricModelNames.Concat(EvaDevice.CoulometricModelNames).ToArray()
    )
    {
    }
}
