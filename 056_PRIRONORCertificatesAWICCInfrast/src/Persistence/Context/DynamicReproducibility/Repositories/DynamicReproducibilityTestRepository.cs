/*
 * Serves the dynamic reproducibility tests kept on a certificate through a repository base class
 * keyed by CertificateTestId. Each read passes a projection over the stored test collection to the
 * base GetPropertyValueAsync and returns its result. The factory given to the constructor is typed
 * on read-only collections of domain tests and of test data models.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicReproducibility.Repositories
{
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
    using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicReproducibility;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using PRIRONOR.Certificates.Shared.Repositories;

    internal class DynamicReproducibilityTestRepository :
        AwiccDataCollectionRepositoryBase<DynamicReproducibilityTest, DynamicReproducibilityTestDataModel, CertificateTestId>,
        IDynamicReproducibilityTestRepository,
        IDynamicReproducibilityTestReadModelRepository
    {
        public DynamicReproducibilityTestRepository(IAwiccRepositoryFactory<ReadOnlyCollection<DynamicReproducibilityTest>, ReadOnlyCollection<DynamicReproducibilityTestDataModel>> repositoryFactory) : base(repositoryFactory)
        {
        }

        public async Task<Result<IEnumerable<KeyValuePair<string, string>>, IValidationState>> GetPerformedDynamicReproducibilityArticlesIdsAsync(CancellationToken cancellationToken)
        {
            // Results come back as a sequence of pairs, not a dictionary, so one article id can
            // appear once for each test stored under it, for example once for each stage.
            return await base.GetPropertyValueAsync(c => c.Select(x => new KeyValuePair<string, string>(x.Id.ArticleId, x.Id.Stage.Name)), cancellationToken).ConfigureAwait(false);
        }

        public async Task<Result<IEnumerable<KeyValuePair<string, int>>, IValidationState>> GetConveyorsFroPerformedDynamicTests(CancellationToken cancellationToken)
        {
            // Each test becomes one pair of its article id and conveyor number, so an article with
            // two stored tests gives two pairs.
            return await base.GetPropertyValueAsync(c => c.Select(x => new KeyValuePair<string, int>(x.Id.ArticleId, x.Id.ConveyorNumber)), cancellationToken).ConfigureAwait(false);
        }

        public async Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken)
        {
            // Keeps only tests whose stage name equals certStageName and takes the greatest
            // CompletedTimestamp; for example, timestamps 10:00 and 12:00 on that stage give
            // 12:00. A null collection gives null through the ?. operator, and Match turns a
            // failed result into null instead of passing on the error.
            return await GetPropertyValueAsync(c => c?.Where(x => x.Id.Stage.Name == certStageName).Max(x => x.CompletedTimestamp), cancellationToken).Match(r => r, _ => (DateTimeOffset?)null).ConfigureAwait(false);
        }
    }
}
