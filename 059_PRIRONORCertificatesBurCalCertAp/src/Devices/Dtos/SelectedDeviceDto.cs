/*
 * Pairs a device's plain string serial number with its ComponentType in a single immutable record.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;

public record SelectedDeviceDto(string SerialNumber, ComponentType ComponentType);
