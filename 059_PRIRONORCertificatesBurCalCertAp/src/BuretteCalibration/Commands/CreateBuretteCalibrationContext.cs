/*
 * Sets up the burette calibration context for a certificate, or brings back a stored one. Handle
 * first looks up an existing calibration. When none is found, it builds a new aggregate from the
 * certificate's device volume, saves it and dispatches its domain events. When one is found, it
 * only raises events describing its stored measurement groups and calculations. Every step runs in
 * a Result chain, so a failed lookup, creation or save stops the steps after it, and its
 * validation state is returned to the caller.
 */
using System.Threading;
using System.Threading.Tasks;

using MediatR;

using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Events;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands
{
    /// <summary>
    /// Command for creating the context for the Burette Calibration process
    /// </summary>
    public sealed record CreateBuretteCalibrationContextCommand() : IRequest<Result<Unit, IValidationState>>;

    /// <summary>
    /// Handler for creating the context for the Burette Calibration Process
    /// </summary>
    public sealed class CreateBuretteCalibrationContextCommandHandler : IRequestHandler<CreateBuretteCalibrationContextCommand, Result<Unit, IValidationState>>
    {
        private readonly IBuretteCalibrationRepository _buretteCalibrationRepository;
        private readonly ICertificateRepository _certificateRepository;
        /// <summary>
        /// Raises domain events both for a newly created aggregate and for a stored one being shown
        /// again.
        /// </summary>
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        public CreateBuretteCalibrationContextCommandHandler(ICertificateRepository certificateRepository, IBuretteCalibrationRepository buretteCalibrationRepository, IDomainEventDispatcher domainEventDispatcher)
        {
            _buretteCalibrationRepository = buretteCalibrationRepository.ThrowIfNull(nameof(buretteCalibrationRepository));
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _domainEventDispatcher = domainEventDispatcher.ThrowIfNull(nameof(domainEventDispatcher));
        }

        /// <summary>
        /// Creates a context only when none exists yet; an existing calibration (a resumed certificate) is left unchanged,
        /// and its groups and calculations are raised as they stand, so that the screen shows them.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CreateBuretteCalibrationContextCommand request, CancellationToken cancellationToken)
            => await _buretteCalibrationRepository.TryGetAsync(cancellationToken)
                .CheckIf(c => NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder.IsNull(c), _ => CreateContext(cancellationToken))
                .TapIf(c => c != null, c => ShowStored(c, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);

        /// <summary>
        /// Publishes the stored measurement groups first, then the calculations only when the
        /// aggregate holds any, so a calibration without calculations yields a single event.
        /// </summary>
        private async Task ShowStored(BuretteCalibrationAggregate calibration, CancellationToken cancellationToken)
        {
            await _domainEventDispatcher.DispatchAsync(new BuretteMeasurementGroupsChangedEvent { ChangedMeasurementGroups = calibration.MeasurementGroups }, cancellationToken).ConfigureAwait(false);
            if (calibration.Calculations.HasValue)
                await _domainEventDispatcher.DispatchAsync(new BuretteCalculationsChangedEvent { Calculations = calibration.Calculations.Value }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the certificate, casts its device volume value to BuretteVolume and creates the
        /// aggregate from it. The save runs through Check, so the aggregate stays the chain value
        /// for dispatch, and events are dispatched only after the save succeeded. A failure at any
        /// step is passed on and skips the rest.
        /// </summary>
        private Task<Result<Unit, IValidationState>> CreateContext(CancellationToken cancellationToken) =>
                _certificateRepository.GetAsync(cancellationToken)
                    .Bind(cert => BuretteCalibrationAggregate.Create((BuretteVolume)cert.Device.Volume.Value))
                    .Check(buretteCalibration => _buretteCalibrationRepository.AddOrUpdateAsync(buretteCalibration, cancellationToken))
                    .Tap(buretteCalibration => _domainEventDispatcher.DispatchDomainEvents(buretteCalibration, cancellationToken))
                    .AsUnit();
    }

}
