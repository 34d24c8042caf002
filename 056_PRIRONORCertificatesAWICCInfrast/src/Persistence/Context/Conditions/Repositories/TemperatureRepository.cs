/*
 * Loads and saves the ambient temperature aggregate, building on the shared data repository base.
 * Reads try the cache first. On a miss, they load the stored model from file and rebuild the
 * aggregate with the rounding rule kept by the uncaptured temperature repository, then write the
 * rebuilt aggregate back through the data repository. Saves made through the public override then
 * dispatch, once each, the domain events the aggregate raised. Every step returns a Result, so the
 * first failure skips the steps after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Conditions.Repositories
{
    internal sealed class TemperatureRepository :
        AwiccDataRepositoryBase<AmbientTemperature, AmbientTemperatureDataModel>,
        ITemperatureRepository
    {
        public TemperatureRepository(
            IEntityRepository<UncapturedAmbientTemperature> uncapturedTemperatureRepository,
            ITypeMapper mapper,
            IAwiccRepositoryFactory<AmbientTemperature, AmbientTemperatureDataModel> repositoryFactory,
            IDomainEventDispatcher domainEventDispatcher)
            : base(repositoryFactory)
        {
            // Every dependency is required; null arguments fail at construction rather than on
            // first use.
            this._uncapturedTemperatureRepository = uncapturedTemperatureRepository 
                ?? throw new ArgumentNullException(nameof(uncapturedTemperatureRepository));
            this._mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            this._domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        /// <summary>
        /// Saves the temperatures, then dispatches the events they raised (a captured temperature
        /// confirmed), cleared first so that a later save does not send them again.
        /// </summary>
        public override async Task<Result<Unit, IValidationState>> AddOrUpdateAsync(AmbientTemperature entity,
            CancellationToken cancellationToken, bool updateStorage = true, bool waitForStorage = false)
        {
            // Checked before the save so that the event step never reads events from a null
            // entity.
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            return await base.AddOrUpdateAsync(entity, cancellationToken, updateStorage, waitForStorage)
                .Tap(() =>
                {
                    // The events are copied before the list is cleared, because clearing would
                    // otherwise empty what is about to be dispatched. Tap runs only when the save
                    // succeeded, so after a failed save the events stay on the entity.
                    var events = entity.DomainEvents.ToList();
                    entity.ClearDomainEvents();
                    events.ForEach(ev => this._domainEventDispatcher.Dispatch(ev));
                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// On a cache hit, the cached aggregate is wrapped and returned. On a miss, it is loaded
        /// from file and saved back. If the file also has nothing, the null value skips the save
        /// through CheckIf, and Maybe.From(null) gives an empty Maybe.
        /// </summary>
        public override async Task<Result<Maybe<AmbientTemperature>, IValidationState>> GetAsMaybeAsync(CancellationToken cancellationToken)
            => await DataRepository
                .TryGetFromCache(cancellationToken)
                .Map(res => res.AsMaybe())
                .Bind(result => result.Match(some => Task.FromResult(ValidationStateBuilder.Pure(some)), () =>
                    GetFromCacheOrFileAsync(cancellationToken)
                        .CheckIf(obj => obj != null, obj => SaveChanges(obj, cancellationToken))))
                .Map(value => Maybe.From(value))
                .ConfigureAwait(false);

        /// <summary>
        /// Consults only the cache; it gives false both when the cache holds nothing and when it
        /// holds an aggregate with no temperatures.
        /// </summary>
        public async Task<Result<bool, IValidationState>> AnyExistsAsync(CancellationToken cancellationToken)
            => await DataRepository
                .TryGetFromCache(cancellationToken)
                .Map(t => t != null && t.Temperatures.Any())
                .ConfigureAwait(false);

        /// <summary>
        /// The rounding rule comes from the stored uncaptured temperature. When the lookup finds
        /// nothing or yields null, the result is Zero instead of Pure.
        /// </summary>
        public async Task<Result<IRoundingRule, IValidationState>> GetTemperatureRoundingAsync(CancellationToken cancellationToken)
        {
            var temperatureGot = await this._uncapturedTemperatureRepository.TryGetFromRepository(
                out UncapturedAmbientTemperature temperature,
                cancellationToken)
                    .ConfigureAwait(false);

            return (temperatureGot && (temperature != null))
                ? ValidationStateBuilder.Pure(temperature.Rounding)
                : ValidationStateBuilder.Zero<IRoundingRule>();
        }

        /// <summary>
        /// A missing file model gives a successful null result rather than a failure, so callers
        /// can tell "nothing stored" from an error.
        /// </summary>
        private Task<Result<AmbientTemperature, IValidationState>> GetFromCacheOrFileAsync(CancellationToken cancellationToken)
            => DataRepository
                .TryGetFromFile(cancellationToken)
                .Bind(model => (model == null)
                    ? Task.FromResult(ValidationStateBuilder.Pure<AmbientTemperature>(null))
                    : GetAsync(model, cancellationToken)
                );

        /// <summary>
        /// The rounding rule is fetched before the stored temperatures are mapped to candidates. If
        /// that lookup fails, no mapping or Create is attempted, and Create's own validation result
        /// becomes the returned result.
        /// </summary>
        private Task<Result<AmbientTemperature, IValidationState>> GetAsync(AmbientTemperatureDataModel model, CancellationToken cancellationToken) 
            => model == null
                ? Task.FromResult(ValidationStateBuilder.Pure<AmbientTemperature>(null))
                : GetTemperatureRoundingAsync(cancellationToken)
                    .Map(rounding => (rounding, this._mapper.Map<IReadOnlyCollection<TemperatureDataModel>, IReadOnlyCollection<TemperatureCandidate>>(model.Temperatures)))
                    .Bind(x => AmbientTemperature.Create(x.Item2, x.Item1));

        /// <summary>
        /// This goes straight to the data repository rather than through the overridden
        /// AddOrUpdateAsync, so writing back an aggregate rebuilt on read dispatches no domain
        /// events.
        /// </summary>
        private Task<Result<Unit, IValidationState>> SaveChanges(AmbientTemperature obj, CancellationToken cancellationToken)
            => this.DataRepository.AddOrUpdateAsync(obj, cancellationToken: cancellationToken);


        /// <summary>
        /// Source of the rounding rule that is applied when an aggregate is rebuilt from file.
        /// </summary>
        private readonly IEntityRepository<UncapturedAmbientTemperature> _uncapturedTemperatureRepository;

        private readonly ITypeMapper _mapper;

        private readonly IDomainEventDispatcher _domainEventDispatcher;
    }
}
