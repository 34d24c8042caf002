/*
 * Immutable record holding a device's Id, model and serial number.
 */
namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;

public record DeviceResponse(long Id, string Model, string SerialNumber);
