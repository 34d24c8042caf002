/*
 * Wraps a repository that holds at most one instance of an aggregate and reports each outcome as a
 * validation result instead of throwing. AddAsync refuses to store a second instance,
 * AddOrUpdateAsync replaces whatever is stored, GetAsync treats absence as an error and
 * TryGetAsync treats it as success with null. RegisterExisting reads an aggregate from temporary
 * storage and routes it through AddAsync, so it fails when one is already registered. Subclasses
 * supply both collaborators through the protected constructor, which rejects null for either.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories
{
    public abstract class AggregateRepository<TAggregate>
        where TAggregate : class
    {
        #region [   FIELDS   ]

        private readonly IEntityRepository<TAggregate> _repository;
        private readonly ITemporaryStorageRetrieveService<TAggregate> _temporaryStorage;

        #endregion

        #region [  CONSTRUCT  ]

        protected AggregateRepository(IEntityRepository<TAggregate> repository,
                                      ITemporaryStorageRetrieveService<TAggregate> temporaryStorage)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _temporaryStorage = temporaryStorage ?? throw new ArgumentNullException(nameof(temporaryStorage));
        }

        #endregion

        #region [  Methods  ]

        public async Task<Result<Unit, IValidationState>> AddAsync(TAggregate aggregate, CancellationToken cancellationToken)
        {
            // Only the returned flag is used and the fetched value is discarded, so any stored
            // instance, whatever its content, blocks the add with an "already registered" error.
            if (await _repository.TryGetFromRepository(out var _, cancellationToken).ConfigureAwait(false))
                return ValidationStateBuilder.Zero().AppendError(
                    ValidationError.Error(nameof(aggregate), $"Entity {typeof(TAggregate).Name} already registered"));

            await _repository.AddToRepository(aggregate, cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure();
        }

        public async Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TAggregate aggregate, CancellationToken cancellationToken)
        {
            // Removing first and then adding gives replace semantics, so this path never reports
            // the "already registered" error that AddAsync can.
            await _repository.RemoveFromRepository(cancellationToken).ConfigureAwait(false);
            await _repository.AddToRepository(aggregate, cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure();
        }

        public async Task<Result<TAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken)
        {
            // A missing instance becomes a failed result with an error keyed "aggregate" rather
            // than a null value.
            if (!await _repository.TryGetFromRepository(out var aggregate, cancellationToken)
                .ConfigureAwait(false))
                return ValidationStateBuilder.Zero<TAggregate>().AppendError(
                    ValidationError.Error(nameof(aggregate), $"Entity {typeof(TAggregate).Name} not registered"));

            return ValidationStateBuilder.Pure(aggregate);
        }

        public async Task<Result<TAggregate, IValidationState>> TryGetAsync(CancellationToken cancellationToken)
        {
            // Absence is not an error here: the result succeeds with null, so callers must check
            // the value before using it.
            if (!await _repository.TryGetFromRepository(out var aggregate, cancellationToken)
                .ConfigureAwait(false))
                return ValidationStateBuilder.Pure<TAggregate>(null);

            return ValidationStateBuilder.Pure(aggregate);
        }

        public async Task RemoveAsync(CancellationToken cancellationToken)
        {
            await _repository.RemoveFromRepository(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The aggregate from temporary storage is passed to AddAsync, and a failure there, such as
        /// an instance already being stored, becomes the result; on success the value is reduced to
        /// Unit.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken)
        {
            return await ValidationStateBuilder.Pure()
                .Map(_ => _temporaryStorage.GetFromStorage(cancellationToken))
                .Check(certAgg => AddAsync(certAgg, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }
        #endregion
    }
}
