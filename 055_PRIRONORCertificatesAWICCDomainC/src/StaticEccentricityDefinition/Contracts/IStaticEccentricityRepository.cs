/*
 * Repository for StaticEccentricityTest aggregates keyed by StaticTestId that combines persistence
 * with event dispatch. A lookup can end as a Result failure or as a Maybe with no value, so a
 * failed lookup is kept apart from a missing test.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts
{
    public interface IStaticEccentricityRepository : IDataCollectionRepositoryBase<StaticEccentricityTest, StaticTestId>
    {
        /// <summary>
        /// Takes and returns a Result of the same type T, so it can sit inside an existing chain of
        /// Result operations.
        /// </summary>
        Task<Result<T, IValidationState>> TryAddStaticEccentricityOrDispatchEventsAsync<T>(
            Result<T, IValidationState> state, StaticEccentricityTest eccentricity, CancellationToken cancellationToken);

        /// <summary>
        /// Success carries only Unit, so callers learn just whether the save and dispatch succeeded
        /// or which validation state it failed with.
        /// </summary>
        Task<Result<Unit, IValidationState>> AddOrUpdateAndDispatchAsync(StaticEccentricityTest eccentricity, CancellationToken cancellationToken);

        Task<Result<Maybe<StaticEccentricityTest>, IValidationState>> GetStaticEccentricityAsync(StaticTestId id, CancellationToken cancellationToken);
        Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken);
    }
}
