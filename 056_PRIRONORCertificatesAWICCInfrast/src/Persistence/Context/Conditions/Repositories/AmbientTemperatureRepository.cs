/*
 * Wraps two stores behind the ambient temperature contract: captured temperatures go to a
 * temperature repository, and uncaptured ones go to a generic entity repository. Writes check for
 * null and then delegate. Reads turn a failed or empty lookup into Maybe.None, so callers only
 * ever see a value or nothing. The existence check and rounding lookup return the underlying
 * result unchanged, validation failures included.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Repositories;
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Conditions.Repositories
{
    internal sealed class AmbientTemperatureRepository:IAmbientTemperatureRepository
    {
        /// <summary>
        /// Holds captured temperatures and also supplies the rounding rule and the existence check.
        /// </summary>
        private readonly ITemperatureRepository _repository;
        /// <summary>
        /// Separate store for the uncaptured temperature, used only by the two uncaptured methods.
        /// </summary>
        private readonly IEntityRepository<UncapturedAmbientTemperature>_uncapturedTemperatureRepository;
        public AmbientTemperatureRepository(ITemperatureRepository repository,IEntityRepository<UncapturedAmbientTemperature>uncapturedTemperatureRepository)
        {
            _repository=repository??throw new ArgumentNullException(nameof(repository));
            _uncapturedTemperatureRepository=
                uncapturedTemperatureRepository??throw new ArgumentNullException(nameof(uncapturedTemperatureRepository));
        }
        public async Task AddTemperatureAsync(AmbientTemperature temperature,CancellationToken cancellationToken)
        {
            if (temperature==null)
            {
                throw new ArgumentNullException(nameof(temperature));
            }
            // Add and update share one call, so saving the same temperature again updates it
            // instead of failing.
            await _repository.AddOrUpdateAsync(entity:temperature,cancellationToken:cancellationToken)
                           .ConfigureAwait(continueOnCapturedContext:false);
        }

        public async Task AddUncapturedTemperatureAsync(UncapturedAmbientTemperature temperature,
            CancellationToken           cancellationToken)
        {
            if (temperature==null)
            {
                throw new ArgumentNullException(nameof(temperature));
            }
            // The store is cleared before the add, so the new uncaptured temperature replaces any
            // earlier one instead of sitting beside it.
            await _uncapturedTemperatureRepository.RemoveFromRepository(cancellationToken:cancellationToken)
                                                 .ConfigureAwait(continueOnCapturedContext:false);
            await _uncapturedTemperatureRepository.AddToRepository(entity:temperature,cancellationToken:cancellationToken)
                                                 .ConfigureAwait(continueOnCapturedContext:false);
        }

        /// <summary>
        /// A failed read is reported as None, the same as no stored temperature, so the validation
        /// error does not reach the caller.
        /// </summary>
        public async Task<Maybe<AmbientTemperature>> GetTemperatureAsync(CancellationToken cancellationToken) =>
            await _repository.GetAsMaybeAsync(cancellationToken:cancellationToken)
                             .Finally(func:x=>x.IsSuccess?x.Value:Maybe<AmbientTemperature>.None)
                             .ConfigureAwait(continueOnCapturedContext:false);

        public async Task<Result<bool,IValidationState>> AnyExistsAsync(CancellationToken cancellationToken) =>
            await _repository.AnyExistsAsync(cancellationToken:cancellationToken)
                             .ConfigureAwait(continueOnCapturedContext:false);

        public async Task<Maybe<UncapturedAmbientTemperature>> GetUncapturedTemperatureAsync(
            CancellationToken cancellationToken)
        {
            // On true, the out value is converted implicitly to a Maybe holding it; on false, the
            // method falls through to None.
            if (await _uncapturedTemperatureRepository.TryGetFromRepository(entity:out var model,
                    cancellationToken:cancellationToken)
                                                     .ConfigureAwait(continueOnCapturedContext:false))
            {
                return model;
            }

            return Maybe<UncapturedAmbientTemperature>.None;
        }

        /// <summary>
        /// The task is passed straight through without awaiting, so any failure stays inside the
        /// returned Result.
        /// </summary>
        public Task<Result<IRoundingRule,IValidationState>> GetTemperatureRoundingAsync(
            CancellationToken cancellationToken) =>
            _repository.GetTemperatureRoundingAsync(cancellationToken:cancellationToken);
    }
}
