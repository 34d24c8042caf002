/*
 * Describes the titrator component with two model names, 'EVA V1' and 'EVA V3', and a required
 * count of one.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

public sealed class TitratorModels : SystemDeviceBase
{
    public const ComponentType Type = ComponentType.Titrator;

    public const int RequiredDevicesCount = 1;
    public TitratorModels() : base(ComponentType.Titrator, "EVA V1", "EVA V3")
    {
    }
}
