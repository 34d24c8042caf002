/*
 * Drives the burette drive calibration step of the wizard by sending commands and queries through
 * the request courier for one test, whose id comes from the workflow state hook at construction.
 * Initialize runs the base initialization, then loads the LARS configuration to build the actions
 * provider, then creates or loads the calibration data. Each step runs only if the one before
 * succeeded. LARS run results are stored, recalculated and reloaded, and Restart resets the
 * calibration and then reloads it. Every load ends in RefreshData, which sets the measurements,
 * validity and read-only state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.Services;
using NorreRo.CommonUi.Titrators.Workflow.Restart;
using NorreRo.TCC.Lars;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Commands;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Queries;
using PRIRONOR.Certificates.TCC.Application.Common.Calibrations;
using PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.LARS.Contracts;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using Castle.Core.Logging;
using PRIRONOR.Translations;
using NorreRo.TCC.Extensions;
using NorreRo.Engine.Integration;

namespace NorreRo.TCC.Screens.BuretteDriveCalibration.ViewModels
{
    public class BuretteDriveScreenViewModel : HubValidableWizardViewModel,
        ILarsActionsConfig<BuretteDriveLarsDto>, IRestartableWizardViewModel<ValueChangeReason>
    {
        private readonly IRequestCourier _courier;
        private readonly IDirectConnectionService _directConnectionService;
        private readonly IRestartTestService _restartTestService;
        /// <summary>
        /// Identifies the test and its component in every request and stays fixed for the view
        /// model's lifetime.
        /// </summary>
        private readonly DeviceTestId _testId;


        /// <summary>
        /// Null until the first successful load replaces it with a copy of the response's
        /// measurements.
        /// </summary>
        private List<BuretteDriveMeasurementDto> _measurements;
        /// <summary>
        /// Mirrors the completion flag of the last loaded response and is false before any load, so
        /// the step starts invalid.
        /// </summary>
        private bool _isValid;
        private bool _isDisposed;

        public BuretteDriveScreenViewModel(
            IRequestCourier courier,
            IDirectConnectionService directConnectionService,
            IRestartTestService restartDialogService,
            ILogger logger,
            BuretteDriveScreenTranslations translation,
            IWorkflowStateHook workflowStateHook)
            : base(logger, translation)
        {
            this._courier = courier ?? throw new ArgumentNullException(nameof(courier));
            this._testId = (workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook))).GetTestId();
            this._directConnectionService = directConnectionService
                                            ?? throw new ArgumentNullException(nameof(directConnectionService));
            this._restartTestService = restartDialogService
                                       ?? throw new ArgumentNullException(nameof(restartDialogService));

            // The screen starts read-only and becomes editable only when a loaded response says
            // so.
            this.IsReadOnly = new ViewModelProperty<bool>(true);
            this.CanBeRestarted = new ViewModelProperty<bool>(true);
        }

        public IReadOnlyCollection<BuretteDriveMeasurementDto> Measurements => this._measurements;

        /// <summary>
        /// Flattens the stroke repetitions of all measurements and keeps each index once, in
        /// first-seen order. For example, measurements with indices 1,2 and 2,3 give 1,2,3.
        /// SelectMany throws while _measurements is still null.
        /// </summary>
        public IReadOnlyCollection<long> Repetitions => this._measurements.SelectMany(m => m.StrokeRepetitions)
            .Select(r => r.StrokeRepetitionIndex).Distinct().ToList();

        public TestRunOptions StrokeLength { get; private set; }

        public ViewModelProperty<bool> IsReadOnly { get; private set; }

        public ViewModelProperty<bool> CanBeRestarted { get; }

        public override bool IsValid => this._isValid;

        public async Task Restart(ValueChangeReason context, CancellationToken cancellationToken)
        {
            // The data is reloaded only after a successful reset.
            await ResetCalibration(context, cancellationToken)
                .Check(_ => InitializeData(cancellationToken))
                .ConfigureAwait(false);
        }

        public async Task OnTestResultFetchSuccess(BuretteDriveLarsDto dto, CancellationToken cancellationToken)
        {
            // Sends three requests in order: store the software version reported by LARS on the
            // component, calculate the burette drive data from the run, then query the stored
            // calibration data. A failure stops the chain, so RefreshData runs only when all three
            // succeed. If dto or its Info is null, a null version is sent.
            await this._courier
                .Send(new SetSystemDeviceCalibrationDetailsCommand(this._testId.ComponentId.Value,
                    dto?.Info?.SoftwareVersion), cancellationToken)
                .Check(_ => this._courier.Send(new CalculateBuretteDriveLarsDataCommand(this._testId, dto),
                    cancellationToken))
                .Bind(_ =>
                    this._courier.Send(new GetBuretteDriveCalibrationDataQuery(this._testId), cancellationToken))
                .Tap(this.RefreshData)
                .ConfigureAwait(true);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // The actions provider is built before the data loads, and each step is skipped once
            // an earlier one fails.
            await base.Initialize(cancellationToken)
                .Pure()
                .Check(_ => InitializeLarsActionsProvider(cancellationToken))
                .Check(_ => InitializeData(cancellationToken))
                .ConfigureAwait(true);
        }

        private async Task<Result<Unit, IValidationState>> InitializeLarsActionsProvider(CancellationToken cancellationToken)
        {
            // The configuration is used only to build the provider, and the result is reduced to
            // Unit so the caller sees just success or failure.
            return await this._courier.Send(new GetBuretteDriveConfigurationQuery(this._testId), cancellationToken)
                .Tap(this.SetLarsActionsProvider)
                .Map(_ => Unit.Value)
                .ConfigureAwait(false);
        }        

        private async Task<Result<Unit, IValidationState>> InitializeData(CancellationToken cancellationToken)
        {
            // The test's calibration is created on its first opening (the command keeps one already there).
            return await this._courier
                .Send(new CreateBuretteDriveCalibrationContextCommand(this._testId), cancellationToken)
                .Bind(_ => this._courier.Send(new GetInitBuretteDriveCalibrationDataQuery(this._testId), cancellationToken))
                .Tap(this.RefreshData)
                .Map(_ => Unit.Value)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Leaving the step is never refused here.
        /// </summary>
        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            return true.ToCompletedTask();
        }

        private async Task<Result<Unit, IValidationState>> ResetCalibration(ValueChangeReason context, CancellationToken cancellationToken)
        {
            // The screen is locked before the restart is sent and stays locked until a later load
            // sets the flag from its response.
            this.IsReadOnly.SetValue(true, ValueChangeEvents.ModelChanged);
            return await this._courier.Send(new RestartBuretteDriveCalibrationCommand(this._testId, context.ToDto()),
                cancellationToken).ConfigureAwait(false);
        }

        protected override Task Init(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        private void RefreshData(BuretteDriveMeasurementsResponse response)
        {
            // Tap hands over a value only after a successful request.
            response.ThrowIfNull(nameof(response));
            // ToList copies the sequence, so later changes to the response's collection do not
            // reach this list.
            this._measurements = response.Measurements.Data.ToList();
            this.RaisePropertyChanged(nameof(this.Measurements));
            // Repetitions is derived from the measurements, so it is notified together with them.
            this.RaisePropertyChanged(nameof(this.Repetitions));
            this._isValid = response.IsCalibrationCompleted;
            // The change is tagged as coming from the model, made in code and made by the system.
            this.IsReadOnly.SetValue(response.IsReadOnly, ValueChangeEvents.ModelChanged | ValueChangeEvents.Programmatic | ValueChangeEvents.System);
        }

        protected override void Dispose(bool disposing)
        {
            // The guard means repeated calls release the two properties only once, while the base
            // Dispose is still called every time.
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    this.IsReadOnly.Dispose();
                    this.CanBeRestarted.Dispose();
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Null until InitializeLarsActionsProvider has succeeded.
        /// </summary>
        public ILarsActionsProvider LarsActionsProvider { get; private set; }

        /// <summary>
        /// No work is needed after LARS accepts the configuration.
        /// </summary>
        public Task OnSentConfigSuccess(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        private void SetLarsActionsProvider(BuretteDriveLarsConfig larsConfig)
        {
            // Passes this view model as the ILarsActionsConfig for BuretteDriveLarsDto, together
            // with the direct connection and restart services.
            this.LarsActionsProvider = new LarsActionsProviderViewModel<BuretteDriveLarsConfig, BuretteDriveLarsDto>(larsConfig, this, this._directConnectionService, this._restartTestService);
        }
    }
}
