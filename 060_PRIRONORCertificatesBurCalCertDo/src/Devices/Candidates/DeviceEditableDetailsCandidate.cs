/*
 * Immutable record holding three nullable text details, any of which may be absent.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;

public sealed record DeviceEditableDetailsCandidate
	(string? Model, string? AssetNumber, string? Manufacturer);
