/*
 * Immutable record whose one required property wraps the secondary device serial-number candidate.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Import.Candidates;

public sealed record CreateImportCandidate
{
    public required SecondaryDevicesCandidate SecondaryDeviceIdsCandidate { get; init; }
}
