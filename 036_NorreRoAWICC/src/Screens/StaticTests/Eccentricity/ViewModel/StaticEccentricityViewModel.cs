using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.CompleteStaticEccentricityTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.PerformStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.Restart;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SendTestToAWI;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetLMDCData;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetMpeValue;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricityTestOrder;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State.Indications;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel
{
    /// <summary>
    /// Screen view model of the static eccentricity test of one lane and conveyor. It owns the
    /// setup, execution and results elements, and it observes indication changes so it can re-query
    /// the test and hand the new state to all three.
    /// </summary>
    public class StaticEccentricityViewModel : AwiccTestViewModel, IIndicationObserver
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly IStateManager<StaticEccentricityIndicationsStateDataDto> _indicationStateManager;
        private readonly IValidatableStateManager<StaticEccentricityDto> _stateManager;
        private readonly StaticEccentricityTranslations _translations;
        private readonly IDialogService _dialogService;
        private readonly IDirectConnectionService _directConnectionService;
        private bool _isDisposed;
        private int _currentPosition;

        public StaticEccentricityViewModel(ILogger logger,
            IScreenElementFactory screenElementFactory,
            IRequestCourier mediator,
            IWorkflowStateHook stateHook,
            IStateManager<StaticEccentricityIndicationsStateDataDto> indicationStateManager,
            IValidatableStateManager<StaticEccentricityDto> stateManager,
            StaticEccentricityTranslations translations,
            IDirectConnectionService directConnectionService,
            IDialogService dialogService,
            MasterTranslations masterTranslations,
            IHeaderModel headerModel) :
            base(directConnectionService, headerModel, logger, mediator, masterTranslations, translations?.Title, stateHook, AwiccTestType.Static)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
            _indicationStateManager = indicationStateManager ?? throw new ArgumentNullException(nameof(indicationStateManager));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));

            TestSetup = screenElementFactory.CreateElement<StaticEccentricityTestSetupViewModel>("STATIC-ECCENTRICITY-TEST-SETUP");
            TestExecution = screenElementFactory.CreateElement<StaticEccentricityTestExecutionViewModel>("STATIC-ECCENTRICITY-TEST-EXECUTION");
            TestResults = screenElementFactory.CreateElement<StaticEccentricityTestResultsViewModel>("STATIC-ECCENTRICITY-TEST-RESULTS");

            AddValidables(TestSetup, TestExecution, TestResults);
            AddNotifiables(TestSetup, TestExecution, TestResults);

            LoadLMDCCommand = new RelayCommand(LoadFromLMDC, () => CanLoadFromLMDC);
            SendTestToAWICommand = new RelayCommand(async () => await SendTestToAWI(CancellationToken.None).ConfigureAwait(true), () => CanSendTestToAWI);
        }

        public StaticEccentricityTestSetupViewModel TestSetup { get; }

        public StaticEccentricityTestExecutionViewModel TestExecution { get; }

        public StaticEccentricityTestResultsViewModel TestResults { get; }

        public ICommand LoadLMDCCommand { get; }

        public ICommand SendTestToAWICommand { get; }

        public override bool IsValid => TestSetup.IsValid && TestExecution.IsValid && TestResults.IsValid;

        public bool TestSentToAWI { get; set; }

        public bool IsCompleted { get; set; }

        private protected override bool AnyIndicationsConfirmed =>
            TestExecution?.Indications?.Value?.Any(x => x.IsConfirmed == true) == true;

        /// <summary>
        /// The restart command runs first, so the query that follows reads the restarted test.
        /// </summary>
        public override async Task Restart(ValueChangeReason? context, CancellationToken cancellationToken)
        {
            await RequestCourier
                .Send(new RestartStaticEccentricityTestCommand(State.ToStaticDto(), context?.ToString()), cancellationToken)
                .ConfigureAwait(true);
            await RequestCourier.Send(new GetStaticEccentricityTestQuery(State.ToStaticDto()), cancellationToken)
                    .Tap(dto => TestExecution.RestartIndications(dto.Execution.Indications, this))
                    .Tap(dto => ValidateAndSetState(dto, 0, cancellationToken))
                .ConfigureAwait(true);
            _currentPosition = 0;
        }

        /// <summary>
        /// The elements are filled only when the perform command succeeds; the change handlers are
        /// attached afterwards, so filling them sends nothing back.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            await RequestCourier
                    .Send(new PerformStaticEccentricityCommand(State.ToStaticDto()), cancellationToken)
                    .Check(_ => RequestCourier.Send(new GetStaticEccentricityTestQuery(State.ToStaticDto()), cancellationToken)
                        .Tap(async testDto =>
                        {
                            IsManualEntry.Value = testDto.IsManualEntry;
                            var suggested = !testDto.Completed && !testDto.Setup.TestLoad.UsedWeights.Any();
                            await TestSetup.Initialize(testDto, cancellationToken).ConfigureAwait(true);
                            await TestExecution.Initialize(testDto, this, cancellationToken).ConfigureAwait(true);
                            await TestResults.Initialize(testDto, cancellationToken).ConfigureAwait(true);
                            // The suggested load, which the setup made of the selected weights, is stored with them (as the
                            // other static test screens send their loads when they open).
                            if (suggested)
                                await RequestCourier.Send(new SetStaticEccentricityTestLoadCommand(State.ToStaticDto()) { TestLoad = new LoadCandidate { TestLoad = TestSetup.TestLoadViewModel.TestLoad } }, cancellationToken)
                                    .Finally(TestSetup.TestLoadViewModel.RegisterValidatedResult).ConfigureAwait(true);
                            await Refresh(0, cancellationToken).ConfigureAwait(true);
                        }))
                .ConfigureAwait(true);
            TestSetup.TestLoadViewModel.AfterChange += TestLoadViewModelChangeHandler;
            TestSetup.Mpe.AfterValueChange += MpeValueChangedHandler;
            await base.Init(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The stored test is what the screen shows (every edit is sent as it is made), so it is
        /// read back and completed as it stands.
        /// </summary>
        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            return RequestCourier.Send(new GetStaticEccentricityTestQuery(State.ToStaticDto()), cancellationToken)
                .Bind(dto => RequestCourier.Send(new CompleteStaticEccentricityTestCommand
                {
                    StaticEccentricityTestDto = dto,
                    State = State.ToStaticDto(),
                }, cancellationToken))
                .Finally(r => r.IsSuccess);
        }

        /// <summary>
        /// The test load element sends its own set command; the screen only reads the test back.
        /// </summary>
        private async void TestLoadViewModelChangeHandler(object sender, AfterChangeEventArgs e)
        {
            await Refresh(0, CancellationToken.None).ConfigureAwait(true);
        }

        private async void MpeValueChangedHandler(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await RequestCourier.Send(new SetMpeValueCommand(TestSetup.Mpe.Value, State.ToStaticDto()))
                    .Finally(TestSetup.RegisterValidatedMpeValue)
                    .Tap(() => Refresh(0, CancellationToken.None))
                .ConfigureAwait(false);
        }

        private void LoadFromLMDC()
        {
            _directConnectionService.FetchTestOrderResponse<TestOrder, TestOrderDto>(testOrder =>
                SaveDataFromLMDC(testOrder, CancellationToken.None), CancellationToken.None);
        }

        /// <summary>
        /// The order is requested for as many weighings as there are positions; the sent command
        /// is issued from the direct connection's callback.
        /// </summary>
        private async Task SendTestToAWI(CancellationToken cancellationToken)
        {
            (await RequestCourier.Send(new GetStaticEccentricityTestOrderQuery(
                    State.TestId.Stage,
                    State.TestId.LaneNumber,
                    State.TestId.ConveyorNumber,
                    TestExecution.Indications.Value.Count), cancellationToken).ConfigureAwait(false))
                .Tap(testOrder =>
                {
                    _directConnectionService.SendTestOrder<TestOrderDto, TestOrder>(testOrder,
                        _ => RequestCourier.Send(new SendTestToAWICommand(State.TestId.ConveyorNumber, State.TestId.LaneNumber), cancellationToken),
                        cancellationToken);
                });
            await Refresh(0, cancellationToken).ConfigureAwait(true);
        }

        private Task<Result<Unit, IValidationState>> SaveDataFromLMDC(TestOrderDto dto, CancellationToken cancellationToken)
        {
            return RequestCourier.Send(new SetStaticEccentricityLMDCCommand(dto, State.TestId.ConveyorNumber, State.TestId.LaneNumber), cancellationToken)
                .TapError(OnLMDCError)
                .Finally(async t =>
                {
                    await Refresh(0, cancellationToken).ConfigureAwait(true);
                    return t;
                });
        }

        private void OnLMDCError(IValidationState validationState)
        {
            if (validationState.ToErrors().Any(x => x.ErrorCode == "LMDCFileCorruptedError"))
            {
                _dialogService.ShowOkDialog(
                    ChangeableString.Create<StaticEccentricityTranslations>(_translations, t => t.LMDCErrorTitle),
                    ChangeableString.Create<StaticEccentricityTranslations>(_translations, t => t.LMDCFileCorruptedError),
                    ChangeableString.Create(string.Empty));
            }
        }

        private protected override async Task<Result<Unit, IValidationState>> RestartLMDC(TestOrderDto dto, CancellationToken cancellationToken)
        {
            await SaveDataFromLMDC(dto, cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure();
        }

        public async Task IndicationChanged(IIndicationObservable observable)
        {
            if (observable == null)
            {
                throw new ArgumentNullException(nameof(observable));
            }

            await Refresh(observable.Position, CancellationToken.None).ConfigureAwait(true);
        }

        public async Task SelectedPositionChanged(int position, CancellationToken cancellationToken)
        {
            if (_currentPosition != position)
            {
                await Refresh(position, cancellationToken).ConfigureAwait(true);
                _currentPosition = position;
            }
        }

        private async Task Refresh(int position, CancellationToken cancellationToken)
        {
            await RequestCourier.Send(new GetStaticEccentricityTestQuery(State.ToStaticDto()), cancellationToken)
                    .Tap(test => ValidateAndSetState(test, position, cancellationToken))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Test-level state first (actions, setup locks), then the indication state for the given
        /// position; execution and results are updated only when execution took the data.
        /// </summary>
        private async Task ValidateAndSetState(StaticEccentricityDto dto, int position, CancellationToken cancellationToken)
        {
            var validationResult = await _stateManager.ValidateWithObjectStateEvaluation(dto, cancellationToken).ConfigureAwait(true);
            // The MPE evaluated for the stored load, then its validation.
            TestSetup.RegisterValidatedMpeValue((RangedNumeric?)dto.Setup.Mpe);
            TestSetup.RegisterValidatedMpeValue(validationResult);
            RemoveManualNotification(ChangeableString.Create<StaticEccentricityTranslations>(_translations, t => t.LMDCIndicationsError), NotificationSeverity.Error);
            if (CanLoadFromLMDC && TestExecution.Indications.Value.Any(d => !d.IsValid))
            {
                AddManualNotification(ChangeableString.Create<StaticEccentricityTranslations>(_translations, t => t.LMDCIndicationsError), NotificationSeverity.Error);
            }

            CanBeRestarted.SetValue(dto.CurrentState.ActionsState.Restartable, ValueChangeEvents.LostFocus);
            CanBeAbandoned.SetValue(dto.CurrentState.ActionsState.Abandonable, ValueChangeEvents.LostFocus);
            CanLoadFromLMDC = dto.CurrentState.ActionsState.LoadTestResultsEnabled;
            CanSendTestToAWI = dto.CurrentState.ActionsState.SendTestToAWIEnabled;

            var indicationsState = await _indicationStateManager
                .EvaluateObjectState(new StaticEccentricityIndicationsStateDataDto(dto.Execution.Indications, position), cancellationToken)
                .ConfigureAwait(true);
            TestSetup.SetData(dto);
            TestExecution.SetData(indicationsState.Indications, dto.Setup.Mpe, dto.CurrentState.ExecutionState.Enabled)
                .Tap(() =>
                {
                    TestResults.SetData(dto.Results);
                    TestResultsCollected = dto.TestResultsCollected;
                    TestSentToAWI = dto.TestSentToAWI;
                    IsCompleted = dto.Completed;
                });
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    TestSetup.TestLoadViewModel.AfterChange -= TestLoadViewModelChangeHandler;
                    TestSetup.Mpe.AfterValueChange -= MpeValueChangedHandler;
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
    }
}
