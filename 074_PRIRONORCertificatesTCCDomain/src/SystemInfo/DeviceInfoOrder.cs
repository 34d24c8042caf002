/*
 * Gives each component type a sort rank: titrator 0, burette drive 1, dSens 2, and any other type
 * int.MaxValue, which sorts it last.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo;

public static class DeviceInfoOrder
{
    public static int GetValue(ComponentType componentType)
    {
        return componentType switch
        {
            ComponentType.Titrator => 0,
            ComponentType.BuretteDrive => 1,
            ComponentType.DSens => 2,
            _ => int.MaxValue,
        };
    }
}
