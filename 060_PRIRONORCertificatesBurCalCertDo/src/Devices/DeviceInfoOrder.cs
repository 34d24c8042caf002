/*
 * Maps a component type to a sort rank: Titrator 0, BuretteDrive 1, Burette 2, and any other type
 * int.MaxValue, so it sorts last.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices;

public static class DeviceInfoOrder
{
    public static int GetValue(ComponentType componentType) => componentType switch
    {
        ComponentType.Titrator => 0,
        ComponentType.BuretteDrive => 1,
        ComponentType.Burette => 2,
        _ => int.MaxValue
    };
}
