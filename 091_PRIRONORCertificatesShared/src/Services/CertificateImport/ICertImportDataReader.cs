/*
 * Declares a reader that builds one import summary, of a type derived from
 * CertificateImportSummary, from a certificate repository entry.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Services.CertsRepository;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Services.CertificateImport
{
    public interface ICertImportDataReader<TCertImportSummary> where TCertImportSummary : CertificateImportSummary
    {
        /// <summary>
        /// Returns the summary itself, not wrapped in a Result.
        /// </summary>
        Task<TCertImportSummary> CreateCertSummary(
            CertificateRepoInfo certificateRepoInfo,
            CancellationToken cancellationToken);
    }
}
