/*
 * Immutable record pairing a plain-string serial number and component type with editable device
 * details.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;

public sealed record CompletedDeviceCandidate(
    string SerialNumber,
    ComponentType ComponentType,
    DeviceEditableDetailsCandidate Details);
