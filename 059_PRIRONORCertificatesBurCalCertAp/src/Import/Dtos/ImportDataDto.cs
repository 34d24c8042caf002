/*
 * Combines balance connection state, permission to import reference burette values, and the
 * certificate list.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Dtos;
public record ImportDataDto(
    bool IsBalanceConnected,
    bool CanImportReferenceBuretteValues,
    ImportCertificatesDto Certificates);
