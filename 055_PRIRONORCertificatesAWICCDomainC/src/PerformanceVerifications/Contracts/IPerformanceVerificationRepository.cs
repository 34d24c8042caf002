/*
 * Repository for the PerformanceVerification aggregate, adding a query for its test date. The date
 * is nullable, so callers must handle its absence.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Contracts
{
    public interface IPerformanceVerificationRepository : IDataRepositoryBase<PerformanceVerification>
    {
        Task<DateTimeOffset?> GetTestDateAsync(CancellationToken cancellationToken);
    }
}
