/*
 * Repository for static repeatability test aggregates that answers one query: the latest
 * completion timestamp among tests in a named certification stage. The base repository, built from
 * the injected factory, handles storage and mapping between the aggregate and its data model. This
 * class supplies only the projection and turns a failed lookup into null.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.StaticRepeatability;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.StaticRepeatability.Repositories
{
    internal class StaticRepeatabilityRepository :
        AwiccDataCollectionRepositoryBase<
            Domain.Context.StaticRepeatability.Aggregates.StaticRepeatabilityTest,
            StaticRepeatabilityTestDataModel,
            StaticRepeatabilityTestId>,
        IStaticRepeatabilityRepository
    {
        public StaticRepeatabilityRepository(
            IAwiccRepositoryFactory<
                ReadOnlyCollection<Domain.Context.StaticRepeatability.Aggregates.StaticRepeatabilityTest>,
                ReadOnlyCollection<StaticRepeatabilityTestDataModel>> repositoryFactory)
            : base(repositoryFactory) { }

        public async Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken)
        {
            // The projection keeps tests whose id stage name equals certStageName and takes the
            // largest CompletedTimestamp. The null-conditional operators yield null when the
            // collection is null, and Match discards the failure message so that a failed lookup
            // also returns null.
            return await GetPropertyValueAsync(c => c?.Where(x => x.Id.Stage.Name == certStageName)?.Max(x => x.CompletedTimestamp), cancellationToken)
                .Match(r => r, msg => null)
                .ConfigureAwait(false);
        }
    }
}
