/*
 * Holds the screen state for one burette calibration run: a fixed, 1-based set of measurement
 * rows, their mean and standard deviation, and whether the run can be restarted. The constructor
 * builds the rows and a LarsActionsProviderViewModel that receives this object as its config. The
 * config callbacks send commands or a query through the courier. Each callback records a failure
 * through RegisterNotifiedResult and clears manual notifications on success. RefreshGroupData
 * copies a group DTO into the rows and properties, matching rows by index. Dispose releases the
 * properties and rows only on its first call.
 */
using CSharpFunctionalExtensions;
using NorreRo.BurCalCert.Lars;
using NorreRo.Common.Domain.Extensions;
using NorreRo.CommonUi.Titrators.Workflow.Restart;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Queries;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels
{
    using static NorreRo.Common.Domain.Titrators.Extensions.ThrowExtensions;

    public class BuretteMeasurementsViewModel : HubValidableModel, ILarsActionsConfig
    {
        private readonly IRequestCourier _courier;
        private readonly IRestartTestService _restartService;
        private readonly ReadOnlyCollection<BuretteMeasurementViewModel> _measurements;

        private bool _disposedValue;

        public ILarsActionsProvider LarsActionsProvider { get; private set; }

        public BuretteCalibrationType Type { get; init; }
        public BuretteCalibrationCategory WeightAt { get; init; }

        public ViewModelProperty<decimal?> Mean { get; private set; } = new(ViewModelPropertyOptions.Visible);
        public ViewModelProperty<decimal?> StandardDeviation { get; private set; } = new(ViewModelPropertyOptions.Visible);

        public ViewModelProperty<bool> CanBeRestarted { get; private set; } = new(ViewModelPropertyOptions.Visible);

        /// <summary>
        /// Looks up a row by its Index and returns null when no row has that index, for example 0
        /// or any value above measurementsCount.
        /// </summary>
        public BuretteMeasurementViewModel this[long index] =>
            _measurements.FirstOrDefault(m => m.Index == index);

        public BuretteMeasurementsViewModel(IRestartTestService restartService,
            Castle.Core.Logging.ILogger logger,
            BuretteScreenTranslations translation,
            IRequestCourier courier,
            Lars.IDirectConnectionServiceFactory directConnectionServiceFactory,
            BuretteCalibrationType type,
            BuretteCalibrationCategory weightAt,
            int measurementsCount) : base(logger, translation, null)
        {
            _courier = courier.ThrowIfNull(nameof(courier));
            _restartService = restartService.ThrowIfNull(nameof(restartService));

            Type = type;
            WeightAt = weightAt;

            LarsActionsProvider = new LarsActionsProviderViewModel(directConnectionServiceFactory, this, _restartService, logger);
            // Rows are numbered from 1 up to measurementsCount, so a count of 3 gives indices 1, 2
            // and 3. A count of 0 gives an empty collection, and a negative count throws from
            // Enumerable.Range.
            _measurements = Enumerable.Range(1, measurementsCount).Select(i => new BuretteMeasurementViewModel(i)).ToReadOnlyCollection();
        }

        /// <summary>
        /// Completes at once with true; nothing is persisted here.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        public async Task OnSentConfigSuccess(CancellationToken cancellationToken)
        {
            // Advances the action state through the courier. A failure is registered as a
            // notification rather than thrown, and manual notifications are cleared only when the
            // command succeeds.
            await _courier.Send(new MoveToNextLarsActionStateCommand(), cancellationToken)
                .TapError(RegisterNotifiedResult)
                .Tap(_ => ClearManualNotifications()).ConfigureAwait(false);
        }

        public async Task<CSharpFunctionalExtensions.Result<MediatR.Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>>
            OnTestResultFetchSuccess(BuretteCalibrationMeasurementsGroupDto dto, CancellationToken cancellationToken)
        {
            // The result is tapped and also returned, so the caller sees either success or the
            // validation state.
            var result = (await _courier.Send(new SetBuretteMeasurementsCommand(dto), cancellationToken)
                .TapError(RegisterNotifiedResult)
                .Tap(_ => ClearManualNotifications()).ConfigureAwait(false));

            return result;
        }

        public async Task<CSharpFunctionalExtensions.Result<BuretteCalibrationLarsConfig, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>>
            GetBuretteLarsConfig(CancellationToken cancellationToken)
        {
            // Unlike the other callbacks, this one resumes on the captured context
            // (ConfigureAwait(true)).
            var result = (await _courier.Send(new GetBuretteConfigurationQuery(), cancellationToken)
                .TapError(RegisterNotifiedResult)
                .Tap(_ => ClearManualNotifications()).ConfigureAwait(true));

            return result;
        }

        public void RefreshGroupData(BuretteCalibrationMeasurementsGroupDto measurementsGroupDto)
        {
            measurementsGroupDto.ThrowIfNull(nameof(measurementsGroupDto));

            CanBeRestarted.SetValue(measurementsGroupDto.CanBeRestarted);
            LarsActionsProvider.State = measurementsGroupDto.State;

            // A null Measurements list leaves the rows as they were. Otherwise each row must match
            // exactly one DTO with its index, or Single throws. DTOs whose index matches no row
            // are ignored.
            if (measurementsGroupDto.Measurements != null)
            {
                _measurements
                    ?.ForEach(measurement =>
                    {
                        var measurementDto = measurementsGroupDto.Measurements.Single(measurementDto => measurementDto.Index == measurement.Index);
                        measurement.RefreshData(measurementDto);
                    });
            }

            // A null Calculations leaves Mean and StandardDeviation at their previous values
            // rather than clearing them.
            if (measurementsGroupDto.Calculations != null)
            {
                Mean.SetValue(measurementsGroupDto.Calculations.Mean);
                StandardDeviation.SetValue(measurementsGroupDto.Calculations.StandardDeviation);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose skip releasing the properties and rows, while
            // base.Dispose is still called every time.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    CanBeRestarted.Dispose();
                    StandardDeviation.Dispose();
                    Mean.Dispose();

                    _measurements?.ForEach(m => m.Dispose());
                }
                _disposedValue = true;
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// One measurement row, with an index fixed at construction and a nullable value set from a
    /// DTO.
    /// </summary>
    public class BuretteMeasurementViewModel : ViewModel
    {
        private bool _disposedValue;

        public long Index { get; }
        public ViewModelProperty<decimal?> Measurement { get; } = new(ViewModelPropertyOptions.Visible);

        public BuretteMeasurementViewModel(long index)
        {
            Index = index;
        }

        public void RefreshData(BuretteCalibrationMeasurementDto dto)
        {
            dto.ThrowIfNull(nameof(dto));

            // A null Value in the DTO clears the shown measurement.
            Measurement.SetValue(dto.Value);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Measurement.Dispose();
                }
                _disposedValue = true;
            }

            base.Dispose(disposing);
        }
    }
}
