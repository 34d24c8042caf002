/*
 * Immutable record wrapping a required read-only collection of device serial numbers.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Import.Candidates;

public sealed record SecondaryDevicesCandidate
{
    /// <summary>
    /// Nothing here rejects an empty collection or duplicate serial numbers.
    /// </summary>
    public required IReadOnlyCollection<DeviceSerialNumber> Ids { get; init; }
}
