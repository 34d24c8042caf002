/*
 * Drives a DSens calibration wizard step. Init first loads the configuration to build the LARS
 * actions provider, then creates or reuses the test's calibration and loads its data. When results
 * arrive from the device through OnTestResultFetchSuccess, it stores the software version,
 * requests the calculation and re-queries the data. Restart asks through the restart service,
 * sends a restart command and reloads. The measurements, results, validity and read-only flag all
 * change only in RefreshData, and each chained step runs only if the step before it succeeded.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.Services;
using NorreRo.CommonUi.Titrators.Workflow.Restart;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.TCC.Extensions;
using NorreRo.TCC.Lars;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.TCC.Application.Common.Calibrations;
using PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Commands;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Queries;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace NorreRo.TCC.Screens.DSensCalibration.ViewModels
{
    /// <summary>
    /// Implementing ILarsActionsConfig lets the provider built in InitializeLarsActionsProvider
    /// call back into OnTestResultFetchSuccess and OnSentConfigSuccess, because this instance is
    /// passed to it.
    /// </summary>
    public class DSensScreenViewModel
        : HubValidableWizardViewModel
        , ILarsActionsConfig<DSensLarsDataDto>
        , IRestartableWizardViewModel<ValueChangeReason>
    {
        private readonly IRequestCourier _courier;
        private readonly IDirectConnectionService _directConnectionService;
        private readonly IRestartTestService _restartTestService;
        /// <summary>
        /// Read once from the workflow hook in the constructor; every command and query below is
        /// keyed by it.
        /// </summary>
        private readonly DeviceTestId _testId;
        /// <summary>
        /// Stays null until a RefreshData call carries polarizations, and Repetitions is null until
        /// then.
        /// </summary>
        private IReadOnlyCollection<DSensPolarizationDto> _polarizationMeasurements;

        private bool _isValid;
        private bool _isDisposed;
        
        public DSensScreenViewModel(
            IRequestCourier courier,
            IDirectConnectionService directConnectionService,
            IWorkflowStateHook workflowStateHook,
            ILogger logger,
            DSensScreenTranslations translation,
            IRestartTestService restartTestService)
            : base(logger, translation)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _directConnectionService = directConnectionService
                ?? throw new ArgumentNullException(nameof(directConnectionService));
            _testId = (workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook))).GetTestId();
            _restartTestService = restartTestService ?? throw new ArgumentNullException(nameof(restartTestService));

            // Starts as true, so the screen stays read-only until RefreshData applies the flag
            // from the loaded data.
            IsReadOnly = new ViewModelProperty<bool>(true);
            CanBeRestarted = new ViewModelProperty<bool>(true);
        }
        
        /// <summary>
        /// Updatable data.
        /// </summary>
        public IReadOnlyCollection<DSensPolarizationDto> PolarizationMeasurements => _polarizationMeasurements;

        /// <summary>
        /// Flattens every DMM measurement of every polarization and keeps each repetition index
        /// once, in first-seen order. For example, two polarizations each with indices 0 and 1 give
        /// [0, 1]. A new list is built on each read.
        /// </summary>
        public IReadOnlyCollection<long> Repetitions => 
            _polarizationMeasurements?
                .SelectMany(m => m.DMM.Measurements)
                .Select(r => r.RepetitionIndex)
                .Distinct()
                .ToList();

        /// <summary>
        /// Results. Values, statuses..
        /// </summary>
        public DSensTestResultsDto TestResults { get; private set; }

        public ILarsActionsProvider LarsActionsProvider { get; private set; }
        
        public ViewModelProperty<bool> IsReadOnly { get; private set; }

        public ViewModelProperty<bool> CanBeRestarted { get; }

        /// <summary>
        /// Value used by framework to determine if the Next button is enabled.
        /// </summary>
        public override bool IsValid => _isValid;

        /// <summary>
        /// InitializeData runs only if ResetCalibration returned success, so a failed restart
        /// leaves the current data on screen.
        /// </summary>
        public async Task Restart(ValueChangeReason context, CancellationToken cancellationToken)
        {
            await ResetCalibration(context, cancellationToken)
                .Check(_ => InitializeData(cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// After Get Results button pressed.
        /// </summary>
        public async Task OnTestResultFetchSuccess(DSensLarsDataDto dto, CancellationToken cancellationToken)
        {
            // The order is fixed: details, then calculation, then query. A failure stops all later
            // steps, so RefreshData is skipped and the old results remain. If dto or its Info is
            // null, a null software version is sent.
            await ValidationStateBuilder.Pure()
                .Check(_ => _courier.Send(new SetSystemDeviceCalibrationDetailsCommand(_testId.ComponentId.Value, dto?.Info?.SoftwareVersion),
                    cancellationToken))
                .Check(_ => _courier.Send(new CalculateDSensLarsDataCommand(_testId, dto), cancellationToken))
                .Bind(_ => _courier.Send(new GetDSensCalibrationDataQuery(_testId), cancellationToken))
                .Tap(RefreshData)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The configuration is loaded before the data, and the data step is skipped if loading the
        /// configuration fails.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            await ValidationStateBuilder.Pure()
                .Check(_ => InitializeLarsActionsProvider(cancellationToken))
                .Check(_ => InitializeData(cancellationToken))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Accept always succeeds; whether Next is enabled is decided by IsValid instead.
        /// </summary>
        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            return true.ToCompletedTask();
        }

        /// <summary>
        /// Map discards the DTO, so callers only learn about success or get the validation state.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> InitializeData(CancellationToken cancellationToken)
        {
            // The test's calibration is created on its first opening (the command keeps one already there).
            return await ValidationStateBuilder.Pure()
                .Check(_ => _courier.Send(new CreateDSensCalibrationContextCommand(_testId), cancellationToken))
                .Bind(_ => _courier.Send(new GetInitDSensCalibrationDataQuery(_testId), cancellationToken))
                .Tap(RefreshData)
                .Map(_ => Unit.Value)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Throws on a null response.
        /// </summary>
        private void RefreshData(DSensCalibrationDataDto response)
        {
            response.ThrowIfNull(nameof(response));
            
            // Polarizations are replaced only when present, so a response without them keeps the
            // earlier list, while TestResults below is overwritten even with null.
            if (response.Polarizations?.Polarizations != null)
            {
                _polarizationMeasurements = response.Polarizations.Polarizations;
                RaisePropertyChanged(nameof(PolarizationMeasurements));
                RaisePropertyChanged(nameof(Repetitions));
            }

            TestResults = response.Polarizations?.TestResults;
            RaisePropertyChanged(nameof(TestResults));

            //set flags
            _isValid = response.IsCalibrationCompleted;
            IsReadOnly.SetValue(response.IsReadOnly);
        }

        /// <summary>
        /// If the query fails, Tap does not run and LarsActionsProvider stays null.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> InitializeLarsActionsProvider(CancellationToken cancellationToken)
        {
            return await _courier
                .Send(new GetDSensConfigurationQuery(_testId), cancellationToken)
                .Tap(InitializeLarsActionsProvider)
                .Map(_ => Unit.Value)
                .ConfigureAwait(false);
        }

        private async Task<Result<Unit, IValidationState>> ResetCalibration(
            ValueChangeReason context,
            CancellationToken cancellationToken)
        {
            Result<bool> answer = await _restartTestService.AskAndRestart(context).ConfigureAwait(true);
            // If asking fails, an error named after this method is returned and the restart
            // command is never sent.
            if (answer.IsFailure)
            {
                return ValidationStateBuilder.Zero()
                    .AppendError(ValidationError.Create(nameof(ResetCalibration), "Failed to restart", string.Empty));
            }

            // Keeps the readings in the audit under the reason and starts the calibration over, as
            // the burette drive screen does.
            return await _courier
                .Send(new RestartDSensCalibrationCommand(_testId, context.ToDto()), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The flag makes repeated calls skip disposing the two properties, although the base
        /// Dispose is still called each time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    IsReadOnly.Dispose();
                    CanBeRestarted.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sending the configuration needs no follow-up here, so this returns an already completed
        /// task.
        /// </summary>
        public Task OnSentConfigSuccess(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the provider from the fetched configuration, with this instance supplying the
        /// callbacks and the two services shared with it.
        /// </summary>
        private void InitializeLarsActionsProvider(DSensLarsConfig larsConfig)
        {
            LarsActionsProvider = new LarsActionsProviderViewModel<DSensLarsConfig, DSensLarsDataDto>(larsConfig, this, _directConnectionService, _restartTestService);
        }
    }
}
