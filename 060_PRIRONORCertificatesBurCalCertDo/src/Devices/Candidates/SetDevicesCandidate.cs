/*
 * Immutable record holding device candidates; record equality compares the collection by
 * reference, not item by item.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;

public sealed record SetDevicesCandidate(IReadOnlyCollection<DeviceCandidate> Devices);
