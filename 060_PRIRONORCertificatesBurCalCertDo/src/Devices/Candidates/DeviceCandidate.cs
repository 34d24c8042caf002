/*
 * Immutable record grouping a device's serial number, component type and optional data, compared
 * by value like any record.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.Candidates;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;

/// <summary>
/// DeviceId may be null, and SoftwareVersion, EditableData and Location default to null when
/// omitted.
/// </summary>
public sealed record DeviceCandidate(
	long? DeviceId,
	string SerialNumber,
	ComponentType ComponentType,
	string? SoftwareVersion = null,
	DeviceEditableDetailsCandidate? EditableData = null,
	DeviceLocationCandidate? Location = null
);
