/*
 * Runs the dynamic repeatability test screen. It creates the test, reads its data through
 * RequestCourier queries, and passes that data to three child view models for setup, execution and
 * results. Each edited field sends its own command and then calls Refresh, which recalculates the
 * calibration result, reads the test again, revalidates it and hands the new data back to the
 * children. Indications can be typed in by hand, loaded over the direct connection (LMDC) or
 * loaded from USB; the method is chosen once in InitData. Init must create the test and run
 * InitData before the change handlers are attached, because those handlers build their commands
 * from the TestId field that InitData fills.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Extensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetIndicationCollectMethod;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicCalibrations.Commands.CalculateCalibrationResult;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicCalibrations.Commands.DiscardCalibrationResult;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.AbandonTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ResetDynamicRepeatabilityTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SendTestToAWI;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetLMDCData;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetMeasuredBeltSpeed;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetMeasuredInfeedBeltSpeed;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetMeasuredOutfeedBeltSpeed;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetRecommendedCorrectionFactor;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetStandardDeviationTolerance;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetTolerance;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetUSBData;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatabilityIndications;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatabilityTestOrder;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State.Indications;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC;
using PRIRONOR.Translations;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ValidationError = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationError;
using NorreRo.AWICC.Services;

namespace NorreRo.AWICC.Screens.DynamicRepeatability.ViewModel
{
    /// <summary>
    /// Implements IIndicationObserver, so every indication view model it observes calls
    /// IndicationChanged when that indication is edited.
    /// </summary>
    public class DynamicRepeatabilityViewModel : AwiccTestViewModel, IAbandonableWizardViewModel,
        IIndicationObserver
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly DynamicRepeatabilityTranslations _translations;
        /// <summary>
        /// Validates the whole test DTO and evaluates its object state.
        /// ValidateAndCalculateTestState hands the single result it produces to every setup,
        /// execution and result field.
        /// </summary>
        private readonly IValidatableStateManager<DynamicRepeatabilityDto> _stateManager;
        private readonly IDirectConnectionService _directConnectionService;
        private readonly IDialogService _dialogService;
        private readonly IIndicationUSBService _indicationUSBService;
        /// <summary>
        /// Works out the state of each indication for one selected position;
        /// CalculateIndicationsState is its only user.
        /// </summary>
        private readonly IStateManager<DynamicRepeatabilityIndicationsStateDataDto>_indicationStateManager;
        /// <summary>
        /// InitData sets these from the collect method query. Each is compared against a single
        /// value, so at most one of IsManualEntry, IsLMDCEntry and IsUSBEntry is true.
        /// </summary>
        public ViewModelProperty<bool> IsLMDCEntry { get; } = new ViewModelProperty<bool>();
        public ViewModelProperty<bool> IsUSBEntry { get; } = new ViewModelProperty<bool>();

        public DynamicRepeatabilityTestSetupViewModel TestSetup { get; }

        public DynamicRepeatabilityTestExecutionViewModel TestExecution { get; }

        public DynamicRepeatabilityTestResultsViewModel TestResults { get; }

        public ICommand LoadLMDCCommand { get; }

        public ICommand LoadFromUSBCommand { get; }

        /// <summary>
        /// Overwritten on every validation pass from the test's ActionsState, so a value set from
        /// outside lasts only until the next refresh.
        /// </summary>
        public bool CanLoadFromUSB { get; set; }

        public ICommand SendTestToAWICommand { get; }

        /// <summary>
        /// Position last applied by SelectedPositionChanged; Restart sets it back to 0. Refresh and
        /// IndicationChanged do not update it.
        /// </summary>
        private int _currentPosition;

        private bool _isDisposed;

        /// <summary>
        /// Filled from the query result in InitData and used by most commands after that.
        /// CreateTestDto reads State.TestId instead, so it also works before this is set.
        /// </summary>
        private CertificateTestId TestId;

        /// <summary>
        /// Null-safe: gives false when TestExecution or its indication list is null, and also when
        /// the list is empty.
        /// </summary>
        private protected override bool AnyIndicationsConfirmed => TestExecution?
            .Indications.Value?.Any(x => x.IsConfirmed) ?? false;

        /// <summary>
        /// Recomputed on every read; the screen is valid only when all three child view models are
        /// valid.
        /// </summary>
        public override bool IsValid =>
            TestSetup.IsValid
            && TestExecution.IsValid
            && TestResults.IsValid;

        /// <summary>
        /// The commands' CanExecute delegates read flags that ValidateAndCalculateTestState resets
        /// after every refresh. Until the first refresh those flags keep their defaults.
        /// </summary>
        public DynamicRepeatabilityViewModel(IRequestCourier mediator, ILogger logger,
            IScreenElementFactory screenElementFactory,
            IWorkflowStateHook workflowStateHook,
            IValidatableStateManager<DynamicRepeatabilityDto> stateManager,
            IDialogService dialogService,
            IStateManager<DynamicRepeatabilityIndicationsStateDataDto> indicationStateManager,
            IDirectConnectionService directConnectionService,
            DynamicRepeatabilityTranslations translations, MasterTranslations masterTranslations, 
            IIndicationUSBService usbService,
            IHeaderModel headerModel)
            : base(directConnectionService, headerModel, logger, mediator, masterTranslations,
                translations?.Title, workflowStateHook, AwiccTestType.Dynamic) 
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));

            LoadLMDCCommand = new RelayCommand(LoadFromLMDC, () => CanLoadFromLMDC);
            LoadFromUSBCommand = new RelayCommand(async () => await LoadFromUSB().ConfigureAwait(false), () => CanLoadFromUSB);
            // Runs with CancellationToken.None, so a send started from the button cannot be
            // cancelled.
            SendTestToAWICommand = new RelayCommand(async () => await SendTestToAWI(CancellationToken.None).ConfigureAwait(true), () => CanSendTestToAWI);
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _indicationStateManager = indicationStateManager ?? throw new ArgumentNullException(nameof(indicationStateManager));
            _indicationUSBService = usbService ?? throw new ArgumentNullException(nameof(usbService));

            // The factory creates the child view models by key, and Dispose hands them back to the
            // same factory.
            TestSetup = screenElementFactory.CreateElement<DynamicRepeatabilityTestSetupViewModel>("DYNAMIC-REPEATABILITY-TEST-SETUP");
            TestExecution = screenElementFactory.CreateElement<DynamicRepeatabilityTestExecutionViewModel>("DYNAMIC-REPEATABILITY-TEST-EXECUTION");
            TestResults = screenElementFactory.CreateElement<DynamicRepeatabilityTestResultsViewModel>("DYNAMIC-REPEATABILITY-TEST-RESULTS");
            // Only the execution element is registered as notifiable here; Init registers all
            // three children as validatables once data is loaded.
            AddNotifiables(TestExecution);
        }

        /// <summary>
        /// Validates the DTO once and pushes the single result to each field. It then splits the
        /// result into errors and hints for every indication and finally copies the action flags
        /// that enable abandon, restart and the load and send commands.
        /// </summary>
        private async Task ValidateAndCalculateTestState(DynamicRepeatabilityDto dRep, CancellationToken cancellationToken)
        {
            Result<Unit, IValidationState> stateResult =
                await _stateManager.ValidateWithObjectStateEvaluation(dRep, cancellationToken).ConfigureAwait(false);
            // The LMDC warning is removed first, so it comes back only if some indication is still
            // invalid on this pass.
            RemoveManualNotification(ChangeableString.Create(_translations, t => t.LMDCIndicationsError), NotificationSeverity.Warning);
            TestSetup.MPESystematicError.RegisterValidatedResult(stateResult);
            TestSetup.MPEStandardDeviation.RegisterValidatedResult(stateResult);
            TestSetup.MIDMPE.RegisterValidatedResult(stateResult);
            TestSetup.NumberOfRepeatingWeighings.RegisterValidatedResult(stateResult);
            TestExecution.MeasuredBeltSpeed.RegisterValidatedResult(stateResult);
            TestExecution.InfeedMeasuredBeltSpeed.RegisterValidatedResult(stateResult);
            TestExecution.OutfeedMeasuredBeltSpeed.RegisterValidatedResult(stateResult);
            TestResults.Result.RegisterValidatedResult(stateResult);
            TestResults.RecommendedCorrectionFactor.RegisterValidatedResult(stateResult);

            ValidationErrorCollection errors = stateResult.GetValidations();
            ValidationErrorCollection hints = stateResult.GetHints();

            // Every indication gets the shared errors as its validated result and the hints as its
            // notified result. In LMDC or USB mode it is also given the full state result as a
            // notification.
            foreach (NumericViewModelPropertyEx<decimal> indication in TestExecution.Indications.Value.Select(x => x.Indication))
            {
                indication.RegisterValidatedResult(ValidationStateBuilder.Zero().AppendErrors(errors).Error);
                indication.RegisterNotifiedResult(ValidationStateBuilder.Zero().AppendErrors(hints).Error);
                if (!IsManualEntry)
                {
                    indication.RegisterNotifiedResult(stateResult);
                }
            }

            // CanLoadFromLMDC still holds the previous pass's value here, because it is reassigned
            // further down.
            if (CanLoadFromLMDC)
            {
                if(TestExecution.Indications.Value.Any(d => !d.IsValid))
                {
                    AddManualNotification(_translations.LMDCIndicationsError, NotificationSeverity.Warning);
                }
            }

            // These flags come straight from the DTO's current state. A refresh that fails before
            // this point leaves the previous flags in place.
            CanBeAbandoned.SetValue(dRep.CurrentState.ActionsState.Abandonable);
            CanBeRestarted.SetValue(dRep.CurrentState.ActionsState.Restartable);

            CanLoadFromLMDC = dRep.CurrentState.ActionsState.LoadTestResultsEnabled;
            CanLoadFromUSB = dRep.CurrentState.ActionsState.LoadFromUSBIsEnabled;
            CanSendTestToAWI = dRep.CurrentState.ActionsState.SendTestToAWIEnabled;

            TestResultsCollected = dRep.TestResultsCollected;
        }

        /// <summary>
        /// If the collect method query fails, Tap skips the lambda and none of the three entry
        /// flags is set.
        /// </summary>
        private async Task InitData(CancellationToken cancellationToken)
        {
            (await RequestCourier.Send(new GetIndicationCollectMethodQuery(), cancellationToken)
               .ConfigureAwait(true))
               .Tap(collectMethod =>
               {
                   IsManualEntry.Value = (collectMethod == IndicationCollectMethod.Manual);
                   IsLMDCEntry.Value = (collectMethod == IndicationCollectMethod.LMDC);
                   IsUSBEntry.Value = (collectMethod == IndicationCollectMethod.USB);
               });

            // The TestId field is not loaded yet, so the key comes from the workflow State.
            GetDynamicRepeatabilityQuery repeatabilityQuery = new GetDynamicRepeatabilityQuery(
                State.TestId.ArticleId, State.TestId.LaneNumber, State.TestId.ConveyorNumber, State.TestId.Stage);

            // Each Tap runs only on a successful query, in this order: TestId is stored first,
            // then the children are initialized, the observers attached, and finally validation
            // runs for position 0.
            await RequestCourier.Send(repeatabilityQuery, cancellationToken)
                .Tap(testData => TestId = testData.TestId)
                .Tap(testData => TestSetup.Initialize(testData))
                .Tap(testData => TestExecution.Initialize(testData, this, cancellationToken))
                .Tap(testData => TestResults.Initialize(testData, cancellationToken))
                .Tap(testData =>
                {
                    // Attaching this view model means an edit to any indication calls
                    // IndicationChanged, which refreshes at that indication's position.
                    foreach (DynamicRepeatabilityIndicationViewModel indication in TestExecution.Indications.Value)
                    {
                        indication.AttachObserver(this);
                    }
                })
                .Tap(testData => ValidateAndSetState(testData, 0, cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Validation runs before the indication state is worked out. Check stops the chain if
        /// SetData fails, so setup and results are updated only after the execution data has been
        /// set.
        /// </summary>
        private async Task ValidateAndSetState(DynamicRepeatabilityDto dto, int position, CancellationToken cancellationToken)
        {
            await ValidateAndCalculateTestState(dto, cancellationToken).ConfigureAwait(true);

            (await CalculateIndicationsState(dto, position).ConfigureAwait(false))
                .Check(d => TestExecution.SetData(
                    d.Indications,
                    dto.Execution.MeasuredBeltSpeed,
                    dto.Execution.InfeedMeasuredBeltSpeed,
                    dto.Execution.OutfeedMeasuredBeltSpeed,
                    dto.Setup.MPESystematicError,
                    dto.CurrentState.ExecutionState.IndicationsEnabled,
                    dto.CurrentState.ExecutionState.Enabled))
                .Tap(_ => TestSetup.SetData(dto))
                .Tap(() => TestResults.SetResultData(dto));
        }

        /// <summary>
        /// The calibration result is recalculated from the workflow state and its outcome is
        /// ignored. The test is then read again by TestId, and its new data is revalidated and
        /// shown for the given position.
        /// </summary>
        private async Task Refresh(int position, CancellationToken cancellationToken)
        {
            await RequestCourier.Send(new CalculateCalibrationResultCommand(
                    State.ToDto()), cancellationToken)
                .ConfigureAwait(false);
            GetDynamicRepeatabilityQuery repeatabilityQuery = new GetDynamicRepeatabilityQuery(
                TestId.ArticleId, TestId.LaneNumber, TestId.ConveyorNumber, TestId.Stage.Name);
            await RequestCourier.Send(repeatabilityQuery, cancellationToken).Tap(test => ValidateAndSetState(test, position, cancellationToken)).ConfigureAwait(true);
        }

        /// <summary>
        /// A null count is sent as 0. Finally registers the reset result on the field whether it
        /// succeeded or failed; recreating the indications and refreshing at position 0 run only on
        /// success.
        /// </summary>
        private async void NumberOfRepeatingWeighingsAfterValueChange(object sender, AfterValueChangeEventArgs<int?> e)
        {
            await (await RequestCourier.Send(new ResetDynamicRepeatabilityTestCommand(TestId, e.Value.GetValueOrDefault(), AuditReason: null)).ConfigureAwait(false))
                .Finally(resp =>
                {
                    TestSetup.NumberOfRepeatingWeighings.RegisterValidatedResult(resp);
                    return resp;
                })
                .Tap(async () => await RecreateIndications(CancellationToken.None, ValueChangeEvents.BeforeValueChange | ValueChangeEvents.AfterValueChange).ConfigureAwait(true))
                .Tap(async () => await Refresh(0, CancellationToken.None).ConfigureAwait(true))
                .ConfigureAwait(true);
        }
        /// <summary>
        /// Asks for a new indication set for the test key from State, clears manual notifications
        /// and restarts the execution indications with this view model as their observer.
        /// </summary>
        private async Task RecreateIndications(CancellationToken cancellationToken, ValueChangeEvents raisedEvents = ValueChangeEvents.All)
        {
            await RequestCourier.Send(new GetDynamicRepeatabilityIndicationsQuery(CreateTestDto()), cancellationToken)
                .Tap(c => ClearManualNotifications())
                .Tap(indications => TestExecution.RestartIndications(indications, this, raisedEvents))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Sends the current property value rather than e.Value. The command result is always
        /// registered on the field, and a refresh at position 0 follows only on success.
        /// </summary>
        private async void MPEStandardDeviationAfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            (await RequestCourier.Send(new SetDynamicRepeatabilityStadardDeviationToleranceCommand(
                    TestId.Stage.Name, TestId.LaneNumber, TestId.ConveyorNumber, TestId.ArticleId, TestSetup.MPEStandardDeviation.Value))
                .ConfigureAwait(false))
                .Finally(resp =>
                {
                    TestSetup.MPEStandardDeviation.RegisterValidatedResult(resp);
                    return resp;
                })
                .Tap(() => Refresh(0, CancellationToken.None).ConfigureAwait(true));
        }

        /// <summary>
        /// Sends the whole setup candidate instead of just the changed value; the result is
        /// registered on the systematic error field.
        /// </summary>
        private async void MPESystematicErrorAfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            (await RequestCourier.Send(new SetDynamicRepeatabilityToleranceCommand(
                    TestId.Stage.Name, TestId.LaneNumber, TestId.ConveyorNumber, TestId.ArticleId, TestSetup.CreateCandidate()))
                .ConfigureAwait(false))
                .Finally(resp =>
                {
                    TestSetup.MPESystematicError.RegisterValidatedResult(resp);
                    return resp;
                })
                .Tap(() => Refresh(0, CancellationToken.None).ConfigureAwait(true));
        }

        /// <summary>
        /// Refreshing at the observable's position makes the indication state be evaluated for the
        /// indication that changed.
        /// </summary>
        public async Task IndicationChanged(IIndicationObservable observable)
        {
            if (observable == null)
            {
                throw new ArgumentNullException(nameof(observable));
            }

            await Refresh(observable.Position, CancellationToken.None).ConfigureAwait(true);
        }

        /// <summary>
        /// Built from State.TestId, so it can be used in Init before the TestId field is loaded.
        /// </summary>
        private CertificateTestIdDto CreateTestDto() =>
            new CertificateTestIdDto
            {
                ArticleId = State.TestId.ArticleId,
                ConveyorNumber = State.TestId.ConveyorNumber,
                LaneNumber = State.TestId.LaneNumber,
                Stage = State.TestId.Stage,
            };

        /// <summary>
        /// Creating the test must succeed before the calibration result is calculated and InitData
        /// runs. AddValidables and the handler subscriptions below run even when creation fails.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            await base.Init(cancellationToken).ConfigureAwait(false);
            await RequestCourier.Send(new CreateDynamicRepeatabilityTestCommand(CreateTestDto()), cancellationToken)
                .Tap(() => RequestCourier.Send(new CalculateCalibrationResultCommand(
                    State.ToDto()), cancellationToken))
                .Tap(() => InitData(cancellationToken)).ConfigureAwait(false);
            AddValidables(TestSetup, TestExecution, TestResults);

            // The handlers are attached only after the first load, so loading the data does not
            // run any of them.
            TestSetup.MPESystematicError.AfterValueChange += MPESystematicErrorAfterValueChange;
            TestSetup.MPEStandardDeviation.AfterValueChange += MPEStandardDeviationAfterValueChange;
            TestSetup.NumberOfRepeatingWeighings.AfterValueChange += NumberOfRepeatingWeighingsAfterValueChange;
            TestExecution.MeasuredBeltSpeed.AfterValueChange += MeasuredBeltSpeed_AfterValueChange;
            TestExecution.InfeedMeasuredBeltSpeed.AfterValueChange += MeasuredInfeedBeltSpeed_AfterValueChange;
            TestExecution.OutfeedMeasuredBeltSpeed.AfterValueChange += MeasuredOutfeedBeltSpeed_AfterValueChange;
            TestResults.RecommendedCorrectionFactor.AfterValueChange += RecommendedCorrectionFactor_AfterValueChange;
        }

        /// <summary>
        /// Identifies the test through CreateTestDto, which reads State, and sends e.Value. The
        /// result goes to the correction factor field, and a refresh at position 0 follows only on
        /// success.
        /// </summary>
        private async void RecommendedCorrectionFactor_AfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await RequestCourier.Send(new SetRecommendedCorrectionFactorCommand(
                    CreateTestDto(),
                    e.Value))
                .Finally(res =>
                {
                    TestResults.RecommendedCorrectionFactor.RegisterValidatedResult(res);
                    return res;
                })
                .Tap(() => Refresh(0, CancellationToken.None))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// The send is not awaited, so the handler returns at once and the result chain finishes
        /// later. The result is registered on the belt speed field, and the refresh runs only on
        /// success.
        /// </summary>
        private void MeasuredBeltSpeed_AfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            RequestCourier.Send(new SetDynamicRepeatabilityBeltSpeedCommand(
                    TestId.Stage.Name, TestId.LaneNumber, TestId.ConveyorNumber, TestId.ArticleId, e.Value))
                .Finally(res =>
                {
                    TestExecution.MeasuredBeltSpeed.RegisterValidatedResult(res);
                    return res;
                })
                .Tap(async () => await Refresh(0, CancellationToken.None).ConfigureAwait(true));
        }


        /// <summary>
        /// Follows the same pattern as the measured belt speed handler, but sends the infeed
        /// command and registers the result on the infeed field.
        /// </summary>
        private void MeasuredInfeedBeltSpeed_AfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            RequestCourier.Send(new SetDynamicRepeatabilityInfeedBeltSpeedCommand(
                TestId.Stage.Name, TestId.LaneNumber, TestId.ConveyorNumber, TestId.ArticleId, e.Value))
                .Finally(res =>
                {
                    TestExecution.InfeedMeasuredBeltSpeed.RegisterValidatedResult(res);
                    return res;
                })
                .Tap(async () => await Refresh(0, CancellationToken.None).ConfigureAwait(true));
        }

        /// <summary>
        /// Follows the same pattern as the measured belt speed handler, but sends the outfeed
        /// command and registers the result on the outfeed field.
        /// </summary>
        private void MeasuredOutfeedBeltSpeed_AfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            RequestCourier.Send(new SetDynamicRepeatabilityOutfeedBeltSpeedCommand(
                TestId.Stage.Name, TestId.LaneNumber, TestId.ConveyorNumber, TestId.ArticleId, e.Value))
                .Finally(res =>
                {
                    TestExecution.OutfeedMeasuredBeltSpeed.RegisterValidatedResult(res);
                    return res;
                })
                .Tap(async () => await Refresh(0, CancellationToken.None).ConfigureAwait(true));
        }

        /// <summary>
        /// Pure wraps the evaluated state as a successful result. The evaluation always runs with
        /// CancellationToken.None, whatever token the caller holds.
        /// </summary>
        private async Task<Result<DynamicRepeatabilityIndicationsStateDataDto, IValidationState>> CalculateIndicationsState(DynamicRepeatabilityDto dto, int currentPosition = 0)
        {
            return ValidationStateBuilder.Pure(await _indicationStateManager.EvaluateObjectState(new DynamicRepeatabilityIndicationsStateDataDto(dto.Execution.Indications, currentPosition), CancellationToken.None).ConfigureAwait(false));
        }

        /// <summary>
        /// Completes the test with a candidate built from all three children. If that succeeds,
        /// Check recalculates the calibration result and any failure there becomes the response;
        /// the method returns true only when both steps succeed.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            Result<Unit, IValidationState> response = await (await RequestCourier.Send(
                        new CompleteDynamicRepeatabilityTestCommand(
                            CreateDynamicRepeatabilityTestCandidate()), cancellationToken)
                    .ConfigureAwait(false))
                .Check(_ => RequestCourier.Send(new CalculateCalibrationResultCommand(
                    State.ToDto()), cancellationToken))
                .ConfigureAwait(false);
            return response.IsSuccess;
        }

        /// <summary>
        /// The fetch is not awaited here. The callback saves the received test order once the
        /// direct connection service invokes it.
        /// </summary>
        private void LoadFromLMDC()
        {
             _directConnectionService.FetchTestOrderResponse<TestOrder, TestOrderDto>(testOrder => SaveDataFromLMDC(testOrder, CancellationToken.None), CancellationToken.None);
        }
  
        /// <summary>
        /// The weighing count is sent as 0 when it is null. The order goes to the direct connection
        /// service only if the query succeeds, and the callback then marks the test as sent;
        /// Refresh runs in every case.
        /// </summary>
        private async Task SendTestToAWI(CancellationToken cancellationToken)
        {
            (await RequestCourier.Send(new GetDynamicRepeatabilityTestOrderQuery(
                TestId.Stage.Name, TestId.LaneNumber, TestId.ConveyorNumber, TestId.ArticleId, TestSetup.NumberOfRepeatingWeighings.Value.GetValueOrDefault()), cancellationToken).ConfigureAwait(false))
                .Tap(testOrder =>
                {
                    _directConnectionService.SendTestOrder<TestOrderDto, TestOrder>(testOrder,
                        async to => await RequestCourier.Send(new SendDynamicRepeatabilityTestToAWICommand(
                            TestId.ConveyorNumber, TestId.LaneNumber, TestId.ArticleId), cancellationToken).ConfigureAwait(false), CancellationToken.None);
                });
            await Refresh(0, cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// If the response, the test or its execution is missing, the null-conditional chain passes
        /// null records to the command. Finally refreshes after both success and failure and
        /// returns the command's original result.
        /// </summary>
        private Task<Result<Unit, IValidationState>> SaveDataFromLMDC(TestOrderDto dto, CancellationToken cancellationToken)
        {
            return RequestCourier.Send(new SetDynamicRepeatabilityLMDCCommand(dto?.AWITestOrderResponse?.Test?.TestExecution?.WeighingIndicationRecords,
                TestId.ConveyorNumber, TestId.LaneNumber, TestId.ArticleId), cancellationToken)
                .TapError(OnLMDCError)
                .Finally(async t =>
                {
                    await Refresh(0, cancellationToken).ConfigureAwait(true);
                    return t;
                });
        }

        /// <summary>
        /// Only the LMDCFileCorruptedError code opens a dialog; any other error shows none here.
        /// </summary>
        private void OnLMDCError(IValidationState validationState)
        {
            if (validationState.ToErrors().Any(x => x.ErrorCode == "LMDCFileCorruptedError"))
            {
                _dialogService.ShowOkDialog(ChangeableString.Create(_translations, t => t.LMDCErrorTitle), ChangeableString.Create(_translations, t => t.LMDCFileCorruptedError), ChangeableString.Create(string.Empty));
            }
        }

        /// <summary>
        /// Only the USBFileCorruptedError code opens a dialog; any other error shows none here.
        /// </summary>
        private void OnUSBError(IValidationState validationState)
        {
            if (validationState.ToErrors().Any(x => x.ErrorCode == "USBFileCorruptedError"))
            {
                _dialogService.ShowOkDialog(
                    ChangeableString.Create(_translations, t => t.USBErrorTitle), 
                    ChangeableString.Create(_translations, t => t.USBFileCorruptedError), 
                    ChangeableString.Create(string.Empty));
            }
        }

        /// <summary>
        /// The _isDisposed guard means a second call skips the cleanup, but base.Dispose is still
        /// called every time.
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

                    TestSetup.MPESystematicError.AfterValueChange -= MPESystematicErrorAfterValueChange;
                    TestSetup.MPEStandardDeviation.AfterValueChange -= MPEStandardDeviationAfterValueChange;
                    TestExecution.MeasuredBeltSpeed.AfterValueChange -= MeasuredBeltSpeed_AfterValueChange;
                    TestSetup.NumberOfRepeatingWeighings.AfterValueChange -= NumberOfRepeatingWeighingsAfterValueChange;
                    TestExecution.InfeedMeasuredBeltSpeed.AfterValueChange -= MeasuredInfeedBeltSpeed_AfterValueChange;
                    TestExecution.OutfeedMeasuredBeltSpeed.AfterValueChange -= MeasuredOutfeedBeltSpeed_AfterValueChange;

                    // Observers are detached from the indications present at disposal; indications
                    // replaced earlier by RestartIndications are not visited here.
                    foreach(DynamicRepeatabilityIndicationViewModel indication in TestExecution.Indications.Value)
                    {
                        indication.DetachObserver();
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Combines the three children's candidates with the loaded TestId for the complete
        /// command.
        /// </summary>
        private DynamicRepeatabilityTestCandidate CreateDynamicRepeatabilityTestCandidate() =>
            new DynamicRepeatabilityTestCandidate
            {
                Execution = TestExecution.CreateCandidate(),
                Setup = TestSetup.CreateCandidate(),
                Result = TestResults.CreateCandidate(),
                TestId = TestId
            };

        /// <summary>
        /// The order matters: the test is reset first, then indications are recreated from the
        /// reset data and refreshed at position 0. _currentPosition is set to 0 afterwards to match
        /// what is now shown.
        /// </summary>
        public override async Task Restart(ValueChangeReason? context, CancellationToken cancellationToken)
        {
            await TaskRestartIndications(context).ConfigureAwait(true);
            await RecreateIndications(cancellationToken).ConfigureAwait(true);
            await Refresh(0, cancellationToken).ConfigureAwait(true);
            _currentPosition = 0;
        }

        /// <summary>
        /// An LMDC restart takes the same path as a normal LMDC load, including the error dialog
        /// and the refresh.
        /// </summary>
        private protected override async Task<Result<Unit, IValidationState>> RestartLMDC(TestOrderDto dto, CancellationToken cancellationToken) =>
            await SaveDataFromLMDC(dto, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// The reason is sent as text, or as null when there is none; the reset result is not
        /// checked.
        /// </summary>
        private async Task TaskRestartIndications(ValueChangeReason? reason)
        {
            await RequestCourier.Send(new ResetDynamicRepeatabilityTestCommand(
                    TestId,
                    TestSetup.NumberOfRepeatingWeighings.Value.GetValueOrDefault(),
                    reason?.ToString()))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Returns false without sending anything when CanBeAbandoned is false. The calibration
        /// result is discarded even if the abandon command fails, and the method returns whether
        /// the abandon itself succeeded.
        /// </summary>
        public async Task<bool> Abandon(CancellationToken cancellationToken)
        {
            if(CanBeAbandoned)
            {
                Result<Unit, IValidationState> result = await RequestCourier.Send(new AbandonDynamicRepeatabilityTestCommand(CreateTestDto()), cancellationToken).ConfigureAwait(false);
                await RequestCourier.Send(new DiscardCalibrationResultCommand(State.ToDto()), cancellationToken).ConfigureAwait(false);
                return result.IsSuccess;
            }
            return false;
        }

        /// <summary>
        /// Does nothing when the position is unchanged. For example, going from 0 to 3 re-reads the
        /// test, validates it, evaluates the indications for position 3 and updates the execution
        /// and setup data but not the results; selecting 3 again then does nothing.
        /// </summary>
        public async Task SelectedPositionChanged(int position, CancellationToken cancellationToken)
        {
            if (_currentPosition != position)
            {
                await RequestCourier.Send(new GetDynamicRepeatabilityQuery(
                        TestId.ArticleId, TestId.LaneNumber, TestId.ConveyorNumber, TestId.Stage.Name),
                        cancellationToken)
                    .Tap(dyn => ValidateAndCalculateTestState(dyn, cancellationToken))
                    .Check(dyn => CalculateIndicationsState(dyn, position)
                        .Check(d => TestExecution.SetData(d.Indications,
                            dyn.Execution.MeasuredBeltSpeed,
                            dyn.Execution.InfeedMeasuredBeltSpeed,
                            dyn.Execution.OutfeedMeasuredBeltSpeed,
                            dyn.Setup.MPESystematicError,
                            dyn.CurrentState.ExecutionState.IndicationsEnabled,
                            dyn.CurrentState.ExecutionState.Enabled))).Tap(TestSetup.SetData).ConfigureAwait(false);
                // Set even when the query or SetData failed, so the same position is not tried
                // again until it changes.
                _currentPosition = position;
            }
        }

        /// <summary>
        /// A null list from the USB service ends the load without sending a command, while an empty
        /// list is still sent.
        /// </summary>
        private async Task LoadFromUSB()
        {
            IEnumerable<decimal> indications = GetUSBIndications();
            if (indications == null)
            {
                return;
            }
            await SaveDataFromUSB(indications.ToList(), CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Indications are numbered from 1 in list order, so values [10.2, 10.4] become records 1
        /// and 2. All records share today's date at midnight as their timestamp, and the refresh
        /// runs whether the command succeeds or fails.
        /// </summary>
        private Task<Result<Unit, IValidationState>> SaveDataFromUSB(List<decimal> dto, CancellationToken cancellationToken)
        {
            List<IndicationUSBDataDto> indications = new List<IndicationUSBDataDto>();
            DateTimeOffset now = DateTimeOffset.Now;
            for (int i = 0; i < dto.Count; i++)
            {
                indications.Add(new IndicationUSBDataDto { Indication = dto[i], Number = i + 1, IndicationTS = now.Date });
            }

            return RequestCourier.Send(new SetDynamicRepeatabilityUSBCommand(indications,
                TestId.ConveyorNumber, TestId.LaneNumber, TestId.ArticleId), cancellationToken)
                .TapError(OnUSBError)
                .Finally(async t =>
                {
                    await Refresh(0, cancellationToken).ConfigureAwait(true);
                    return t;
                });
        }
        /// <summary>
        /// Returns the USB service's values as they are, including null.
        /// </summary>
        private IEnumerable<decimal> GetUSBIndications()
        {
            return _indicationUSBService.GetIndicationValues();
        }
    }
}
