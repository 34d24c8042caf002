/*
 * Repository that answers queries about stored SEOI tests through the shared data-collection base
 * class, which it builds from a repository factory.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Enities;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.SEOI;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.SEOI.Repositories
{
    internal class SEOITestRepository : AwiccDataCollectionRepositoryBase<SEOITest, SEOITestDataModel, StaticTestId>, ISEOITestRepository
    {
        //CTOR
        public SEOITestRepository(IAwiccRepositoryFactory<ReadOnlyCollection<SEOITest>, ReadOnlyCollection<SEOITestDataModel>> repositoryFactory) : base(repositoryFactory)
        {
        }

        public async Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken)
        {
            // Keeps the tests whose stage name matches and takes the latest CompletedTimestamp. A
            // null collection or a failed read gives null. For example, tests A at 10:00, A at
            // 12:00 and B at 15:00, queried for "A", give 12:00.
            return await GetPropertyValueAsync<DateTimeOffset?>(c =>
                c?.Where(x => x.Id.Stage.Name == certStageName)?.Max(x => x.CompletedTimestamp), cancellationToken)
                .Match(r => r, _ => (DateTimeOffset?)null).ConfigureAwait(false);
        }
    }
}
