/*
 * Bundles the certificate import summaries with the id of the selected certificate, so both travel
 * together as one result.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Dtos;
/// <summary>
/// The selected id is held as Lockable&lt;string&gt;, not a plain string.
/// </summary>
public record ImportCertificatesDto(
    IReadOnlyCollection<CertificateImportSummary> Certificates,
    Lockable<string> SelectedCertificateId);
