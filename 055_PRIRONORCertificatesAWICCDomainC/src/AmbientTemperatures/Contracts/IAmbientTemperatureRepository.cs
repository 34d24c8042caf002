/*
 * Write-side store for the AmbientTemperature aggregate and its uncaptured counterpart. Callers
 * can check whether any temperature exists, load either kind as an optional value, add new ones,
 * and fetch the rounding rule that AmbientTemperature.Create requires.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts
{
    public interface IAmbientTemperatureRepository
    {
        /// <summary>
        /// A failure carries a validation state; a success wraps the existence flag.
        /// </summary>
        Task<Result<bool, IValidationState>> AnyExistsAsync(CancellationToken cancellationToken);

        Task<Maybe<AmbientTemperature>> GetTemperatureAsync(CancellationToken cancellationToken);
        Task<Maybe<UncapturedAmbientTemperature>> GetUncapturedTemperatureAsync(CancellationToken cancellationToken);

        Task AddTemperatureAsync(AmbientTemperature temperature, CancellationToken cancellationToken);

        Task AddUncapturedTemperatureAsync(UncapturedAmbientTemperature temperature, CancellationToken cancellationToken);

        /// <summary>
        /// Supplies the rounding rule passed into AmbientTemperature.Create, failing with a
        /// validation state when it cannot be produced.
        /// </summary>
        Task<Result<IRoundingRule, IValidationState>> GetTemperatureRoundingAsync(CancellationToken cancellationToken);
    }
}
