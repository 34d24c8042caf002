/*
 * Wraps a keyed aggregate collection repository and reports outcomes as validation results.
 * AddOrUpdateAsync and GetAllAsync always succeed, GetAsync turns an unknown key into an error and
 * TryGetAsync into success with null. RegisterExisting loads a collection of aggregates from
 * temporary storage and adds or updates each one by its Id, then reduces the combined outcome to
 * Unit. Remove and RemoveAll pass straight through to the underlying repository.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories
{
    public class KeyedAggregateRepository<TKey, TAggregate>
        where TAggregate : Entity<TKey>
        where TKey : IComparable<TKey>
    {
        #region [  PROPERTIES  ]

        private readonly IAggregateCollectionRepository<TKey, TAggregate> _repository;
        private readonly ITemporaryStorageRetrieveService<ReadOnlyCollection<TAggregate>> _temporaryStorage;

        #endregion

        #region [  CONSTRUCT  ]

        /// <exception cref="ArgumentNullException"></exception>
        public KeyedAggregateRepository(IAggregateCollectionRepository<TKey, TAggregate> repository,
                                        ITemporaryStorageRetrieveService<ReadOnlyCollection<TAggregate>> temporaryStorage)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _temporaryStorage = temporaryStorage ?? throw new ArgumentNullException(nameof(temporaryStorage));
        }

        #endregion

        #region [   METHODS   ]

        public async Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TAggregate aggregate, CancellationToken cancellationToken)
        {
            // No validation happens here, so the result is always success; any exception from the
            // underlying store, such as for a null aggregate, propagates to the caller.
            await _repository.AddOrUpdateToRepository(aggregate, cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure();
        }

        public async Task<Result<IReadOnlyCollection<TAggregate>, IValidationState>> GetAllAsync(CancellationToken cancellationToken)
        {
            return ValidationStateBuilder.Pure(
                await _repository.GetAllFromRepository(cancellationToken).ConfigureAwait(false));
        }

        public async Task<Result<TAggregate, IValidationState>> GetAsync(TKey key, CancellationToken cancellationToken)
        {
            // The error key is the literal text "TAggregate" from nameof on the type parameter,
            // not the concrete type name, which appears only in the message.
            if (!await _repository.TryGetFromRepository(key, out var aggregate, cancellationToken).ConfigureAwait(false))
                return ValidationStateBuilder.Zero<TAggregate>().AppendError(
                    ValidationError.Error(nameof(TAggregate), $"Entity {typeof(TAggregate).Name} not registered"));

            return ValidationStateBuilder.Pure(aggregate);
        }

        public async Task<Result<TAggregate, IValidationState>> TryGetAsync(TKey key, CancellationToken cancellationToken)
        {
            // An unknown key yields a successful result holding null, so callers must check the
            // value.
            if (!await _repository.TryGetFromRepository(key, out var aggregate, cancellationToken).ConfigureAwait(false))
                return ValidationStateBuilder.Pure(null as TAggregate);

            return ValidationStateBuilder.Pure(aggregate);
        }

        public async Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken)
        {
            return await ValidationStateBuilder.Pure()
                .Map(_ => _temporaryStorage.GetFromStorage(cancellationToken))
                .Check(async aggregates =>
                {
                    // All add-or-update calls are started together and awaited as a group;
                    // aggregates sharing an Id overwrite one another, so only one of them stays
                    // stored.
                    var results = await Task.WhenAll(aggregates.Select(aggregate => AddOrUpdateAsync(aggregate, cancellationToken)))
                        .ConfigureAwait(false);

                    // The per-aggregate results are merged into one validation result, which Check
                    // uses to decide whether the chain fails.
                    return ValidationStateBuilder.Aggregate(results);
                })
                .AsUnit()
                .ConfigureAwait(false);
        }

        public async Task<Result<bool, IValidationState>> Remove(TKey key, CancellationToken cancellationToken)
        {
            // The bool converts implicitly into a successful result, so a missing key gives
            // success holding false, never an error.
            return await _repository.RemoveFromRepository(key, cancellationToken).ConfigureAwait(false);
        }

        public async Task RemoveAll(CancellationToken cancellationToken)
        {
            // Clears every stored aggregate without producing a result value.
            await _repository.RemoveAllFromRepository(cancellationToken).ConfigureAwait(false);
        }

        #endregion
    }
}
