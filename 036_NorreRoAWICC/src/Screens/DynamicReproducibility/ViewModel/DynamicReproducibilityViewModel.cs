/*
 * Drives a dynamic reproducibility test screen by composing setup, execution and results child
 * view models and sending every read and write through the request courier. Init creates the test,
 * loads it, initializes the children, subscribes to changes in the number of repeating weighings,
 * and then validates and pushes the data to the children. Indication changes, LMDC loads, sends to
 * AWI and restarts re-query the test and run ValidateAndCalculateTestState and
 * CalculateIndicationsState again before handing the data to the children. TestId is built in Init
 * and used by the commands and queries, so Init has to run before any of them. Dispose releases
 * the children and unsubscribes.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Extensions;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Services;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.AbandonTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.RecreateIndications;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SendTestToAWI;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetLMDCData;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibility;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibilityTestOrder;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Integration;

namespace NorreRo.AWICC.Screens.DynamicReproducibility.ViewModel
{
    public class DynamicReproducibilityViewModel : AwiccTestViewModel, IAbandonableWizardViewModel, IIndicationObserver
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly DynamicReproducibilityTranslations _translations;
        private readonly IValidatableStateManager<DynamicReproducibilityTestDto> _stateManager;
        private readonly IStateManager<IndicationsStateDataDto> _indicationStateManager;
        private readonly IDialogService _dialogService;
        private readonly IDirectConnectionService _directConnectionService;
        private bool _isDisposed;
        /// <summary>
        /// Built in Init from State and Stage; it stays null until then, so commands and queries
        /// sent before Init carry no test id.
        /// </summary>
        private CertificateTestIdDto TestId;
        /// <summary>
        /// Last position handled by SelectedPositionChanged; RestartTest resets it to 0, so a later
        /// call for position 0 does nothing.
        /// </summary>
        private int _currentPosition;
        
        public DynamicReproducibilityTestSetupViewModel TestSetup { get; }
        public DynamicReproducibilityTestExecutionViewModel TestExecution { get; }
        public DynamicReproducibilityTestResultsViewModel TestResults { get; }

        /// <summary>
        /// The screen is valid only when all three child view models are valid.
        /// </summary>
        public override bool IsValid => TestSetup.IsValid && TestExecution.IsValid && TestResults.IsValid;

        public ICommand LoadLMDCCommand { get; }
        public ICommand SendTestToAWICommand { get; }

        /// <summary>
        /// Null propagation makes this false while the execution child or its indication list is
        /// not yet populated.
        /// </summary>
        private protected override bool AnyIndicationsConfirmed => TestExecution?.Indications?.Value?.Any(x => x.IsConfirmed) == true;

        public DynamicReproducibilityViewModel(
            ILogger logger,
            IRequestCourier courier,
            IScreenElementFactory screenElementFactory,
            IWorkflowStateHook workflowStateHook,
            DynamicReproducibilityTranslations translations,
            IValidatableStateManager<DynamicReproducibilityTestDto> stateManager,
            IDirectConnectionService directConnectionService,
            IDialogService dialogService,
            IStateManager<IndicationsStateDataDto> indicationStateManager,
            IHeaderModel headerModel,
            MasterTranslations masterTranslations)
            : base(directConnectionService, headerModel, logger, courier, masterTranslations, translations?.Title, workflowStateHook, AwiccTestType.Dynamic)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _indicationStateManager = indicationStateManager ?? throw new ArgumentNullException(nameof(indicationStateManager));

            // Children are created by key from the factory and handed back to it in Dispose.
            TestSetup = screenElementFactory.CreateElement<DynamicReproducibilityTestSetupViewModel>("DYNAMIC-REPRODUCIBILITY-TEST-SETUP");
            TestExecution = screenElementFactory.CreateElement<DynamicReproducibilityTestExecutionViewModel>("DYNAMIC-REPRODUCIBILITY-TEST-EXECUTION");
            TestResults = screenElementFactory.CreateElement<DynamicReproducibilityTestResultsViewModel>("DYNAMIC-REPRODUCIBILITY-TEST-RESULTS");
            // Both commands are enabled by flags that ValidateAndCalculateTestState copies from
            // the test's action state on every refresh.
            LoadLMDCCommand = new RelayCommand(LoadFromLMDC, () => CanLoadFromLMDC);
            SendTestToAWICommand = new RelayCommand(async () => await SendTestToAWI(CancellationToken.None).ConfigureAwait(true), () => CanSendTestToAWI);

            AddNotifiables(TestExecution);
        }

        /// <summary>
        /// As an async void event handler, any exception it throws is not seen by the code that
        /// raised the event. A new weighing count rebuilds the indications with no reason and only
        /// the machine-change and manual-validation events, unlike a restart, which raises all
        /// events.
        /// </summary>
        private async void NumberOfRepeatingWeighings_AfterValueChange(object sender, AfterValueChangeEventArgs<int?> e)
        {
            await RecreateIndications(CancellationToken.None, null, ValueChangeEvents.ValueMachineChange | ValueChangeEvents.ValueStateValidationManual).ConfigureAwait(false);
        }

        /// <summary>
        /// IIndicationObserver callback: it refreshes using the observable's position, so the
        /// indication state is evaluated relative to the indication that changed.
        /// </summary>
        public async Task IndicationChanged(IIndicationObservable observable)
        {
            if (observable == null)
            {
                throw new ArgumentNullException(nameof(observable));
            }

            await RefreshData(observable.Position, CancellationToken.None).ConfigureAwait(false);
        }

        protected override async Task Init(System.Threading.CancellationToken cancellationToken)
        {
            await base.Init(cancellationToken).ConfigureAwait(false);

            // Article, conveyor and lane come from the workflow state, while the stage comes from
            // this view model's Stage.
            TestId = new CertificateTestIdDto() {
                ArticleId = this.State.TestId.ArticleId,
                ConveyorNumber = this.State.TestId.ConveyorNumber,
                LaneNumber = this.State.TestId.LaneNumber,
                Stage = this.Stage
            };
            
            // The chain uses CSharpFunctionalExtensions semantics: Map and Tap run only after the
            // previous step succeeded, and Check stops the chain when its function fails. So the
            // test is loaded only if CreateTestCommand succeeds, and the execution data is set
            // only if the indication state evaluates successfully.
            await RequestCourier.Send(new CreateTestCommand() { TestId = TestId }, cancellationToken)
                .Map(_ => RequestCourier
                    .Send(new GetDynamicReproducibilityQuery(TestId), cancellationToken)
                    .Tap(dto =>
                    {
                        // The children are initialized before they are registered as validables
                        // and before the event subscription, so validation and weighing-count
                        // changes only see initialized children.
                        TestSetup.Initialize(dto, cancellationToken).ConfigureAwait(true);
                        TestExecution.Initialize(dto, this).ConfigureAwait(true);
                        TestResults.Initialize(dto, cancellationToken).ConfigureAwait(true);

                        AddValidables(new IValidable[] { TestSetup, TestExecution, TestResults });
                        
                        // Subscribed once, after the first successful load; Dispose removes the
                        // same handler.
                        TestSetup.NumberOfRepeatingWeighings.AfterValueChange += NumberOfRepeatingWeighings_AfterValueChange;
                    })
                    .Tap(dto => ValidateAndCalculateTestState(dto, cancellationToken))
                    .Tap(d => TestSetup.SetData(d))
                    .Check(dto => CalculateIndicationsState(dto, currentPosition: default)
                        .Check(d => TestExecution.SetData(d.Indications, dto.CurrentState.ExecutionState.Enabled))))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Completing the test is the accept step; acceptance succeeds exactly when the complete
        /// command's result is a success.
        /// </summary>
        protected override async Task<bool> Accept(System.Threading.CancellationToken cancellationToken)
        {
            var result = await RequestCourier.Send(CreateDynamicReproducibilityTestCommand(), cancellationToken).ConfigureAwait(false);

            return result.IsSuccess;
        }

        private CompleteDynamicReproducibilityTestCommand CreateDynamicReproducibilityTestCommand()
        {
            return new CompleteDynamicReproducibilityTestCommand()
            {
                TestId = TestId,
            };
        }

        /// <summary>
        /// Clears the LMDC warning first, so it comes back only if the new data still warrants it.
        /// It then spreads the validation result across the setup child and every indication and
        /// refreshes the action flags that gate the commands.
        /// </summary>
        private async Task ValidateAndCalculateTestState(
            DynamicReproducibilityTestDto dynamicReproducibility,
            CancellationToken cancellationToken)
        {
            RemoveManualNotification(ChangeableString.Create(_translations, t => t.LMDCIndicationsError), NotificationSeverity.Warning);

            var validationResult = await _stateManager.ValidateWithObjectStateEvaluation(dynamicReproducibility, cancellationToken).ConfigureAwait(false);

            TestSetup.RegisterValidationResult(validationResult);

            var validations = validationResult.GetValidations();
            var hints = validationResult.GetHints();

            foreach (var indication in TestExecution.Indications.Value.Select(x => x.Indication))
            {
                // Validation errors are marked as validated errors and hints as notified errors on
                // every indication, so each indication carries the test-wide result.
                indication.RegisterValidatedResult(ValidationStateBuilder.Zero().AppendErrors(validations).Error);
                indication.RegisterNotifiedResult(ValidationStateBuilder.Zero().AppendErrors(hints).Error);

                if (IsManualEntry == false)
                {
                    indication.RegisterNotifiedResult(validationResult);
                }
            }

            // The warning appears only while loading from LMDC is enabled and at least one
            // indication is invalid.
            if (CanLoadFromLMDC && TestExecution.Indications.Value.Any(d => !d.IsValid))
            {
                AddManualNotification(_translations.LMDCIndicationsError, NotificationSeverity.Warning);
            }

            IsManualEntry.Value = dynamicReproducibility.Setup.IsManualEntry;

            CanBeAbandoned.SetValue(dynamicReproducibility.CurrentState.ActionsState.Abandonable);
            CanBeRestarted.SetValue(dynamicReproducibility.CurrentState.ActionsState.Restartable);

            // These flags feed the command predicates and the base class; for example, a false
            // LoadTestResultsEnabled disables LoadLMDCCommand and suppresses the LMDC warning on
            // the next validation.
            CanLoadFromLMDC = dynamicReproducibility.CurrentState.ActionsState.LoadTestResultsEnabled;
            CanSendTestToAWI = dynamicReproducibility.CurrentState.ActionsState.SendTestToAWIEnabled;
            TestResultsCollected = dynamicReproducibility.TestResultsCollected;
        }

        /// <summary>
        /// Evaluates the indication state for the given position (0 by default) and wraps it with
        /// ValidationStateBuilder.Pure so it can take part in Result chains.
        /// </summary>
        private async Task<Result<IndicationsStateDataDto, IValidationState>> CalculateIndicationsState(
            DynamicReproducibilityTestDto dynamicReproducibility, int currentPosition = default)
        {
            var indicationStateResult = await _indicationStateManager.EvaluateObjectState(
                    new IndicationsStateDataDto(dynamicReproducibility.Execution.Indications, currentPosition))
                .ConfigureAwait(false);

            return ValidationStateBuilder.Pure(indicationStateResult);
        }

        /// <summary>
        /// Restarting is a no-op that completes at once when the test is not restartable.
        /// </summary>
        public override Task Restart(ValueChangeReason? context, CancellationToken cancellationToken)
        {
            return CanBeRestarted ? RestartTest(context, cancellationToken) : Task.CompletedTask;
        }

        /// <summary>
        /// Rebuilds the indications with all change events and the reason's text, then resets the
        /// tracked position to 0.
        /// </summary>
        private async Task RestartTest(ValueChangeReason? reason, CancellationToken cancellationToken)
        {
            await RecreateIndications(cancellationToken, reason?.ToString(), ValueChangeEvents.All)
                .ConfigureAwait(false);

            _currentPosition = default;
        }

        /// <summary>
        /// An LMDC restart stores the fetched test order the same way a manual LMDC load does.
        /// </summary>
        private protected override async Task<Result<Unit, IValidationState>> RestartLMDC(TestOrderDto dto, CancellationToken cancellationToken)
        {
            return await SaveDataFromLMDC(dto, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the setup's current values to recreate the indications. On success it clears
        /// manual notifications, re-queries the test, rebuilds the execution list raising the given
        /// events, and refreshes at position 0. AsUnit reduces the outcome to success or a
        /// validation state.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> RecreateIndications(
            CancellationToken cancellationToken, string reason = default, ValueChangeEvents raisedEvents = ValueChangeEvents.All)
        {
            return await ValidationStateBuilder.AsUnit(
                RequestCourier.Send(new RecreateIndicationsCommand
                {
                    TestId = TestId,
                    RecreateIndicationsDto = GetTestRecreateIndicationsDto(),
                    Reason = reason,
                }, cancellationToken)
                .Tap(_ => ClearManualNotifications())
                .Map(u => RequestCourier.Send(new GetDynamicReproducibilityQuery(TestId), cancellationToken)
                    .Tap(_ => TestExecution.ClearIndications())
                    .Tap(e => TestExecution.CreateIndicationList(e.Execution.Indications, this, raisedEvents))
                    .Tap(f => RefreshData(default, cancellationToken))))
                .ConfigureAwait(false);
        }


        /// <summary>
        /// The fetch is not awaited here; the direct connection service calls SaveDataFromLMDC with
        /// the fetched order.
        /// </summary>
        private void LoadFromLMDC()
        {
            _directConnectionService.FetchTestOrderResponse<TestOrder, TestOrderDto>(
                 testOrder => SaveDataFromLMDC(testOrder, CancellationToken.None), CancellationToken.None);
        }

        /// <summary>
        /// The order query uses State.TestId and the weighing count, with null mapping to 0. If the
        /// query succeeds, the order is sent over the direct connection, and the send callback
        /// marks the test as sent. The screen is refreshed afterwards whether or not the query
        /// succeeded.
        /// </summary>
        private async Task SendTestToAWI(CancellationToken cancellationToken)
        {
            (await RequestCourier.Send(new GetDynamicReproducibilityTestOrderQuery(
                 State.TestId.Stage,
                 State.TestId.LaneNumber,
                 State.TestId.ConveyorNumber,
                 State.TestId.ArticleId,
                 TestSetup.NumberOfRepeatingWeighings.Value.GetValueOrDefault()),
                 cancellationToken).ConfigureAwait(false))
                .Tap(testOrder => _directConnectionService.SendTestOrder<TestOrderDto, TestOrder>(testOrder, async to =>
                    {
                        await RequestCourier.Send(new SendDynamicReproducibilityTestToAWICommand(TestId), cancellationToken)
                        .ConfigureAwait(false);
                    }, cancellationToken));

            await RefreshData(default, cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// A null dto, or a null response or test in it, passes null records to the command.
        /// </summary>
        private Task<Result<Unit, IValidationState>> SaveDataFromLMDC(TestOrderDto dto, CancellationToken cancellationToken)
        {
            // Errors are passed to OnLMDCError. Finally refreshes the screen on success or failure
            // and then returns the original result unchanged.
            return RequestCourier.Send(
                new SetDynamicReproducibilityLMDCCommand(dto?.AWITestOrderResponse?.Test?.TestExecution?.WeighingIndicationRecords, TestId),
                cancellationToken)
                .TapError(OnLMDCError)
                .Finally(async _ =>
            {
                await RefreshData(default, cancellationToken);

                return _;
            });
        }

        /// <summary>
        /// Only an error with code LMDCFileCorruptedError opens a dialog; any other LMDC error
        /// gives the user no dialog from here.
        /// </summary>
        private void OnLMDCError(IValidationState validationState)
        {
            if (validationState.ToErrors().Any(x => x.ErrorCode == "LMDCFileCorruptedError"))
            {
                _dialogService.ShowOkDialog(ChangeableString.Create(_translations, t => t.LMDCErrorTitle), ChangeableString.Create(_translations, t => t.LMDCFileCorruptedError), ChangeableString.Create(string.Empty));
            }
        }

        /// <summary>
        /// Builds the recreate payload from five fields of the setup child's current command.
        /// </summary>
        public DynamicReproducibilityTestRecreateIndicationsDto GetTestRecreateIndicationsDto()
        {
            var dto = TestSetup.CreateCommand();

            return new DynamicReproducibilityTestRecreateIndicationsDto()
            {
                ReferenceGrossWeight = dto.ReferenceGrossWeight,
                NumberOfRepeatingWeighings = dto.NumberOfRepeatingWeighings,
                ReferenceNetWeight = dto.ReferenceNetWeight,
                AutomaticWeighingType = dto.AutomaticWeighingType,
                AwiccStandardTolerance = dto.AwiccStandardTolerance
            };
        }

        /// <summary>
        /// Returns false without sending anything when the test is not abandonable; otherwise it
        /// returns whether AbandonTestCommand succeeded.
        /// </summary>
        public async Task<bool> Abandon(CancellationToken cancellationToken)
        {
            if (!CanBeAbandoned)
            {
                return false;
            }

            var result = await RequestCourier.Send(new AbandonTestCommand() { CertificateTestId = TestId }, cancellationToken).ConfigureAwait(false);

            return result.IsSuccess;
        }
        
        /// <summary>
        /// Re-queries the test, validates it, evaluates the indications for the position and then
        /// updates the execution, setup and results children. If the indication evaluation fails,
        /// Check stops the chain, so setup and results keep their old data.
        /// </summary>
        private async Task RefreshData(int position, CancellationToken cancellationToken)
        {
            await RequestCourier.Send(new GetDynamicReproducibilityQuery(TestId), cancellationToken)
                 .Tap(dyn => ValidateAndCalculateTestState(dyn, cancellationToken))
                 .Check(dyn => CalculateIndicationsState(dyn, position)
                    .Check(d => TestExecution.SetData(d.Indications, dyn.CurrentState.ExecutionState.Enabled)))
                 .Tap(TestSetup.SetData)
                 .Tap(TestResults.SetData)
                 .ConfigureAwait(false);
        }

        /// <summary>
        /// Skips the query when the position has not changed. Unlike RefreshData, it does not
        /// update TestResults, and it records the new position even if the query fails.
        /// </summary>
        public async Task SelectedPositionChanged(int position, CancellationToken cancellationToken)
        {
            if (_currentPosition != position)
            {
                await RequestCourier.Send(new GetDynamicReproducibilityQuery(TestId), cancellationToken)
                     .Tap(dyn => ValidateAndCalculateTestState(dyn, cancellationToken))
                     .Check(dyn => CalculateIndicationsState(dyn, position)
                        .Check(d => TestExecution.SetData(d.Indications, dyn.CurrentState.ExecutionState.Enabled)))
                     .Tap(TestSetup.SetData)
                     .ConfigureAwait(false);

                _currentPosition = position;
            }
        }

        /// <summary>
        /// The _isDisposed guard makes a repeated Dispose release the children only once; managed
        /// cleanup happens only when disposing is true, and the base Dispose always runs.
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

                    // Detaches the handler added in Init so the released setup child no longer
                    // calls into this view model.
                    TestSetup.NumberOfRepeatingWeighings.AfterValueChange -= NumberOfRepeatingWeighings_AfterValueChange;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
