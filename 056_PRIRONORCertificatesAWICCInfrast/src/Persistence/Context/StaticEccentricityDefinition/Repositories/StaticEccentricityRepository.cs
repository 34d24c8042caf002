/*
 * Persists static eccentricity test aggregates through a shared data-collection repository base
 * and publishes their domain events. Saving calls the base's AddOrUpdateElementAsync and then
 * dispatches the aggregate's events, whatever the save result was. A conditional variant saves
 * only after a prior successful result and otherwise just dispatches. Reads wrap the base lookup
 * in a validation result, and the latest-date query takes the newest completion timestamp for one
 * stage name.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Extensions;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.StaticEccentricityDefinition.Repositories
{
    internal sealed class StaticEccentricityRepository :
                AwiccDataCollectionRepositoryBase<StaticEccentricityTest, StaticEccentricityDataModel, StaticTestId>
        , IStaticEccentricityRepository
    {
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        public StaticEccentricityRepository(IDomainEventDispatcher domainEventDispatcher, IAwiccRepositoryFactory<ReadOnlyCollection<StaticEccentricityTest>, ReadOnlyCollection<StaticEccentricityDataModel>> repositoryFactory) :
            base(repositoryFactory)
        {
            // The dispatcher is required up front, so every later dispatch call can use it without
            // a null check.
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public async Task<Result<Unit, IValidationState>> AddOrUpdateAndDispatchAsync(StaticEccentricityTest eccentricity, CancellationToken cancellationToken)
        {
            if (eccentricity == null) throw new ArgumentNullException(nameof(eccentricity));
            // Events are dispatched only after this save completes, and they are dispatched even
            // when the returned state is a failure; the caller gets that state unchanged.
            var state = await AddOrUpdateElementAsync(eccentricity, cancellationToken, true).ConfigureAwait(false);
            eccentricity.DispatchDomainEvents(_domainEventDispatcher);
            return state;
        }

        public async Task<Result<T, IValidationState>> TryAddStaticEccentricityOrDispatchEventsAsync<T>(Result<T, IValidationState> state, StaticEccentricityTest eccentricity, CancellationToken cancellationToken)
        {
            // Either branch dispatches events once, and the method returns the incoming state, not
            // the outcome of the save.
            if (state.IsSuccess) await AddOrUpdateAndDispatchAsync(eccentricity, cancellationToken).ConfigureAwait(false);
            else eccentricity.DispatchDomainEvents(_domainEventDispatcher);

            return state;
        }

        public async Task<Result<Maybe<StaticEccentricityTest>, IValidationState>> GetStaticEccentricityAsync(StaticTestId id, CancellationToken cancellationToken)
        {
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            // Pure() starts a successful chain, so a failure from GetAsync short-circuits, while a
            // lookup that finds nothing yields success holding None rather than an error.
            return await
                ValidationStateBuilder.Pure()
                    .Bind(_ => GetAsync(id, cancellationToken))
                    .Bind(model =>
                        model == null
                            ? Result.Success<Maybe<StaticEccentricityTest>, IValidationState>(Maybe<StaticEccentricityTest>.None)
                            : ValidationStateBuilder.Pure(Maybe.From(model))
                    ).ConfigureAwait(false);
        }

        public async Task<DateTimeOffset?> GetLatestTestDateAsync(string certStageName, CancellationToken cancellationToken)
        {
            // A null collection propagates through the null-conditional calls to null, and Max
            // over nullable timestamps gives null when no element matches the stage. A failed
            // lookup is also turned into null by Match, so callers cannot tell "no tests" from
            // "lookup failed".
            return await GetPropertyValueAsync(c =>
                c?.Where(x => x.Id.Stage.Name == certStageName)?.Max(x => x.CompletedTimestamp), cancellationToken)
                .Match(r => r, _ => (DateTimeOffset?)null)
                .ConfigureAwait(false);
        }
    }
}
