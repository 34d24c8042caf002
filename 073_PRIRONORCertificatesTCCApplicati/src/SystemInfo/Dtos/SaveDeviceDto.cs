/*
 * Immutable record for one element of ChangeDevicesCommand.Devices: device id, ComponentType,
 * serial number and model name.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;

public record SaveDeviceDto(long DeviceId, ComponentType ComponentType, string SerialNumber, string ModelName);
