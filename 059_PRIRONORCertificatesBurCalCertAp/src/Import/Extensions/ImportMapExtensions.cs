/*
 * Converts both a user's UpdateImportCommand and a stored ImportDataSnapshot into the same
 * UpdateImportConfigurationCandidate, so either source reaches the domain in one shape. Each
 * mapping first null-checks its input, then copies three values. The reference burette flag is
 * renamed to CanImportCertificateValues, and CertificateId becomes ImportCertificateId.
 */
using PRIRONOR.Certificates.BurCalCert.Application.Import.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.Import.StateManagment;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Extensions;

public static class ImportMapExtensions
{
    public static UpdateImportConfigurationCandidate ToCandidate(this UpdateImportCommand command) =>
        command.ThrowIfNull()
            .Pipe(command => new UpdateImportConfigurationCandidate
            {
                CanImportCertificateValues = command.CanImportReferenceBuretteValues,
                IsBalanceConnected = command.IsBalanceConnected,
                ImportCertificateId = command.CertificateId
            });

    /// <summary>
    /// The lambda parameter is named command but holds the snapshot; the property mapping is
    /// identical to the command overload.
    /// </summary>
    public static UpdateImportConfigurationCandidate ToCandidate(this ImportDataSnapshot obj) =>
        obj.ThrowIfNull()
            .Pipe(command => new UpdateImportConfigurationCandidate
            {
                CanImportCertificateValues = command.CanImportReferenceBuretteValues,
                IsBalanceConnected = command.IsBalanceConnected,
                ImportCertificateId = command.CertificateId
            });
}
