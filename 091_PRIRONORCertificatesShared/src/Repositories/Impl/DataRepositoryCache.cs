/*
 * Manages a single domain object held in an entity repository. Adding replaces whatever is stored,
 * TryAddAsync stores only non-null objects and reports Unit, RemoveAsync passes on the
 * repository's removal flag, and TryGetAsync wraps the stored object in a Result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    public class DataRepositoryCache<TDomainModel> : IDataRepositoryCache<TDomainModel>
        where TDomainModel : class
    {
        private readonly IEntityRepository<TDomainModel> _entityRepository;

        public DataRepositoryCache(IEntityRepository<TDomainModel> entityRepository)
        {
            _entityRepository = entityRepository ?? throw new ArgumentNullException(nameof(entityRepository));
        }

        public async Task AddOrUpdateAsync(TDomainModel domainModel, CancellationToken cancellationToken)
        {
            // Null is rejected before anything is removed, so a bad call leaves the stored object
            // in place.
            if (domainModel == null) throw new ArgumentNullException(nameof(domainModel));

            // Any stored object is removed, and the removal awaited, before the new one is added.
            await _entityRepository.RemoveFromRepository(cancellationToken)
               .ConfigureAwait(false);
            await _entityRepository.AddToRepository(domainModel, cancellationToken)
               .ConfigureAwait(false);
        }

        public Task<Result<Unit, IValidationState>> TryAddAsync(TDomainModel domainObj, CancellationToken cancellationToken)
        {
            return ValidationStateBuilder
               .Pure(domainObj)
               .TapIf(a => a != null, b => _entityRepository.AddToRepository(b, cancellationToken))
               .AsUnit();
        }

        public async Task<bool> RemoveAsync(CancellationToken cancellationToken)
        {
            return await _entityRepository.RemoveFromRepository(cancellationToken)
               .ConfigureAwait(false);
        }

        public async Task<Result<TDomainModel, IValidationState>> TryGetAsync(CancellationToken cancellationToken)
        {
            // The found flag from TryGetFromRepository is discarded, and whatever the out variable
            // holds is returned through the implicit conversion to Result.
            await _entityRepository.TryGetFromRepository(out var domainModel, cancellationToken).ConfigureAwait(false);
            return domainModel;
        }
    }
}
