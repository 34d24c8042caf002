/*
 * Provides the dynamic eccentricity test repository on the shared data-collection base, keyed by
 * certificate test id. It adds one query: the most recent completion time among tests of a named
 * stage. The query reads the stored data models through the base class and turns a failed read
 * into null.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicEccentricity;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicEccentricity.Repositories
{
    #region Using Directives

    #endregion

    internal class DynamicEccentricityTestRepository :
        AwiccDataCollectionRepositoryBase<Domain.Context.DynamicEccentricity.Aggregates.DynamicEccentricityTest, DynamicEccentricityTestDataModel,
                CertificateTestId>,
            IDynamicEccentricityTestRepository
    {
        public DynamicEccentricityTestRepository(IAwiccRepositoryFactory<ReadOnlyCollection<Domain.Context.DynamicEccentricity.Aggregates.DynamicEccentricityTest>, ReadOnlyCollection<DynamicEccentricityTestDataModel>> repositoryFactory) : base(repositoryFactory)
        {
        }

        public async Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken)
        {
            // The query keeps tests whose stage name equals certStageName under case-sensitive
            // string equality and returns their latest CompletedTimestamp. For example, two tests
            // completed in stage "A" and one in "B", queried for "A", return the later of the two
            // "A" times. A null collection gives null through the null-conditional operator. A
            // failed validation state is also matched to null, so a caller sees the same value for
            // a failure as for no data. The explicit Func cast gives the null lambda a type Match
            // can use.
            return await GetPropertyValueAsync(dataModel => dataModel?
                .Where(x => x.Id.Stage.Name == certStageName)
                .Max(x => x.CompletedTimestamp), cancellationToken)
                .Match(r => r, (Func<IValidationState, DateTimeOffset?>)(_ => null)).ConfigureAwait(false);
        }

    }
}
