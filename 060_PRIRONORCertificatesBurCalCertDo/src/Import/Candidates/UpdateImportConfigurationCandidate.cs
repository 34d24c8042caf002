/*
 * Immutable record of three required settings, two flags and a certificate identifier string, with
 * the same names and types as the import read model.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Import.Candidates;

public sealed record UpdateImportConfigurationCandidate
{
    public required bool IsBalanceConnected { get; init; }
    public required bool CanImportCertificateValues { get; init; }
    public required string ImportCertificateId { get; init; }
}
