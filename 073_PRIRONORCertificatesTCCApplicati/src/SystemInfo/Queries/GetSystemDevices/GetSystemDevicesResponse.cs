/*
 * Pairs sensor devices with burette drives, which default to null when omitted.
 */
namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices;

public record GetSystemDevicesResponse(SystemDevicesResponse Sensors, SystemDevicesResponse BuretteDrives = null);
