/*
 * Declares two asynchronous steps on an imported certificate id for one certificate stage: one
 * checks the test setups and one loads them. Both return AccTestSetups.
 */
using PRIRONOR.Certificates.Shared.Enums;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Services.AccImport
{
    public interface IAccImportService
    {
        Task<AccTestSetups> CheckTestSetups(string accCertificateId, CertificateStage certificateStage, CancellationToken cancellationToken);
        Task<AccTestSetups> LoadTestSetups(string accCertificateId, CertificateStage certificateStage, CancellationToken cancellationToken);
    }
}
