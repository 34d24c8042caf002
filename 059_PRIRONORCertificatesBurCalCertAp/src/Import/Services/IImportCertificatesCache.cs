/*
 * Declares two cancellable reads of certificate import summaries over CertificateDataModel: one
 * looked up by its string certificate id and one returning the whole collection. Each read yields
 * either the data or an IValidationState failure.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Services
{
    public interface IImportCertificatesCache
    {
        Task<Result<CertificateImportSummary<CertificateDataModel>, IValidationState>> GetByCertificateId(
            string certificateId,
            CancellationToken cancellationToken);

        Task<Result<IReadOnlyCollection<CertificateImportSummary<CertificateDataModel>>, IValidationState>>
            GetCertificates(
                CancellationToken cancellationToken);
    }
}
