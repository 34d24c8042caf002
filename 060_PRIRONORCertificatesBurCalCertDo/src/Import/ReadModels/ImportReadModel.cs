/*
 * Immutable record exposing three required import values: balance-connected and certificate-value
 * import flags, plus the import certificate identifier string.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Import.ReadModels;

public sealed record ImportReadModel
{
    public required bool IsBalanceConnected { get; init; }
    public required bool CanImportCertificateValues { get; init; }
    public required string ImportCertificateId { get; init; }
}
