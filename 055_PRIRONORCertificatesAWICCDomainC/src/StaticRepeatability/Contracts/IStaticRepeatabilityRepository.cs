/*
 * Repository for StaticRepeatabilityTest aggregates keyed by their own StaticRepeatabilityTestId,
 * adding the latest test date for a named certificate stage. The date is nullable, so callers must
 * handle its absence.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts
{
    public interface IStaticRepeatabilityRepository : IDataCollectionRepositoryBase<StaticRepeatabilityTest, StaticRepeatabilityTestId>
    {
        Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken);
    }
}
