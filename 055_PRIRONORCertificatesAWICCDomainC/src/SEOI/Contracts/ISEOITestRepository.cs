/*
 * Repository for SEOITest aggregates keyed by StaticTestId, adding the latest test date for a
 * named certificate stage. The date is nullable, so callers must handle its absence.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts
{
    public interface ISEOITestRepository : IDataCollectionRepositoryBase<SEOITest, StaticTestId>
    {
        Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken);
    }
}
