/*
 * Runs the dynamic eccentricity step of a staged wizard. It creates the test through the request
 * courier, loads it, and hands the returned test data to three child view models for setup,
 * execution and results. Each edit, focus change, band restart, or import from the LMDC device or
 * USB is sent as a command. The test is then queried again and revalidated, so the children,
 * command flags and notifications follow the stored state. The workflow state read in Init keys
 * most requests, while TestId from the loaded data keys the LMDC, USB, send and completion
 * requests, so loading must finish first.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Extensions;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Navigation.Commands;
using NorreRo.AWICC.Screens.DynamicEccentricity.Interfaces;
using NorreRo.AWICC.Services;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetIndicationCollectMethod;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicCalibrations.Commands.CalculateCalibrationResult;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.ResetNumberOfWeighings;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.RestartLeftIndications;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.RestartRightIndications;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendLeftLMDCData;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendLeftTestToAWI;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendRightLMDCData;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendRightTestToAWI;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetLeftUSBData;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetRightUSBData;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetDynamicEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetDynamicEccentricityTestOrder;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State.Indications;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorreRo.AWICC.Screens.DynamicEccentricity.ViewModel
{
    /// <summary>
    /// Passes itself as observer to TestExecution and to every left and right indication, and holds
    /// at most one conveyor observer, which Init tells about the conveyor under test.
    /// </summary>
    public class DynamicEccentricityViewModel : HubValidableStagedWizardViewModel, IDynamicEccentricityIndicationObserver, IConveyorObserverable
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly DynamicEccentricityTranslations _translations;
        /// <summary>
        /// Read once at the start of Init to obtain the sub-workflow state that identifies the
        /// test.
        /// </summary>
        private IWorkflowStateHook _workflowStateHook;

        /// <summary>
        /// Validates the whole test DTO in Validate; its validations and hints are spread over the
        /// setup fields and every indication.
        /// </summary>
        private readonly IValidatableStateManager<DynamicEccentricityTestDto>
            _stateManager;
        /// <summary>
        /// Evaluates per-indication state from both indication lists, the focused position and the
        /// focused band; the result is pushed into TestExecution by ValidateAndSetState.
        /// </summary>
        private readonly IStateManager<DynamicEccentricityIndicationsStateDataDto>
            _indicationStateManager;

        private readonly ICancelTestDialogFactory _cancelTestDialogFactory;
        private readonly IVisualizationService _visualizationService;
        private readonly IIndicationUSBService _indicationUSBService;
        private readonly IDirectConnectionService _directConnectionService;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// These flags back the CanExecute delegates of the restart and LMDC commands and are
        /// overwritten from the DTO's actions state on every ValidateAndSetState, so they hold
        /// whatever the last reload reported.
        /// </summary>
        private bool _canRestartLeftBand;
        private bool _canRestartRightBand;
        private bool _canSendLeftTestToAWI;
        private bool _canLoadLeftFromLMDC;
        /// <summary>
        /// The two collected flags are not tied to a command; RestartLMDC reads them to decide
        /// whether the audit reason dialog may be dismissed.
        /// </summary>
        private bool _leftTestResultsCollected;
        private bool _canSendRightTestToAWI;
        private bool _canLoadRightFromLMDC;
        private bool _rightTestResultsCollected;
        /// <summary>
        /// Null until Init runs; its TestId supplies article, lane, conveyor and stage for the
        /// create, query, reset and restart requests, so those cannot run before Init.
        /// </summary>
        private ProgressScreenSubWorkflowState _testState;
        /// <summary>
        /// Set from the loaded test in InitData and used by the candidate, the LMDC, USB and send
        /// commands; it stays at its default if loading fails.
        /// </summary>
        private CertificateTestId TestId;
        private bool _isDisposed;
        /// <summary>
        /// Index of the focused indication, passed to the indication state evaluation; GotFocus
        /// updates it and a finished band restart sets it back to 0.
        /// </summary>
        private int _currentPosition;
        /// <summary>
        /// Null until an indication gets focus; copied onto each reloaded DTO before validation,
        /// and passed to the indication state only from GotFocus or a refresh with rangeChanged
        /// set.
        /// </summary>
        private bool? _isLeftBand;
        private IConveyorObserver _conveyorObserver;

        public DynamicEccentricityTestSetupViewModel TestSetup { get; }
        public DynamicEccentricityTestExecutionViewModel TestExecution { get; }
        public DynamicEccentricityTestResultsViewModel TestResults { get; }
        /// <summary>
        /// Exactly one of the three entry flags becomes true when the collect method matches one of
        /// the three known values; all stay false if the query fails.
        /// </summary>
        public ViewModelProperty<bool> IsLMDCEntry { get; } = new(false, ViewModelPropertyOptions.ReadOnly);
        public ViewModelProperty<bool> IsUSBEntry { get; } = new(false, ViewModelPropertyOptions.ReadOnly);
        public ViewModelProperty<bool> IsManualEntry { get; } = new(false, ViewModelPropertyOptions.ReadOnly);

        public ICommand RestartLeftBandCommand { get; }
        public ICommand RestartRightBandCommand { get; }
        public ICommand LoadRightLMDCCommand { get; }
        public ICommand SendRightTestToAWICommand { get; }
        public ICommand LoadLeftLMDCCommand { get; }
        public ICommand SendLeftTestToAWICommand { get; }
        public ICommand LoadLeftFromUSBCommand { get; }
        public ICommand LoadRightFromUSBCommand { get; }

        /// <summary>
        /// Public and settable, but ValidateAndSetState overwrites both USB flags from the DTO on
        /// every reload, so an outside value lasts only until the next reload.
        /// </summary>
        public bool CanLoadLeftFromUSB { get; set; }
        public bool CanLoadRightFromUSB { get; set; }

        /// <summary>
        /// The screen is valid only while all three sections are valid; Accept falls back on this
        /// when completion fails without an error-severity error.
        /// </summary>
        public override bool IsValid => TestSetup.IsValid && TestExecution.IsValid && TestResults.IsValid;

        /// <summary>
        /// The base constructor gets translations?.Title before the body runs, so a null
        /// translations argument gives the base a null title first, and then the check in the body
        /// throws.
        /// </summary>
        public DynamicEccentricityViewModel(ILogger logger,
                                            IRequestCourier mediator,
                                            IScreenElementFactory screenElementFactory,
                                            DynamicEccentricityTranslations translations,
                                            IWorkflowStateHook workflowStateHook,
                                            Master.MasterTranslations masterTranslations,
                                            IStateManager<DynamicEccentricityIndicationsStateDataDto>
                                                indicationStateManager,
                                            IValidatableStateManager<DynamicEccentricityTestDto>
                                                stateManager,
                                            IHeaderModel headerModel,
                                            ICancelTestDialogFactory cancelTestDialogFactory,
                                            IDialogService dialogService,
                                            IVisualizationService visualizationService,
                                            IIndicationUSBService indicationUSBService,
                                            IDirectConnectionService directConnectionService) : base(headerModel, logger, mediator, masterTranslations, translations?.Title)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
            _indicationStateManager = indicationStateManager ?? throw new ArgumentNullException(nameof(indicationStateManager));
            _cancelTestDialogFactory = cancelTestDialogFactory ?? throw new ArgumentNullException(nameof(cancelTestDialogFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _indicationUSBService = indicationUSBService ?? throw new ArgumentNullException(nameof(indicationUSBService));

            // Children are created by key through the factory and must be released through the
            // same factory, which Dispose does.
            TestSetup = screenElementFactory.CreateElement<DynamicEccentricityTestSetupViewModel>("DYNAMIC-ECCENTRICITY-TEST-SETUP");
            TestExecution = screenElementFactory.CreateElement<DynamicEccentricityTestExecutionViewModel>("DYNAMIC-ECCENTRICITY-TEST-EXECUTION");
            TestResults = screenElementFactory.CreateElement<DynamicEccentricityTestResultsViewModel>("DYNAMIC-ECCENTRICITY-TEST-RESULTS");

            // Registering the children lets the base class include their validity and
            // notifications; Dispose removes them again before releasing the elements.
            AddValidables(TestSetup, TestExecution, TestResults);
            AddNotifiables(TestSetup, TestExecution, TestResults);

            // Restart and send commands pass a default token and resume on the captured context,
            // while the USB commands resume with ConfigureAwait(false); each CanExecute only reads
            // the flags last set by ValidateAndSetState.
            RestartLeftBandCommand = new RelayCommand(async () => await RestartLeftBand(default).ConfigureAwait(true), () => _canRestartLeftBand);
            RestartRightBandCommand = new RelayCommand(async () => await RestartRightBand(default).ConfigureAwait(true), () => _canRestartRightBand);
            LoadLeftLMDCCommand = new RelayCommand(LoadLeftFromLMDC, () => _canLoadLeftFromLMDC);
            SendLeftTestToAWICommand = new RelayCommand(async () => await SendLeftTestToAWI(default).ConfigureAwait(true), () => _canSendLeftTestToAWI);
            LoadRightLMDCCommand = new RelayCommand(LoadRightFromLMDC, () => _canLoadRightFromLMDC);
            SendRightTestToAWICommand = new RelayCommand(async () => await SendRightTestToAWI(default).ConfigureAwait(true), () => _canSendRightTestToAWI);
            LoadLeftFromUSBCommand = new RelayCommand(async () => await LoadLeftFromUSB().ConfigureAwait(false), () => CanLoadLeftFromUSB);
            LoadRightFromUSBCommand = new RelayCommand(async () => await LoadRightFromUSB().ConfigureAwait(false), () => CanLoadRightFromUSB);
        }

        /// <summary>
        /// Runs the base initialisation only after the workflow state is read, then creates the
        /// test, recalculates the calibration result and loads the screen data.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            // Must come first: every request below builds its key from this state.
            _testState = _workflowStateHook.GetState<ProgressScreenSubWorkflowState>();

            await base.Init(cancellationToken).ConfigureAwait(false);

            // Result chain: a failed create skips the rest; Check runs the recalculation and turns
            // its failure into a failure of the chain, and InitData runs only when both succeed.
            await RequestCourier
                .Send(new CreateDynamicEccentricityTestCommand(_testState.TestId.Stage,
                        _testState.TestId.ArticleId,
                        _testState.TestId.LaneNumber,
                        _testState.TestId.ConveyorNumber),
                        cancellationToken)
                .Check(_ => RequestCourier
                    .Send(new CalculateCalibrationResultCommand(_testState.ToDto()), cancellationToken))
                .Tap(() => InitData(cancellationToken))
                .ConfigureAwait(false);

            // Runs after the chain whatever its outcome, and is skipped when no conveyor observer
            // is attached.
            _conveyorObserver?.SelectedConveyorChanged(_testState.TestId.ConveyorNumber, AwiccTestType.Dynamic);
        }

        /// <summary>
        /// Loads the collect method and the test, initialises the three children from it, attaches
        /// the observer to each indication and validates once before listening for weighing count
        /// changes.
        /// </summary>
        private async Task InitData(CancellationToken cancellationToken)
        {
            (await RequestCourier
                .Send(new GetIndicationCollectMethodQuery(), cancellationToken)
                .ConfigureAwait(true))
                .Tap((collectMethod) =>
                {
                    IsManualEntry.Value = collectMethod == IndicationCollectMethod.Manual;
                    IsLMDCEntry.Value = collectMethod == IndicationCollectMethod.LMDC;
                    IsUSBEntry.Value = collectMethod == IndicationCollectMethod.USB;
                });

            var query = new GetDynamicEccentricityTestQuery(_testState.TestId.ArticleId, _testState.TestId.LaneNumber, _testState.TestId.ConveyorNumber, _testState.TestId.Stage);

            // TestSetup.Initialize gets the whole query response before Map narrows it to the DTO;
            // the later taps run only when the query succeeded, in the order written, and set
            // TestId before the children that may use it.
            await (await RequestCourier
                .Send(query, cancellationToken)
                .Tap(TestSetup.Initialize)
                .ConfigureAwait(true))
                .Map(x => x.Dto)
                .Tap(x => x.IsLeftBand = _isLeftBand)
                .Tap(testData => TestId = testData.TestId)
                .Tap(testData => TestExecution.Initialize(testData, this, cancellationToken))
                .Tap(testData => TestResults.Initialize(testData, cancellationToken))
                .Tap(testData =>
                {
                    // Reads the lists as they stand after TestExecution.Initialize, so each
                    // indication present at that point gets this view model as observer; lists
                    // rebuilt later get it through the restart calls instead.
                    foreach (var i in TestExecution.LeftIndications.Value)
                    {
                        i.AttachObserver(this);
                    }

                    foreach (var i in TestExecution.RightIndications.Value)
                    {
                        i.AttachObserver(this);
                    }
                })
                .Tap(testData => ValidateAndSetState(testData, isLeftBand: null, cancellationToken: cancellationToken))
                .ConfigureAwait(false);

            // Subscribed after loading, so values set during Initialize and SetData do not send a
            // reset command.
            TestSetup.NumberOfRepeatingWeighings.AfterValueChange += NumberOfRepeatingWeighingsAfterValueChange;
        }

        /// <summary>
        /// As an event handler it is async void, so the value change does not wait for the reset,
        /// rebuild and refresh to finish.
        /// </summary>
        private async void NumberOfRepeatingWeighingsAfterValueChange(object sender, AfterValueChangeEventArgs<int?> e)
        {
            // A null count is sent as 0 through GetValueOrDefault.
            await RequestCourier
                .Send(new ResetDynamicEccentricityNumberOfWeighingsTestCommand(_testState.TestId.ArticleId,
                    _testState.TestId.LaneNumber,
                    _testState.TestId.ConveyorNumber,
                    _testState.TestId.Stage,
                    e.Value.GetValueOrDefault()))
                .Finally(resp =>
                                        {
                                            TestSetup.NumberOfRepeatingWeighings.RegisterValidatedResult(resp);
                                            return resp;
                                        })
                .Tap(() => RecreateIndications(default, ValueChangeEvents.BeforeValueChange | ValueChangeEvents.AfterValueChange))
                .Tap(() => Refresh(default))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Reloads the test and rebuilds both indication lists from the stored execution data,
        /// passing this view model as observer of the new indications; raisedEvents limits which
        /// change events the rebuild raises.
        /// </summary>
        private async Task<Result<DynamicEccentricityTestDto, IValidationState>> RecreateIndications(CancellationToken cancellationToken, ValueChangeEvents raisedEvents = ValueChangeEvents.All)
        {
            return await RequestCourier
                .Send(new GetDynamicEccentricityTestQuery(_testState.TestId.ArticleId, _testState.TestId.LaneNumber, _testState.TestId.ConveyorNumber, _testState.TestId.Stage), cancellationToken)
                .Map(x => x.Dto)
                .Tap(test => TestExecution.RestartAllIndications(test.Execution.LeftIndications, test.Execution.RightIndications, this, raisedEvents))
                .ConfigureAwait(true);
        }
        /// <summary>
        /// Same reload as RecreateIndications but rebuilds only the left list, raising all change
        /// events.
        /// </summary>
        private async Task<Result<DynamicEccentricityTestDto, IValidationState>> RecreateLeftIndications(CancellationToken cancellationToken)
        {
            return await RequestCourier
                .Send(new GetDynamicEccentricityTestQuery(_testState.TestId.ArticleId, _testState.TestId.LaneNumber, _testState.TestId.ConveyorNumber, _testState.TestId.Stage), cancellationToken)
                .Map(x => x.Dto)
                .Tap(test => TestExecution.RestartLeftIndications(test.Execution.LeftIndications, this, ValueChangeEvents.All))
                .ConfigureAwait(true);
        }
        /// <summary>
        /// Same reload as RecreateIndications but rebuilds only the right list, raising all change
        /// events.
        /// </summary>
        private async Task<Result<DynamicEccentricityTestDto, IValidationState>> RecreateRightIndications(CancellationToken cancellationToken)
        {
            return await RequestCourier
                .Send(new GetDynamicEccentricityTestQuery(_testState.TestId.ArticleId, _testState.TestId.LaneNumber, _testState.TestId.ConveyorNumber, _testState.TestId.Stage), cancellationToken)
                .Map(x => x.Dto)
                .Tap(test => TestExecution.RestartRightIndications(test.Execution.RightIndications, this, ValueChangeEvents.All))
                .ConfigureAwait(true);
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // The candidate is built from the current child values; a failed completion skips the
            // recalculation, and a failed recalculation turns a successful completion into a
            // failure.
            var result = await RequestCourier
                .Send(new CompleteDynamicEccentricityTestCommand(CreateCandidate()), cancellationToken)
                .Check(_ => RequestCourier
                    .Send(new CalculateCalibrationResultCommand(_testState.ToDto()), cancellationToken))
                .ConfigureAwait(false);

            // && binds tighter than ||. The screen is accepted when completion and recalculation
            // succeeded, or when they failed with no error-severity error and all three sections
            // are valid.
            return result.IsSuccess || !result.Error.ToErrors().Any(x => x.Severity == ErrorSeverity.Error) && IsValid;
        }

        /// <summary>
        /// The _isDisposed guard makes repeated calls unregister and release the children only
        /// once, while the base Dispose is still called each time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(TestSetup, TestExecution, TestResults);
                    RemoveNotifiables(TestSetup, TestExecution, TestResults);
                    _screenElementFactory.ReleaseElement(TestSetup);
                    _screenElementFactory.ReleaseElement(TestExecution);
                    _screenElementFactory.ReleaseElement(TestResults);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Pushes the state manager's validations and hints onto the setup fields and every
        /// indication, then decides whether the LMDC indications error notification is shown.
        /// </summary>
        private async Task Validate(DynamicEccentricityTestDto dynamicEccentricity, CancellationToken cancellationToken)
        {
            var result = await _stateManager.ValidateWithObjectStateEvaluation(dynamicEccentricity, cancellationToken).ConfigureAwait(false);

            // Removed first so the notification stays only if one of the checks at the end of this
            // method adds it again.
            RemoveManualNotification(ChangeableString.Create(_translations, t => t.LMDCIndicationsError), NotificationSeverity.Error);

            // Validations feed the validated result of each field; hints feed only the notified
            // result.
            var validations = result.GetValidations();
            var hints = result.GetHints();

            // Tolerance receives the Error part of the built state, while the weighing count
            // receives the built result itself.
            TestSetup.Tolerance.RegisterValidatedResult(ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(), validations).Error);
            TestSetup.NumberOfRepeatingWeighings.RegisterValidatedResult(ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(), validations));

            // Every indication gets a fresh state built from the same full set of validations; no
            // per-indication filtering happens in this method.
            foreach (NumericViewModelPropertyEx<decimal> i in TestExecution.LeftIndications.Value.Select(x => x.Indication))
            {
                IValidationState validationState = ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(), validations).Error;
                i.RegisterValidatedResult(validationState);
                i.RegisterNotifiedResult(ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(), hints).Error);

                // Outside manual entry the validation errors are also appended to the notified
                // result, so they show alongside the hints.
                if (!IsManualEntry)
                {
                    i.AppendNotifiedResult(validationState);
                }
            }

            foreach (NumericViewModelPropertyEx<decimal> i in TestExecution.RightIndications.Value.Select(x => x.Indication))
            {
                IValidationState validationState = ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(), validations).Error;
                i.RegisterValidatedResult(validationState);
                i.RegisterNotifiedResult(ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(), hints).Error);

                if (!IsManualEntry)
                {
                    i.AppendNotifiedResult(validationState);
                }
            }

            // This flag still holds the value from the previous ValidateAndSetState, because
            // Validate runs before the flags are refreshed.
            if (_canLoadLeftFromLMDC)
            {
                //if we are not in manual mode, we need to validate that all the indications have been loaded
                if (TestExecution.LeftIndications.Value.Any(d => !d.IsValid)) { AddManualNotification(ChangeableString.Create(_translations, t => t.LMDCIndicationsError), NotificationSeverity.Error); }
            }

            if (_canLoadRightFromLMDC)
            {
                //if we are not in manual mode, we need to validate that all the indications have been loaded
                if (TestExecution.RightIndications.Value.Any(d => !d.IsValid)) { AddManualNotification(ChangeableString.Create(_translations, t => t.LMDCIndicationsError), NotificationSeverity.Error); }
            }
        }

        /// <summary>
        /// Recalculates the calibration result, ignoring its outcome, then reloads the test and
        /// revalidates. The band goes to the indication state only when rangeChanged is true:
        /// IndicationChanged(false) passes null, IndicationChanged(true) passes the current
        /// _isLeftBand.
        /// </summary>
        private async Task Refresh(CancellationToken cancellationToken, bool rangeChanged = false)
        {
            await RequestCourier
                .Send(new CalculateCalibrationResultCommand(_testState.ToDto()), cancellationToken)
                .ConfigureAwait(false);

            await RequestCourier
                .Send(new GetDynamicEccentricityTestQuery(_testState.TestId.ArticleId, _testState.TestId.LaneNumber, _testState.TestId.ConveyorNumber, _testState.TestId.Stage), cancellationToken)
                .Map(x => x.Dto)
                .Tap(x => x.IsLeftBand = _isLeftBand)
                .Tap(async test => await ValidateAndSetState(
                                                            test,
                                                            cancellationToken: cancellationToken,
                                                            isLeftBand: rangeChanged ? _isLeftBand : null)
                                                    .ConfigureAwait(true))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Order matters: validation first, then indication state, then the children's data and
        /// finally the command flags, so the flags always describe the DTO just shown.
        /// </summary>
        private async Task ValidateAndSetState(DynamicEccentricityTestDto dto, bool? isLeftBand, CancellationToken cancellationToken)
        {
            await Validate(dto, cancellationToken).ConfigureAwait(true);

            (await CalculateIndicationsState(dto, isLeftBand, _currentPosition).ConfigureAwait(true))
                .Check(d => TestExecution.SetLeftIndicationData(d.LeftIndications))
                .Check(d => TestExecution.SetRightIndicationData(d.RightIndications));

            TestExecution.SetData(dto.Setup.Tolerance, dto.CurrentState.ExecutionState.Enabled);
            TestSetup.SetData(dto);
            TestResults.SetResultData(dto);

            // These flags come straight from the DTO's actions state; the commands read them on
            // their next CanExecute.
            _canRestartLeftBand = dto.CurrentState.ActionsState.CanRestartLeftBand;
            _canRestartRightBand = dto.CurrentState.ActionsState.CanRestartRightBand;

            _canLoadLeftFromLMDC = dto.CurrentState.ActionsState.LoadLeftTestResultsEnabled;
            _canSendLeftTestToAWI = dto.CurrentState.ActionsState.SendLeftTestToAWIEnabled;
            _leftTestResultsCollected = dto.LeftTestResultsCollected;

            _canLoadRightFromLMDC = dto.CurrentState.ActionsState.LoadRightTestResultsEnabled;
            _canSendRightTestToAWI = dto.CurrentState.ActionsState.SendRightTestToAWIEnabled;
            _rightTestResultsCollected = dto.RightTestResultsCollected;

            CanLoadLeftFromUSB = dto.CurrentState.ActionsState.LoadLeftFromUSBIsEnabled;
            CanLoadRightFromUSB = dto.CurrentState.ActionsState.LoadRightFromUSBIsEnabled;
        }

        /// <summary>
        /// Evaluates per-indication state from both lists, the given position and band, and wraps
        /// the outcome in a Result through ValidationStateBuilder.Pure. The default position of 0
        /// is not used by the one caller, which passes _currentPosition.
        /// </summary>
        private async Task<Result<DynamicEccentricityIndicationsStateDataDto, IValidationState>> CalculateIndicationsState(DynamicEccentricityTestDto dto, bool? isLeftBand, int currentPosition = 0)
        {
            return ValidationStateBuilder.Pure((await _indicationStateManager.EvaluateObjectState(new DynamicEccentricityIndicationsStateDataDto(dto.Execution.LeftIndications, dto.Execution.RightIndications, currentPosition, isLeftBand))
                                                                            .ConfigureAwait(true)));
        }


        /// <summary>
        /// Returns the chosen reason when the modal is accepted and null when it is not accepted or
        /// has no selection; the finally block releases the dialog even when showing it throws.
        /// </summary>
        private ValueChangeReason? ShowRestartDialog(bool dismissable)
        {
            RestartTestDialogViewModel restartDialog = null;
            try
            {
                restartDialog = _cancelTestDialogFactory.CreateRestartDialog(dismissable);
                return _visualizationService.ShowModalWorkspace(restartDialog) ? restartDialog.SelectedReason?.Value : null;
            }
            finally
            {
                _cancelTestDialogFactory.Release(restartDialog);
            }
        }

        private async Task RestartLeftBand(CancellationToken cancellationToken)
        {
            await RestartEccentricityBand<RestartLeftDynamicEccentricityCommand>(cancellationToken).ConfigureAwait(false);
        }

        private async Task RestartRightBand(CancellationToken cancellationToken)
        {
            await RestartEccentricityBand<RestartRightDynamicEccentricityCommand>(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// T selects the band. The LMDC step may stop the restart or skip the audit reason. A null
        /// reason from the dialog aborts. Otherwise the restart command carries the reason text, or
        /// null when the selection was skipped, and on success the band is rebuilt and the screen
        /// refreshed.
        /// </summary>
        private async Task RestartEccentricityBand<T>(CancellationToken cancellationToken)
        {
            RestartOptions lmdcRestartOptions = new();

            await RestartLMDC<T>(lmdcRestartOptions, cancellationToken).ConfigureAwait(false);
            // RestartLMDC sets Continue to false when the device answer is missing or the device
            // data could not be saved.
            if (!lmdcRestartOptions.Continue)
            {
                return;
            }

            ValueChangeReason? reason = default;
            if (!lmdcRestartOptions.SkipAuditReasonSelection)
            {
                reason = ShowRestartDialog(lmdcRestartOptions.CanDismiss);
                // Null means the dialog was not accepted or no reason was chosen, and nothing is
                // sent.
                if (reason == default)
                {
                    return;
                }
            }

            // Any T other than the two restart commands throws here; the same switch shape recurs
            // in RestartLMDC.
            Task<Result<Unit, IValidationState>> send = typeof(T) switch
                                                        {
                                                            Type type when type == typeof(RestartLeftDynamicEccentricityCommand) => RequestCourier
                                                                                            .Send(new RestartLeftDynamicEccentricityCommand(
                                                                                                          _testState.TestId.ArticleId,
                                                                                                          _testState.TestId.ConveyorNumber,
                                                                                                          _testState.TestId.LaneNumber,
                                                                                                          _testState.TestId.Stage,
                                                                                                          reason?.ToString()), cancellationToken)
                                                                                            .Tap(() => RecreateLeftIndications(cancellationToken)),
                                                            Type type when type == typeof(RestartRightDynamicEccentricityCommand) => RequestCourier
                                                                                            .Send(new RestartRightDynamicEccentricityCommand(
                                                                                                          _testState.TestId.ArticleId,
                                                                                                          _testState.TestId.ConveyorNumber,
                                                                                                          _testState.TestId.LaneNumber,
                                                                                                          _testState.TestId.Stage,
                                                                                                          reason?.ToString()), cancellationToken)
                                                                                            .Tap(() => RecreateRightIndications(cancellationToken)),
                                                            _ => throw new InvalidOperationException()
                                                        };

            // The refresh runs only on success, while Finally resets the focus position to 0 on
            // both outcomes.
            await send
                .Tap(async () => await Refresh(cancellationToken).ConfigureAwait(true))
                .Finally(c => _currentPosition = 0)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Fills the options for a band restart. Only under LMDC entry does the device answer
        /// matter; Continue is only ever set to false here and CanDismiss only ever to false.
        /// </summary>
        public virtual async Task RestartLMDC<T>(RestartOptions context, CancellationToken cancellationToken)
        {
            // A missing execution view model or list counts as no confirmed indication, through
            // the null-conditional chain and ?? false.
            bool anyIndicationsConfirmed = typeof(T) switch
                                           {
                                               Type type when type == typeof(RestartLeftDynamicEccentricityCommand) => TestExecution?.LeftIndications?.Value?
                                                   .Any(x => x.IsConfirmed)
                                                   ?? false,
                                               Type type when type == typeof(RestartRightDynamicEccentricityCommand) => TestExecution?.RightIndications?.Value?
                                                   .Any(x => x.IsConfirmed)
                                                   ?? false,
                                               _ => throw new InvalidOperationException()
                                           };

            TaskCompletionSource<Maybe<bool>> canDismissAuditReason = new();
            // Set at the very start of the callback, so a callback that is still saving when the
            // call returns is awaited below instead of being replaced by None.
            var callbackInvoked = false;

            if (IsLMDCEntry)
            {
                if (!anyIndicationsConfirmed)
                {
                    // With no confirmed indication, the device is asked to discard the test order
                    // or return its response; the callback saves that response into the band being
                    // restarted.
                    _directConnectionService
                        .DiscardTestOrderOrGetResponse<PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestOrder, TestOrderDto>(new SingleStringParam(),
                        async (dto) =>
                        {
                            callbackInvoked = true;
                            var result = await (typeof(T) switch
                            {
                                Type type when type == typeof(RestartLeftDynamicEccentricityCommand) => SaveLeftDataFromLMDC(dto, cancellationToken),
                                Type type when type == typeof(RestartRightDynamicEccentricityCommand) => SaveRightDataFromLMDC(dto, cancellationToken),
                                _ => throw new InvalidOperationException()
                            }).ConfigureAwait(true);

                            // A failed save yields None, so the restart stops with Continue set to
                            // false.
                            if (result.IsFailure)
                            {
                                canDismissAuditReason.SetResult(Maybe<bool>.None);
                                return;
                            }
                            //Ask if the reason can be dismissed

                            bool showDismissableReason = typeof(T) switch
                            {
                                Type type when type == typeof(RestartLeftDynamicEccentricityCommand) => _leftTestResultsCollected,
                                Type type when type == typeof(RestartRightDynamicEccentricityCommand) => _rightTestResultsCollected,
                                _ => throw new InvalidOperationException()
                            };

                            // Counts as device data only when at least one record has a timestamp
                            // other than DateTime.MinValue; a null anywhere in the chain gives
                            // false.
                            bool haveLMDCData = dto?.AWITestOrderResponse
                                                                ?.Test
                                                                ?.TestExecution
                                                                ?.WeighingIndicationRecords
                                                                ?.Any(x => x.IndicationTS != DateTime.MinValue)
                                                                ?? false;

                            // The bool converts to Maybe implicitly. Left band, results collected
                            // false, one timestamped record: false OR false gives false, so
                            // CanDismiss becomes false and a non-dismissable dialog is shown.
                            Maybe<bool> dismissableMaybe = (typeof(T) switch
                            {
                                Type type when type == typeof(RestartLeftDynamicEccentricityCommand) => showDismissableReason,

                                Type type when type == typeof(RestartRightDynamicEccentricityCommand) => showDismissableReason,
                                _ => throw new InvalidOperationException()
                            }) || !haveLMDCData;

                            // When the device returned no timestamped record, the audit reason
                            // selection is skipped entirely. Set before the answer, whose
                            // awaiter goes on at once and reads it.
                            context.SkipAuditReasonSelection = !haveLMDCData;
                            canDismissAuditReason.SetResult(dismissableMaybe);
                        }
                        , cancellationToken);
                }
                else
                {
                    //Ask if the reason can be dismissed
                    bool canBeDismissible = typeof(T) switch
                    {
                        Type type when type == typeof(RestartLeftDynamicEccentricityCommand) => _leftTestResultsCollected,
                        Type type when type == typeof(RestartRightDynamicEccentricityCommand) => _rightTestResultsCollected,
                        _ => throw new InvalidOperationException()
                    };

                    // With confirmed indications the device is not contacted; dismissal depends
                    // only on whether that band's results were collected.
                    canDismissAuditReason.SetResult(canBeDismissible);
                }

                // If the call returns without having invoked the discard-or-fetch callback, the
                // answer counts as missing and the restart is stopped; a failed save of the device
                // data stops it too.
                if (!callbackInvoked && !canDismissAuditReason.Task.IsCompleted)
                {
                    canDismissAuditReason.SetResult(Maybe<bool>.None);
                }
            }
            else
            {
                // Outside LMDC entry the answer is true, which leaves Continue and CanDismiss as
                // the caller created them.
                canDismissAuditReason.SetResult(true);
            }

            if (context != null)
            {
                // Waits for the callback when it has started but not yet answered; with a null
                // context nothing is awaited.
                Maybe<bool> canDismissAuditReasonResult = await canDismissAuditReason.Task.ConfigureAwait(false);
                if (canDismissAuditReasonResult.HasNoValue)
                {
                    context.Continue = false;
                }

                // Both None and false end here, so a stopped restart also has CanDismiss cleared.
                if (!canDismissAuditReasonResult.GetValueOrDefault(false))
                {
                    context.CanDismiss = false;
                }
            }
        }

        /// <summary>
        /// Refreshes the whole screen after an indication change; rangeChanged decides whether the
        /// focused band reaches the indication state evaluation.
        /// </summary>
        public async Task IndicationChanged(bool rangeChanged)
        {
            await Refresh(default, rangeChanged).ConfigureAwait(true);
        }

        /// <summary>
        /// Reloads only when the focused position or band differs: focusing left position 2 twice
        /// sends one query. The fields are updated before the query so the evaluation uses the new
        /// focus.
        /// </summary>
        public async Task GotFocus(int position, bool isLeftBand, CancellationToken cancellationToken)
        {
            if (_currentPosition != position || _isLeftBand != isLeftBand)
            {
                _isLeftBand = isLeftBand;
                _currentPosition = position;
                await RequestCourier
                    .Send(new GetDynamicEccentricityTestQuery(_testState.TestId.ArticleId, _testState.TestId.LaneNumber, _testState.TestId.ConveyorNumber, _testState.TestId.Stage), cancellationToken)
                    .Map(x => x.Dto)
                    .Tap((x) => x.IsLeftBand = _isLeftBand)
                    .Tap(async dyn => await ValidateAndSetState(dyn, isLeftBand, cancellationToken).ConfigureAwait(true))
                    .ConfigureAwait(true);
                _currentPosition = position;
            }
        }

        /// <summary>
        /// Built from TestId set in InitData and the candidates of the three children; Accept sends
        /// it to complete the test.
        /// </summary>
        private DynamicEccentricityTestCandidate CreateCandidate()
        {
            return new DynamicEccentricityTestCandidate
            {
                TestId = this.TestId,
                Setup = TestSetup.CreateCandidate(),
                Execution = TestExecution.CreateCandidate(),
                Results = TestResults.CreateCandidate()
            };
        }


        #region Indication sources
        /// <summary>
        /// Starts an LMDC fetch and returns without waiting; when the service calls back with a
        /// test order, the left data is saved and the screen refreshed.
        /// </summary>
        private void LoadLeftFromLMDC()
        {
            _directConnectionService
                .FetchTestOrderResponse<PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestOrder, TestOrderDto>((testOrder) => SaveLeftDataFromLMDC(testOrder, default), CancellationToken.None);
        }

        /// <summary>
        /// Builds the left test order from the loaded TestId and the weighing count, a null count
        /// becoming 0, and hands it to the direct connection; its callback records that the left
        /// test was sent.
        /// </summary>
        private async Task SendLeftTestToAWI(CancellationToken cancellationToken)
        {
            var query = new GetDynamicEccentricityTestOrderQuery(TestId.Stage.Name, TestId.LaneNumber, TestId.ConveyorNumber, TestId.ArticleId, TestSetup.NumberOfRepeatingWeighings.Value.GetValueOrDefault(), true);

            (await RequestCourier.Send(query, cancellationToken).ConfigureAwait(false))
                    .Tap((testOrder) =>
                    {
                        _directConnectionService
                            .SendTestOrder<TestOrderDto, PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestOrder>(testOrder, async (to) =>
                            {
                                await RequestCourier.Send(new SendLeftDynamicEccentricityTestToAWICommand(TestId.ConveyorNumber, TestId.LaneNumber, TestId.ArticleId, TestId.Stage.Name), cancellationToken).ConfigureAwait(false);
                            }, cancellationToken);
                    });

            // Runs whether or not the test order query succeeded.
            await Refresh(cancellationToken).ConfigureAwait(true);
        }


        /// <summary>
        /// Right-band counterpart of LoadLeftFromLMDC, using the right save path.
        /// </summary>
        private void LoadRightFromLMDC()
        {
            _directConnectionService
              .FetchTestOrderResponse<PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestOrder, TestOrderDto>((testOrder) => SaveRightDataFromLMDC(testOrder, default), CancellationToken.None);
        }

        /// <summary>
        /// Right-band counterpart of SendLeftTestToAWI; the final argument of the query is false
        /// for the right band.
        /// </summary>
        private async Task SendRightTestToAWI(CancellationToken cancellationToken)
        {
            var query = new GetDynamicEccentricityTestOrderQuery(TestId.Stage.Name, TestId.LaneNumber, TestId.ConveyorNumber, TestId.ArticleId, TestSetup.NumberOfRepeatingWeighings.Value.GetValueOrDefault(), false);
            (await RequestCourier.Send(query, cancellationToken).ConfigureAwait(false))
                    .Tap((testOrder) =>
                    {
                        _directConnectionService
                            .SendTestOrder<TestOrderDto, PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestOrder>(testOrder, async (to) =>
                            {
                                await RequestCourier.Send(new SendRightDynamicEccentricityTestToAWICommand(TestId.ConveyorNumber, TestId.LaneNumber, TestId.ArticleId, TestId.Stage.Name), cancellationToken).ConfigureAwait(false);
                            }, cancellationToken);
                    });
            // Runs whether or not the test order query succeeded.
            await Refresh(cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// The records are null when any link of the response chain is null and are sent as they
        /// are. Errors go to OnLMDCError; Finally refreshes on both outcomes and returns the
        /// original result, which RestartLMDC checks for failure.
        /// </summary>
        private Task<Result<Unit, IValidationState>> SaveLeftDataFromLMDC(TestOrderDto dto, CancellationToken cancellationToken)
        {
            return RequestCourier
                .Send(new SetLeftDynamicEccentricityLMDCCommand(dto?.AWITestOrderResponse?.Test?.TestExecution?.WeighingIndicationRecords,
                                                             TestId.ConveyorNumber,
                                                             TestId.LaneNumber,
                                                             TestId.ArticleId,
                                                             TestId.Stage.Name), cancellationToken)
                .TapError((x) => OnLMDCError(x))
                .Finally(async (t) =>
                {
                    await Refresh(cancellationToken).ConfigureAwait(true);
                    return t;
                });
        }

        /// <summary>
        /// Right-band counterpart of SaveLeftDataFromLMDC, with the same error handling and refresh
        /// on both outcomes.
        /// </summary>
        private Task<Result<Unit, IValidationState>> SaveRightDataFromLMDC(TestOrderDto dto, CancellationToken cancellationToken)
        {
            return RequestCourier
                .Send(new SetRightDynamicEccentricityLMDCCommand(dto?.AWITestOrderResponse?.Test?.TestExecution?.WeighingIndicationRecords,
                                                             TestId.ConveyorNumber,
                                                             TestId.LaneNumber,
                                                             TestId.ArticleId,
                                                             TestId.Stage.Name), cancellationToken)
                .TapError((x) => OnLMDCError(x))
                .Finally(async (t) =>
                {
                    await Refresh(cancellationToken).ConfigureAwait(true);
                    return t;
                });
        }

        /// <summary>
        /// Shows the error dialog only when an error carries the code LMDCFileCorruptedError; other
        /// errors open no dialog here.
        /// </summary>
        private void OnLMDCError(IValidationState validationState)
        {
            bool die = validationState
                .ToErrors()
                .Any(x => x.ErrorCode == "LMDCFileCorruptedError");

            if (die)
            {
                _dialogService
                    .ShowOkDialog(
                        title: ChangeableString.Create(_translations, t => t.LMDCErrorTitle),
                        description: ChangeableString.Create(_translations, t => t.LMDCFileCorruptedError),
                        okDescription: ChangeableString.Create(string.Empty));
            }
        }

        /// <summary>
        /// Shows the error dialog only when an error carries the code USBFileCorruptedError; other
        /// errors open no dialog here.
        /// </summary>
        private void OnUSBError(IValidationState validationState)
        {
            bool die = validationState
                .ToErrors()
                .Any(x => x.ErrorCode == "USBFileCorruptedError");

            if (die)
            {
                _dialogService
                    .ShowOkDialog(
                        title: ChangeableString.Create(_translations, t => t.USBErrorTitle),
                        description: ChangeableString.Create(_translations, t => t.USBFileCorruptedError),
                        okDescription: ChangeableString.Create(string.Empty));
            }
        }

        /// <summary>
        /// Reads the values from the USB service and saves them into the right band; an empty list
        /// still sends the command, with no records.
        /// </summary>
        private async Task LoadRightFromUSB()
        {
            var dto = GetUSBIndications();
            if (dto == null)
            {
                return;
            }
            await SaveRightDataFromUSB(dto, default).ConfigureAwait(false);
        }

        /// <summary>
        /// Numbers the values from 1 and stamps all with one clock time: [10.2, 10.4] becomes
        /// records 1 and 2 with the same timestamp. Errors go to OnUSBError, and Finally refreshes
        /// on both outcomes.
        /// </summary>
        private Task<Result<Unit, IValidationState>> SaveRightDataFromUSB(List<decimal> dto, CancellationToken cancellationToken)
        {
            var dtos = new List<IndicationUSBDataDto>();
            // DateTimeOffset.DateTime keeps the local clock time and drops the offset, so each
            // record carries the local time of this call.
            var timeNow = DateTimeOffset.Now;

            for (int i = 0; i < dto.Count; i++)
            {
                dtos.Add(new IndicationUSBDataDto
                {
                    Indication = dto[i],
                    Number = i + 1,
                    IndicationTS = timeNow.DateTime,
                });
            }

            return RequestCourier.Send(new SetDynamicEccentricityRightUSBCommand(dtos,
                                                     TestId.ConveyorNumber,
                                                     TestId.LaneNumber,
                                                     TestId.ArticleId,
                                                     TestId.Stage.Name), cancellationToken)
                                .TapError((x) => OnUSBError(x))
                                .Finally(async (t) =>
                                {
                                    await Refresh(cancellationToken).ConfigureAwait(true);
                                    return t;
                                });
        }

        /// <summary>
        /// Reads the values from the USB service and saves them into the left band; an empty list
        /// still sends the command, with no records.
        /// </summary>
        private async Task LoadLeftFromUSB()
        {
            var dto = GetUSBIndications();
            if (dto == null)
            {
                return;
            }
            await SaveLeftDataFromUSB(dto, default).ConfigureAwait(false);
        }

        /// <summary>
        /// Left-band counterpart of SaveRightDataFromUSB, with the same 1-based numbering, shared
        /// timestamp and refresh on both outcomes.
        /// </summary>
        private Task<Result<Unit, IValidationState>> SaveLeftDataFromUSB(List<decimal> dto, CancellationToken cancellationToken)
        {
            var dtos = new List<IndicationUSBDataDto>();
            var timeNow = DateTimeOffset.Now;
            for (int i = 0; i < dto.Count; i++)
            {
                dtos.Add(new IndicationUSBDataDto
                {
                    Indication = dto[i],
                    Number = i + 1,
                    IndicationTS = timeNow.DateTime,
                });
            }

            return RequestCourier.Send(new SetDynamicEccentricityLeftUSBCommand(dtos,
                                                     TestId.ConveyorNumber,
                                                     TestId.LaneNumber,
                                                     TestId.ArticleId,
                                                     TestId.Stage.Name), cancellationToken)
                                .TapError((x) => OnUSBError(x))
                                .Finally(async (t) =>
                                {
                                    await Refresh(cancellationToken).ConfigureAwait(true);
                                    return t;
                                });
        }
        /// <summary>
        /// Materialises the values into a list so the callers index and count a single enumeration.
        /// </summary>
        private List<decimal> GetUSBIndications()
        {
            return _indicationUSBService.GetIndicationValues().ToList();
        }

        #endregion

        /// <summary>
        /// Replaces any earlier observer and rejects null; Init later tells the attached observer
        /// which conveyor is under test.
        /// </summary>
        public void AttachObserver(IConveyorObserver conveyorObserver)
        {
            _conveyorObserver = conveyorObserver ?? throw new ArgumentNullException(nameof(conveyorObserver));
        }

        /// <summary>
        /// Afterwards Init skips the conveyor notification through its null-conditional call.
        /// </summary>
        public void DetachObserver()
        {
            _conveyorObserver = null;
        }
    }
}
