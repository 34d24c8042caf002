using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects.System;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;

/// <summary>
/// How many devices of each kind the system screen lets a titrator system hold: sensors, and
/// piston (burette) drives; the system model's own limits.
/// </summary>
public static class TitratorDevicesOrder
{
    public const int SensorDevice = DSensSystemModel.Limit;

    public const int PistonDevice = BuretteDriveSystemModel.Limit;
}
