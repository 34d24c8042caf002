using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Contracts
{
    /// <summary> The dates of the actions performed on the certificate and of the next calibration. </summary>
    public interface IPerformedActionDatesRepository : IDataRepositoryBase<PerformedActionDates>
    {
    }
}
