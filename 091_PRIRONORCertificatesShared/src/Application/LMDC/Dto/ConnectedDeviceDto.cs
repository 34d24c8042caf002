/*
 * Immutable record holding five strings that identify a device and its unit.
 */
namespace PRIRONOR.Certificates.Shared.Application.LMDC.Dto;

public record ConnectedDeviceDto(string DeviceHashcode, string SerialNumber, string Manufacturer, string ModelName, string UnitOfMeasure);
