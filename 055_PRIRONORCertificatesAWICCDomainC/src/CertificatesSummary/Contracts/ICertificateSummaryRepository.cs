using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Contracts
{
    /// <summary> The certificate's summary: statement, optional remarks and comments. </summary>
    public interface ICertificateSummaryRepository : IDataRepositoryBase<CertificateSummary>
    {
    }
}
