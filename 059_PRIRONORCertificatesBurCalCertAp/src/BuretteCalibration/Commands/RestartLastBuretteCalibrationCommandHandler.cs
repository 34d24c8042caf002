/*
 * Restarts the most recent calibration of the stored burette calibration aggregate. The handler
 * loads the aggregate, asks it to restart its last calibration, saves it and dispatches its domain
 * events, in the same order as the other calibration commands.
 */
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands
{
    /// <summary>
    /// RestartLastBuretteCalibrationCommandHandler
    /// </summary>
    public sealed class RestartLastBuretteCalibrationCommandHandler : IRequestHandler<RestartLastBuretteCalibrationCommand, Result<Unit, IValidationState>>
    {
        private readonly IBuretteCalibrationRepository _calibrationRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        public RestartLastBuretteCalibrationCommandHandler(IBuretteCalibrationRepository calibrationRepository, IDomainEventDispatcher domainEventDispatcher)
        {
            _calibrationRepository = calibrationRepository.ThrowIfNull(nameof(calibrationRepository));
            _domainEventDispatcher = domainEventDispatcher.ThrowIfNull(nameof(domainEventDispatcher));
        }

        /// <summary>
        /// Saving comes before dispatch, so events go out only for a state that was stored. A
        /// failed load, restart or save ends the chain and is returned, with no events raised. The
        /// request itself is not read.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(RestartLastBuretteCalibrationCommand request, CancellationToken cancellationToken)
            => await _calibrationRepository.GetAsync(cancellationToken)
                    .Check(calibration => calibration.RestartLastCalibration())
                    .Check(calibration => _calibrationRepository.AddOrUpdateAsync(calibration, cancellationToken))
                    .Tap(calibration => _domainEventDispatcher.DispatchDomainEvents(calibration, cancellationToken))
                    .AsUnit()
                .ConfigureAwait(false);
    }
}
