/*
 * Declares the hooks behind the Lars test actions: a restart flag, handlers for fetched results
 * and a sent configuration, and a source for the burette configuration.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.BurCalCert.Lars
{
    public interface ILarsActionsConfig
    {
        ViewModelProperty<bool> CanBeRestarted { get; }

        /// <summary>
        /// Returns a Result so that a failed check of the fetched measurements comes back as an
        /// IValidationState rather than Unit.
        /// </summary>
        Task<Result<Unit, IValidationState>> OnTestResultFetchSuccess(BuretteCalibrationMeasurementsGroupDto dto, CancellationToken cancellationToken);
        Task OnSentConfigSuccess(CancellationToken cancellationToken);

        Task<Result<BuretteCalibrationLarsConfig, IValidationState>> GetBuretteLarsConfig(CancellationToken cancellationToken);

    }
}
