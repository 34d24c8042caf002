namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Conditions.Repositories
{
    using System.Threading;
    using System.Threading.Tasks;
    using Domain.Context.AmbientTemperatures.Entities;
    using Shared.Repositories;
    using Shared.Domain.Services.Rounding;
    using DDD.Core.Domain.Validation;
    using CSharpFunctionalExtensions;

    /// <summary>
    /// Repository of ambient temperatures that also exposes the rounding rule applied to them. Both
    /// queries report failures as validation states inside the Result rather than throwing.
    /// </summary>
    internal interface ITemperatureRepository : IDataRepositoryBase<AmbientTemperature>
    {
        /// <summary>
        /// Retrieves for a <see cref="Temperature"/> in the repository, according with the selected rounding rule in project settings
        /// </summary>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> token to stop the task if required</param>
        /// <returns>A <see cref="Result{T, E}"/> with the rounding value if success or one of the fail states in the other case</returns>
        Task<Result<IRoundingRule, IValidationState>> GetTemperatureRoundingAsync(
            CancellationToken cancellationToken);

        /// <summary>
        /// Checks if there is any Temperature in the repository
        /// </summary>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> token to stop the task if required</param>
        /// <returns>
        /// A <see cref="Result"/> success if there is any Temperature
        /// or a <see cref="Result"/> failure if there is any fail state
        /// </returns>
        Task<Result<bool, IValidationState>> AnyExistsAsync(CancellationToken cancellationToken);
    }
}
